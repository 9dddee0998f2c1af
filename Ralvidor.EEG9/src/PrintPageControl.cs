/*
 * Draws a scaled preview of a printed page from the current PrintParameters into an off-screen
 * bitmap and copies that bitmap to the screen when the control paints. Render does all the
 * drawing: it sizes the page to the control's aspect ratio, adds a drop shadow and a dashed margin
 * rectangle, and reserves bands for patient and session info. It then draws an optional channel
 * label column, the background and strips, an optional time grid and nine synthetic traces. A
 * resize calls Render, which ends with Refresh, and the Paint handler blits the stored bitmap.
 * Settings passed through SetPrintParameters appear only on the next Render.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData.Media;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Ralvidor.EEG9
{
    public class PrintPageControl : UserControl
    {
        /// <summary>
        /// Null until SetPrintParameters is called; while null, Render paints only the skin
        /// background.
        /// </summary>
        private PrintParameters PrintPar;
        /// <summary>
        /// Cached result of the last Render, drawn unscaled by the Paint handler; released and
        /// cleared in Dispose.
        /// </summary>
        Bitmap bmp;
        private IContainer components;

        /// <summary>
        /// Only stores the reference; the caller must call Render for the preview to reflect it.
        /// </summary>
        public void SetPrintParameters(PrintParameters PrintPar)
        {
            this.PrintPar = PrintPar;
        }

        /// <summary>
        /// Stays white unless the constructor finds a Panel skin to copy its background colour
        /// from.
        /// </summary>
        Color SkinBackColor = Color.White;

        public PrintPageControl()
        {
            InitializeComponent();
            // Resize repainting is off because OnResize already calls Render, which refreshes.
            // Opaque, user painting and an empty OnPaintBackground skip the background erase,
            // since the bitmap covers the whole client area.
            SetStyle(ControlStyles.ResizeRedraw, false);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = false;
            Elegant.Ui.ControlSkin skin;
            if(Elegant.Ui.SkinManager.TryGetSkin("Panel", out skin) && skin!=null)
            {
                var info = skin.GetPaintInformation(Elegant.Ui.ControlState.Default);
                var glyph = info.BackgroundGlyph;
                SkinBackColor = glyph.BackgroundColor;
            }
        }

        public void Render()
        {
            Rectangle bounds = ClientRectangle;
            // The bitmap is passed by ref so the helper can supply one matching the current
            // ClientSize before drawing starts.
            GraphicUtility.CreateBitmapDelicate(ref bmp, ClientSize, PixelFormat.Format32bppArgb, false);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush backGrBrush = new SolidBrush(SkinBackColor))
                    g.FillRectangle(backGrBrush, bounds);
                if (PrintPar != null)
                {
                    float width, height;

                    // Height-to-width ratio of the control. A 400x300 client gives 0.75.
                    float size = (float)bounds.Height / (float)bounds.Width;

                    float papersize;
                    int orientationmode = PrintPar.OrientationMode;
                    // Portrait uses short/long (A4-like 210/297 ≈ 0.707) and landscape uses
                    // long/short (≈ 1.414), so papersize is always the page's height-to-width
                    // ratio.
                    if (orientationmode == (int)EEG9PrintOrientationMode.Portrait)
                        papersize = (float)(PrintPar.paperShortSize / PrintPar.paperLongSize);
                    else
                        papersize = (float)(PrintPar.paperLongSize / PrintPar.paperShortSize);

                    float xOffset;
                    float yOffset;
                    // A control taller than the page fits the page to 95% of the width and centres
                    // it vertically. Otherwise it fits to 95% of the height and centres it
                    // horizontally. At 400x300 in portrait, 0.75 > 0.707 gives width 380, height ≈
                    // 268.7 and yOffset ≈ 15.6. In landscape, 0.75 < 1.414 gives height 285, width
                    // ≈ 201.5 and xOffset ≈ 99.
                    if (size > papersize)
                    {
                        width = bounds.Width * 0.95f;
                        height = width * papersize;
                        xOffset = 0;
                        yOffset = (bounds.Height - height) / 2;
                    }
                    else
                    {
                        height = bounds.Height * 0.95f;
                        width = height / papersize;
                        yOffset = 0;
                        xOffset = (bounds.Width - width) / 2;
                    }

                    // Both offsets are shifted a further 10 pixels right and down.
                    Rectangle PageRect = new Rectangle((int)xOffset + 10, (int)yOffset + 10, (int)width, (int)height);
                    using (SolidBrush darkBrush = new SolidBrush(Color.FromArgb(50, Color.Black)))
                    {
                        // A translucent black copy of the page, drawn 5 pixels right and down
                        // before the white page, leaves a drop shadow along the bottom and right
                        // edges.
                        g.FillRectangle(darkBrush, PageRect.X + 5, PageRect.Y + 5, PageRect.Width, PageRect.Height);
                    }

                    g.FillRectangle(Brushes.White, PageRect);
                    g.DrawRectangle(Pens.Gray, PageRect);

                    // Margins for the current orientation are percentages of the page size. A left
                    // margin of 5 on a 380-pixel page moves the edge 19 pixels in. Width and
                    // height subtract both opposite margins.
                    double PaperRectLeft = Math.Round(PageRect.X + (width * PrintPar.localmargins[orientationmode].Value[(int)EMargins.left] * 0.01f));
                    double PaperRectTop = Math.Round(PageRect.Y + (height * PrintPar.localmargins[orientationmode].Value[(int)EMargins.top] * 0.01f));
                    double PaperRectWidth = Math.Round(width - (width * (PrintPar.localmargins[orientationmode].Value[(int)EMargins.left] + PrintPar.localmargins[orientationmode].Value[(int)EMargins.right]) * 0.01f));
                    double PaperRectHeight = Math.Round(height - (height * (PrintPar.localmargins[orientationmode].Value[(int)EMargins.top] + PrintPar.localmargins[orientationmode].Value[(int)EMargins.bottom]) * 0.01f));

                    Rectangle PaperRect = new Rectangle((int)PaperRectLeft, (int)PaperRectTop, (int)PaperRectWidth, (int)PaperRectHeight);

                    using (Pen paperPen = new Pen(Color.FromArgb(100, Color.Black), 1))
                    {
                        paperPen.DashPattern = new Single[] { 8, 3 };
                        g.DrawRectangle(paperPen, PaperRect.Left, PaperRect.Top, PaperRect.Width, PaperRect.Height);
                    }
                    PageRect.X -= 5;
                    PageRect.Y -= 5;

                    // Drawing is clipped to the margin rectangle until ResetClip at the end, so
                    // nothing reaches the margins.
                    g.SetClip(PaperRect);

                    // Starting one pixel inside the dashed border keeps the content from drawing
                    // over it.
                    int left = PaperRect.Left + 1;
                    int top = PaperRect.Top + 1;
                    int wid = PaperRect.Width - 1;
                    int heig = PaperRect.Height - 1;

                    if (PrintPar.InfoDataPosition == InfoDataPrintMode.Top)
                    {
                        if (PrintPar.DrawPatientData)
                        {
                            g.DrawLine(Pens.Black, PaperRect.Left, PaperRect.Top + 5, PaperRect.Left + PaperRect.Width, PaperRect.Top + 5);
                            top += 7;
                            heig -= 7;
                        }
                        if (PrintPar.DrawSessionData)
                        {
                            g.DrawLine(Pens.Black, PaperRect.Left, PaperRect.Top + PaperRect.Height - 5, PaperRect.Left + PaperRect.Width, PaperRect.Top + PaperRect.Height - 5);
                            heig -= 7;
                        }
                    }
                    if (PrintPar.InfoDataPosition == InfoDataPrintMode.Left)
                    {
                        if (PrintPar.DrawPatientData)
                        {
                            g.DrawLine(Pens.Black, PaperRect.Left + 5, PaperRect.Top, PaperRect.Left + 5, PaperRect.Top + PaperRect.Height);
                            left += 7;
                            wid -= 7;
                        }
                        if (PrintPar.DrawSessionData)
                        {
                            g.DrawLine(Pens.Black, PaperRect.Left + PaperRect.Width - 5, PaperRect.Top, PaperRect.Left + PaperRect.Width - 5, PaperRect.Top + PaperRect.Height);
                            wid -= 7;
                        }
                    }

                    // All later drawing uses this reduced area.
                    PaperRect = new Rectangle(left, top, wid, heig);

                    // Only indices 1 to 9 draw a trace, so nine rows appear, spaced Height/10
                    // apart.
                    int ChannelsQuantity = 10;

                    Color backColor = Color.LightGray;
                    using (Font infoFont = new Font("Arial", 8.0f))
                    {
                        using (Pen backPen = new Pen(backColor))
                        using (Pen linePen = new Pen(Color.Gray))
                        {
                            string mark = "AUX{0}";
                            // The format string itself is measured, and 95% of its width sets the
                            // label column width.
                            SizeF markSize = g.MeasureString(mark, infoFont);
                            float markWidth = markSize.Width * 0.95f;

                            float morganize = 0;
                            // An integer value of 255 for the channel info mode adds a 20-pixel
                            // box after each label and widens the label column by the same amount.
                            if ((int)PrintPar.ChannelInfoMode == 255)
                                morganize = 20;
                            float offs = 5;
                            double position = PaperRect.Left;

                            // Label column width: scaled label width, optional 20-pixel box and a
                            // 5-pixel gap. When the channel panel is InPrintPreview, no column is
                            // reserved, so traces start at the left edge and sparexwidth stays 0.
                            int markplusoffset = (int)(markWidth + morganize + offs);
                            if (PrintPar.ChannelPanelMode != ChannelPanelPrintMode.InPrintPreview)
                                position += markplusoffset;

                            int sparexwidth;
                            if (PrintPar.ChannelPanelMode == ChannelPanelPrintMode.InPrintPreview)
                                sparexwidth = 0;
                            else
                                sparexwidth = markplusoffset;

                            Color dtcolor = Color.White;
                            // Pastel mode uses a pale yellow background behind the traces; every
                            // other mode uses white.
                            if (PrintPar.ColorMode == ColorAppearancePrintMode.PastelColors)
                                dtcolor = Color.FromArgb(255, 255, 238);

                            using (SolidBrush backSolBrush = new SolidBrush(dtcolor))
                                g.FillRectangle(backSolBrush, new Rectangle((int)position, PaperRect.Top, PaperRect.Width - sparexwidth, PaperRect.Height));

                            Color snakecolor = Color.FromArgb(228, 228, 228);
                            // Six-pixel strips along the top and bottom of the trace area are grey
                            // in Color mode and light blue in all other modes.
                            if (PrintPar.ColorMode != ColorAppearancePrintMode.Color)
                                snakecolor = Color.FromArgb(220, 220, 255);
                            using (SolidBrush linesBrush = new SolidBrush(snakecolor))
                            {
                                g.FillRectangle(linesBrush, new Rectangle((int)position, PaperRect.Top, PaperRect.Width - sparexwidth, 6));
                                g.FillRectangle(linesBrush, new Rectangle((int)position, PaperRect.Bottom - 6, PaperRect.Width - sparexwidth, 6));
                            }


                            if (PrintPar.DrawTimeGrid)
                            {
                                // Vertical grid lines every 5 pixels (50000/10000) from the trace
                                // area's start to its right edge. The loop advances position, but
                                // each channel row resets it.
                                while (position < PaperRect.Width + PaperRect.Left)
                                {
                                    g.DrawLine(backPen, (int)position, PaperRect.Top, (int)position, PaperRect.Top + PaperRect.Height - 1);
                                    position += 50000.0d / 10000.0d;
                                }
                            }

                            for (int i = 0; i < ChannelsQuantity; i++)
                            {
                                if (i != 0)
                                {
                                    // Row i sits at i tenths of the area height. With a height of
                                    // 300, rows fall at 30, 60, … 270 pixels below the top.
                                    position = PaperRect.Left;
                                    double ypos = PaperRect.Top + (double)PaperRect.Height / ChannelsQuantity * i;
                                    double markposition = position;

                                    if (PrintPar.ChannelPanelMode != ChannelPanelPrintMode.InPrintPreview)
                                        position += markWidth + morganize + offs;

                                    // Axis lines run from the trace start across the area width
                                    // minus the label column.
                                    if (PrintPar.DrawAxises)
                                        g.DrawLine(backPen, (int)position, (int)ypos, (int)position + PaperRect.Width - sparexwidth, (int)ypos);

                                    GraphicsPath wec = new GraphicsPath();
                                    Point krkmark = Point.Empty;
                                    int y = 0;
                                    // Builds one point per pixel column from a sum of a sine and a
                                    // cosine of the step count. This keeps the trace within about
                                    // 14.9 pixels (7.6 + 7.3) of the row line. The first point has
                                    // no predecessor because krkmark starts empty.
                                    while (position < PaperRect.Left + PaperRect.Width)
                                    {
                                        double yval = ypos - Math.Sin(y / 0.0037) * 7.6 + Math.Cos(y / 0.0061) * 7.3;
                                        Point krk = new Point((int)position, (int)yval);
                                        if (krkmark != Point.Empty)
                                            wec.AddLine(krkmark, krk);
                                        position++;
                                        y++;
                                        krkmark = krk;
                                    }
                                    g.DrawPath(linePen, wec);
                                    wec.Dispose();

                                    using (SolidBrush textBrush = new SolidBrush(Color.Black))
                                    using (SolidBrush textBrush2 = new SolidBrush(Color.White))
                                    {
                                        // The label is drawn at the row's left edge, shifted up
                                        // half the measured text height so it centres on the row
                                        // line.
                                        g.DrawString(string.Format("AUX{0}", i), infoFont, textBrush, (float)markposition, (float)ypos - markSize.Height / 2);

                                        if ((int)PrintPar.ChannelInfoMode == 255)
                                        {
                                            // The 20x10 white box sits right after the label,
                                            // centred vertically on the row.
                                            Rectangle textRect = new Rectangle((int)(markposition + markWidth), (int)ypos - 5, (int)morganize, 10);
                                            g.FillRectangle(textBrush2, textRect);
                                            g.DrawRectangle(linePen, textRect);
                                        }
                                    }
                                }
                            }

                        }
                    }

                    g.ResetClip();
                }
            }
            // Refresh repaints at once, so the Paint handler shows the new bitmap.
            Refresh();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Suppress painting of background to reduce flicker
        }
        /// <summary>
        /// Each resize rebuilds the whole preview at the new client size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            Render();
        }


        /// <summary>
        /// Copies the cached bitmap at its own size. Before the first Render nothing is drawn, and
        /// with the background erase suppressed the area is left as it was.
        /// </summary>
        private void PrintPageControl_Paint(object sender, PaintEventArgs e)
        {
            if (bmp != null)
                e.Graphics.DrawImageUnscaled(bmp, 0, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Clearing the field after disposal keeps the Paint handler from drawing a disposed
            // bitmap.
            if (disposing && bmp != null)
            {
                bmp.Dispose();
                bmp = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "PrintPageControl";
            this.Paint += new PaintEventHandler(this.PrintPageControl_Paint);
            this.ResumeLayout(false);
        }
    }
}
