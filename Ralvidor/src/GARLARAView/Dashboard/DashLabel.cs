/*
 * Draws a dashboard label and turns clicks on it into button events. Each redraw fills the inner
 * area with the board background, then, if the label is visible, draws its text and glyph on top.
 * Hit testing reports the body feature only for vicinity checks inside the inner area. The event
 * arguments carry CustomAction with the whole-area rectangle.
 */
using System;
using System.Linq;
using System.Drawing;

using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView.Dashboard
{
    public class DashLabel : DashSlotInternalArea
    {
        public DashButtonCustomAction CustomAction;
        public Image GlyphImage;
        public String Text;

        public DashLabel(DashboardCompound Board) : base(Board)
        {
            // ButtonCustom makes IsButton true for this slot, and only the left mouse button
            // detects the body.
            GlobalType = SlotGlobalType.ButtonCustom;
            LeftFeatureDetection = DashSlotFeature.HotAreaBody;
            RightFeatureDetection = DashSlotFeature.None;
        }

        public override Rectangle GetDrawingRect()
        {
            return InternalArea.Rect;
        }

        /// <summary>
        /// Pixels between the inner area's left edge and the start of the text.
        /// </summary>
        int HeaderLeftOffset = 4;

        public override bool InternalAreaLengthValid
        {
            get { return true; }
        }

        public override void DrawInternalElements(Graphics g, ref DashboardUpdateMode Mode)
        {
            // The background is filled even when the label is hidden, so a hidden label blanks its
            // area.
            DrawBack(g);
            if (Visible)
            {
                DrawTextHeaders(g);
                DrawGlyph(g, InternalArea, GlyphImage, Enabled);
            }
        }

        public void DrawBack(Graphics g)
        {
            Color color = Board.GlobalBackColor;
            if (Board.DebugDrawing)
                color = CommonProc.GetRandomColor(false);
            using (SolidBrush hbr = new SolidBrush(color))
                g.FillRectangle(hbr, InternalArea.Rect.Left, InternalArea.Rect.Top, InternalArea.Rect.Width, InternalArea.Rect.Height);
        }

        protected virtual void DrawTextHeaders(Graphics g)
        {
            if (string.IsNullOrEmpty(Text))
                return;
            string S = Text;
            DashArea AR = InternalArea;
            StringFormat sf = new StringFormat { 
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Far, 
                Trimming = StringTrimming.EllipsisCharacter, 
                FormatFlags = StringFormatFlags.MeasureTrailingSpaces 
            };
            Color C = Color.Black;
            if (!Enabled)
                C = Color.LightGray;
            int HeaderHeight = -1;
            using (sf)
            using (Font font = new Font(FontName, (float)FontSize, FontStyle.Bold))
            {
                // A vertical bar in Text marks a line break, so "A|B" is drawn as two lines.
                string text_ = S.Replace("|", Environment.NewLine);
                float TextHeight = 0;
                // Measuring with the inner area's width as the limit makes the height include any
                // wrapped lines.
                SizeF BoundSize = g.MeasureString(text_, font, AR.Rect.Width, sf);

                TextHeight = BoundSize.Height;

                // Centres the text block vertically. With area top 100, height 40 and measured
                // height 15, the half-gap (40 - 15) / 2 = 12.5 goes through FloorDown and is added
                // to 100.
                HeaderHeight = CommonProc.FloorDown((AR.Rect.Height - TextHeight) / 2.0) + AR.Rect.Top;

                using (SolidBrush brush = new SolidBrush(C))
                {
                    Rectangle R = new Rectangle(AR.Rect.Left + HeaderLeftOffset, HeaderHeight, AR.Rect.Width, (int)BoundSize.Height);
                    if (Board.DebugDrawing)
                        g.DrawRectangle(new Pen(Color.Blue), R);
                    g.DrawString(text_, font, brush, R, sf);
                }
            }
        }

        // Определение фичи на слоте Label
        protected override DashSlotFeature GetFeature_(int X, int Y, FeatureContext context)
        {
            // Any other context, or a point outside the inner area, yields None, so the label is
            // not hit.
            if (context == FeatureContext.VICINITY &&             // включен режим дополнительной чувствительности фичи. 
                (LeftFeatureDetection & DashSlotFeature.HotAreaBody) > 0 && // тело слота должно ловиться.
                InternalArea.Contains(X, Y))                               // маркер находится во внутренней области слота.
                return DashSlotFeature.HotAreaBody;
            else return DashSlotFeature.None;
        }   // Конец определения фичи на слоте Label

        protected override DashBoardButtonEventArgs GetDashBoardButtonEventArgs()
        {
            // The whole area, not just the inner one, is passed as the button rectangle.
            return new DashBoardButtonEventArgs(this.CustomAction, this.WholeArea.Rect, 1);   // 1 - количество кликов
        }

        public override string ToString()
        {
            return base.ToString() + " " + Text;
        }
    }   // Конец класса DashLabel

}   // Конец namespace Ralvidor.GARLARAView.Dashboard
