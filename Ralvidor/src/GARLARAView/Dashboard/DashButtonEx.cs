/*
 * Draws a dashboard button whose face shows a header and an optional sub-header, stacked as one
 * vertically centred block. DrawInternalElements paints the button body first, then the text, then
 * the glyph, so each later layer is drawn over the earlier ones. DrawTextHeaders measures both
 * strings against the inner rectangle's width and adds their heights and a separator to get the
 * block height. It then places the header at the top of that block and the sub-header just below
 * it. The button's Style, Enabled flag and hovered feature pick the header's font style, size and
 * colour, and GetCursorMode uses the same Style check to choose the cursor.
 */
namespace Ralvidor.GARLARAView.Dashboard
{
    using Ralvidor.CommonData;
    using System;
    using System.Drawing;
    using System.Drawing.Text;

    /// <summary>
    /// A button with a bold header and an optional smaller sub-header. The two are centred together
    /// vertically.
    /// </summary>
    public class DashButtonEx : DashButton
    {
        #region Text headers
        /// <summary>
        /// Header text, where | starts a new line; when it is null or empty the button shows no
        /// text at all.
        /// </summary>
        public string Text;
        /// <summary>
        /// Drawing rewrites this field in place, so after the first paint it holds the line-broken
        /// form rather than the value that was assigned.
        /// </summary>
        public string SubHeader;
        public Color SubHeaderColor = Color.Black;
        /// <summary>
        /// Also used as the header size for the TextHighlight style, so changing it resizes that
        /// header too.
        /// </summary>
        protected int SubHeaderFontSize = 8;
        private int HeaderLeftOffset = 4;
        private int SubHeaderLeftOffset = 6;
        /// <summary>
        /// Gap between header and sub-header; it is counted in the block height only when a
        /// sub-header is shown.
        /// </summary>
        private int HeaderSeparator = 1;
        #endregion


        public DashButtonEx(DashboardCompound Board)
            : base(Board)
        {

        }


        public override void DrawInternalElements(Graphics g, ref DashboardUpdateMode Mode)
        {
            // The order sets the layering: text goes over the button body, and the glyph goes over
            // both.
            DrawButton(g, InternalArea.Rect);
            DrawTextHeaders(g, InternalArea.Rect);
            DrawGlyph(g, InternalArea, GlyphImage, Enabled);
        }

        /// <summary>
        /// Draws nothing without Text, even if SubHeader is set.
        /// </summary>
        protected virtual void DrawTextHeaders(Graphics g, Rectangle rect)
        {
            if (string.IsNullOrEmpty(Text))
            {
                return;
            }
            string Text_ = Text;

            var headerFormat = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Far,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.MeasureTrailingSpaces
            };

            var subHeaderFormat = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Near,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.MeasureTrailingSpaces
            };


            FontStyle fontStyle1 = FontStyle.Bold;
            int headerFontSize = FontSize;
            // The disabled grey and the hover blue apply only to the header, while the sub-header
            // always uses SubHeaderColor.
            Color textColor = Color.Black;

            // The TextHighlight style looks like a link: small underlined text that turns blue
            // while hovered.
            if (Style == DashButtonStyle.TextHighlight)
            {
                fontStyle1 = FontStyle.Underline;
                headerFontSize = SubHeaderFontSize;

                if (ActiveFeature == DashSlotFeature.HotAreaBody && Enabled)
                {
                    textColor = Color.Blue;
                }
            }

            // Runs after the style check, so a disabled button is grey even in the TextHighlight
            // style.
            if (!Enabled)
            {
                textColor = Color.LightGray;
            }

            using (var headerFont = new Font(FontName, headerFontSize, fontStyle1))
            {
                using (var subheaderFont = new Font(FontName, SubHeaderFontSize))
                {
                    bool subHeaderOnScreen = !string.IsNullOrEmpty(SubHeader);
                    // The | character in Text marks a line break in the header.
                    string header = Text_.Replace("|", Environment.NewLine);
                    int headerY = -1;
                    float totalHeight = 0;
                    // Measured height, with wrapping at rect.Width, sets how tall the header's
                    // drawing rectangle is and how the block is centred.
                    var sf = g.MeasureString(header, headerFont, rect.Width, headerFormat);
                    totalHeight = sf.Height;
                    int subheaderY = -1;
                    SizeF szf = SizeF.Empty;
                    if (subHeaderOnScreen)
                    {
                        // Writes the line break back into SubHeader, so a later draw finds no ": "
                        // left to replace.
                        SubHeader = SubHeader.Replace(": ", string.Format(":{0}", Environment.NewLine));
                        szf = g.MeasureString(SubHeader, subheaderFont, rect.Width, subHeaderFormat);
                        totalHeight += szf.Height;
                        totalHeight += HeaderSeparator;
                    }

                    // Centres the whole header and sub-header block. For example, height 40 and a
                    // total of 30 gives headerY = rect.Top + 5.
                    headerY = CommonProc.FloorDown((rect.Height - totalHeight) / 2d) + rect.Top;
                    if (subHeaderOnScreen)
                    {
                        // With headerY 5, a header 16 high and a separator of 1, the sub-header
                        // starts at 22.
                        subheaderY = CommonProc.FloorDown((double)(headerY + sf.Height + HeaderSeparator));
                    }

                    using (var darkBlueBrush = new SolidBrush(textColor))
                    {
                        using (var blackBrush = new SolidBrush(SubHeaderColor))
                        {
                            // Indented by HeaderLeftOffset and narrowed so its right edge stays
                            // one unit inside rect, with the height truncated to whole units.
                            Rectangle newRect = new Rectangle(rect.Left + HeaderLeftOffset, headerY, rect.Width - HeaderLeftOffset - 1, (int)sf.Height);
                            // Debug mode outlines the header area in green-yellow and the
                            // sub-header area in red, to check the layout.
                            if (Board.DebugDrawing)
                                g.DrawRectangle(new Pen(Color.GreenYellow), newRect);
                            g.DrawString(header, headerFont, darkBlueBrush, newRect, headerFormat);

                            if (subHeaderOnScreen)
                            {
                                newRect = new Rectangle(rect.Left + SubHeaderLeftOffset, subheaderY, rect.Width, (int)szf.Height);
                                if (Board.DebugDrawing)
                                    g.DrawRectangle(new Pen(Color.Red), newRect);
                                g.DrawString(SubHeader, subheaderFont, blackBrush, newRect, subHeaderFormat);
                            }
                        }
                    }
                }
            }
            headerFormat.Dispose();
            subHeaderFormat.Dispose();
        }

        public override DashSlotCursorMode GetCursorMode(DashSlotFeature feature)
        {
            // Only link-style buttons show a hand cursor over their body.
            if (Style == DashButtonStyle.TextHighlight && feature == DashSlotFeature.HotAreaBody)
            {
                return DashSlotCursorMode.Hand;
            }

            return DashSlotCursorMode.Default;
        }

        public override string ToString()
        {
            // Adds the header text to the base description.
            return base.ToString() + " " + Text;
        }
    }
}
