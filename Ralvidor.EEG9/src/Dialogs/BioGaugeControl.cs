/*
 * Draws a vertical biofeedback gauge into an off-screen bitmap, and OnPaint copies that bitmap to
 * the screen. SetParameters clamps the incoming value, threshold and percentage, and calls Render
 * and then Refresh only when a visible change is detected or a forced redraw is asked for;
 * OnResize and Redraw always do a full render. Render works out a column centred in the client
 * area, either a fixed pixel width or a percentage of the client width. It then fills margin
 * strips, the value bar, the empty area above it, an optional arrow, the percentage digits and the
 * threshold line. The drawing flag is raised during Render so that OnPaint does not copy a
 * half-drawn bitmap, and Destroy frees the bitmap and the cached font on demand.
 */
using System; 
using System.Windows.Forms;
using System.Drawing;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.EEG9;
using Ralvidor.EEG9.BioFeedback;

namespace Ralvidor.EEG9.Dialogs
{
    public class BioGaugeControl: HTTRANSPARENT_Control, IBioFeedbackControl
    {

        /// <summary>
        /// Read by every Render, so changes to the style appear only on the next render.
        /// </summary>
        public GaugeDrawStyle Style = new GaugeDrawStyle();

        /// <summary>
        /// When true, each Render replaces the bar, background and empty-area colours with random
        /// ones, so every repaint looks different.
        /// </summary>
        private bool DebugDraw = false;

        /// <summary>
        /// Fixed uses FixedWidth pixels for the column; Flexible uses FlexibleWidthPercent of the
        /// client width and also scales the border strips by height.
        /// </summary>
        private GaugeWidthMode WidthMode = GaugeWidthMode.Fixed;
        private int FixedWidth = BioGaugeControl.FixedWidthDefault;
        private float FlexibleWidthPercent = BioGaugeControl.FlexibleWidthPercentDefault;
        private const int FixedWidthDefault = 100;
        private const float FlexibleWidthPercentDefault = 15;


        /// <summary>
        /// Painted over the whole client area, but only on full renders; partial renders redraw
        /// just the column.
        /// </summary>
        public Color SkinBackgroundColor = Color.FromArgb(255, 201, 201, 201);

        /// <summary>
        /// After SetParameters these hold Value and Edge in 0..1 and EdgePercent in 0..100; the
        /// constructor starts Value and Edge at -1, outside that range.
        /// </summary>
        private float Value;
        private float Edge;
        private float EdgePercent;
        private FeedbackProcessStageType StageType;
        private bool Valid;
        /// <summary>
        /// Off-screen image that Render draws into and OnPaint copies; it is recreated only when
        /// the client size changes.
        /// </summary>
        private Bitmap shadowbmp;
        /// <summary>
        /// True while Render is writing to shadowbmp; OnPaint skips copying during that time.
        /// </summary>
        private bool drawing;
        private string BannerText;
        private string AudioParamsBannerText;
        private string CalibrationParamsBannerText;

        /// <summary>
        /// Fills the unfilled part of the column above the value bar.
        /// </summary>
        private Color BackColor_ = Color.FromArgb(255, 201, 201, 201);
        /// <summary>
        /// Colour of the top and bottom border strips, and of the whole column when the data is not
        /// valid.
        /// </summary>
        private Color MarginColor_ = Color.FromArgb(255, 119, 119, 119);

        private System.ComponentModel.IContainer components = null;


        public BioGaugeControl(GaugeWidthMode WidthMode)
        {
            this.WidthMode = WidthMode;
            InitializeComponent();

            Value = -1;
            Edge = -1;
        }

        /// <summary>
        /// Принудительное уничтожение ресурсов без учета режимов IsDisposed/Disposing
        /// </summary>
        public void Destroy()
        {
            this.DestroyBitmap();
            this.DestroyPercentFont();
        }
        /// <summary>
        /// Accepts 0..500; anything outside falls back to 100, for example 600 becomes 100. Nothing
        /// is redrawn here, and Render still replaces a width of 0 with the default.
        /// </summary>
        public void SetFixedWidth(int FixedWidth)
        {
            this.FixedWidth = FixedWidth;
            if ((this.FixedWidth < 0) || (this.FixedWidth > 500))
            {
                this.FixedWidth = BioGaugeControl.FixedWidthDefault;
            }
        }

        /// <summary>
        /// A value of zero or below falls back to 15 and anything above 100 is capped, so -5
        /// becomes 15 and 250 becomes 100; the new width is used from the next Render.
        /// </summary>
        public void SetFlexibleWidth(float FlexibleWidthPercent)
        {
            this.FlexibleWidthPercent = FlexibleWidthPercent;
            if (this.FlexibleWidthPercent <= 0)
            {
                this.FlexibleWidthPercent = FlexibleWidthPercentDefault;
            }
            if (this.FlexibleWidthPercent > 100)
            {
                this.FlexibleWidthPercent = 100;
            }
        }


        /// <summary>
        /// Reports a change only when CommonProc.FloorDown gives different results. Render prints
        /// the digits through the same call, so percentage changes that would not alter the printed
        /// number do not cause a redraw.
        /// </summary>
        private bool EdgeSuccessChanged(float LastEdgeSuccess, float NewEdgeSuccess)
        {
            if (CommonProc.FloorDown(LastEdgeSuccess) == CommonProc.FloorDown(NewEdgeSuccess))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Clamps all three numbers before comparing: for example Value_ 1.3 becomes 1 and
        /// EdgePercent_ -2 becomes 0. Forced is passed to Render as a full render, which refills
        /// the background and rebuilds the font.
        /// </summary>
        public void SetParameters(float Value_, float Edge_, float EdgePercent_, FeedbackProcessStageType StageType, bool Valid, bool Forced)
        {

            if (Value_ < 0)
            {
                Value_ = 0;
            }
            if (Value_ > 1)
            {
                Value_ = 1;
            }
            if (Edge_ < 0)
            {
                Edge_ = 0;
            }
            if (Edge_ > 1)
            {
                Edge_ = 1;
            }
            if (EdgePercent_ < 0)
            {
                EdgePercent_ = 0;
            }
            if (EdgePercent_ > 100)
            {
                EdgePercent_ = 100;

            }

            bool Changed = false;

            // All five fields are stored together, and only when at least one comparison finds a
            // difference. A small drift that is ignored leaves the old values in place, so later
            // calls are compared with the last stored values, not with the last values passed in.
            if (
                (this.Valid  != Valid) ||
                (this.StageType != StageType) ||
                 (PresenterProperties.FeedbackValueChanged(this.Value, Value_)) ||
                 (PresenterProperties.FeedbackEdgeChanged(Edge, Edge_)) ||
                 (EdgeSuccessChanged(EdgePercent, EdgePercent_))
                )

            {
                this.Valid = Valid;
                this.StageType = StageType;
                this.Value = Value_;
                this.Edge = Edge_;
                this.EdgePercent = EdgePercent_;
                Changed = true;
            }

            if ((Changed) || (Forced))
            {
                // Render updates the bitmap and Refresh repaints the control at once, so the new
                // bitmap reaches the screen.
                Render(Forced);
                this.Refresh();
            }
           
        }

        /// <summary>
        /// Keeps the existing bitmap when its size already matches. For a zero-width or zero-height
        /// client area it returns without creating anything, leaving either the previous bitmap or
        /// null; Render stops when it finds null.
        /// </summary>
        private void CheckBitmap(Rectangle rect)
        {
            bool NeedsCreate = true;
            if (
                (  shadowbmp != null) && 
                (shadowbmp.Width == rect.Width) &&
                (shadowbmp.Height == rect.Height)
                )
            {
                NeedsCreate = false;
            }

            if ((rect.Width == 0) || (rect.Height == 0))
            {
                return;
            }

            if (NeedsCreate)
            {
                GraphicUtility.CreateBitmapDelicate(ref shadowbmp, rect.Size, System.Drawing.Imaging.PixelFormat.Format32bppArgb, false);
            }
        }

        private void DestroyBitmap()
        {
            GraphicUtility.DestroyBitmapDelicate(ref shadowbmp);

        }

        /// <summary>
        /// Returns whether the stored text changed. Nothing is redrawn here: banners are painted by
        /// Render only when Program.TestModeEnabled is set.
        /// </summary>
        public bool SetBanner(string  BannerText)
        {
            if (this.BannerText != BannerText)
            {
                this.BannerText = BannerText;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same change test as SetBanner; this text is drawn on the second banner row at y 32.
        /// </summary>
        public bool SetAudioParamsBanner(string BannerText)
        {
            if (this.AudioParamsBannerText != BannerText)
            {
                this.AudioParamsBannerText = BannerText;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same change test as SetBanner; this text is drawn at y 64 on a white strip 300 pixels
        /// wide.
        /// </summary>
        public bool SetCalibrationParamsBanner(string BannerText)
        {
            if (this.CalibrationParamsBannerText != BannerText)
            {
                this.CalibrationParamsBannerText = BannerText;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Created lazily in Render from the column width and reused across partial renders until a
        /// full render or Destroy clears it.
        /// </summary>
        private Font pFont = null;
        private void DestroyPercentFont()
        {
            if (pFont != null)
            {
                pFont.Dispose();
                pFont = null;
            }

        }

        

        /// <summary>
        /// The satisfied colour is the light shade and the unsatisfied colour is the dark shade
        /// produced by GaugeDrawStyle.SetColorMode.
        /// </summary>
        private Color GetColor(bool Satisfied)
        {
             
            if (Satisfied)
            {
                return Style.FixedColorLight;
            }
            else
            {
                return Style.FixedColorDark;
            }
        }

        /// <summary>
        /// FullRenderEnabled comes from Redraw, OnResize and forced SetParameters calls; partial
        /// renders skip the background fill and keep the cached font.
        /// </summary>
        private void Render(bool FullRenderEnabled)
        {
            try
            {
                this.drawing = true;                 
                Rectangle rect = this.ClientRectangle;
                // Resizes the bitmap to the client area before drawing; a null bitmap means the
                // size is zero and nothing can be drawn.
                CheckBitmap(rect);
                if (shadowbmp == null)
                {
                    return;
                }
                // rc_black holds the satisfied (light) colour and rc_gray the unsatisfied (dark)
                // colour, whatever their names say.
                Color rc_black = GetColor(true);
                Color rc_gray = GetColor(false);
                Color background_color = SkinBackgroundColor;
                Color percent_background_color = BackColor_;
                Color margin_color = MarginColor_;
                if (DebugDraw)
                {
                    rc_black = CommonProc.GetRandomColor(false);
                    rc_gray = CommonProc.GetRandomColor(false);
                    background_color = CommonProc.GetRandomColor(false);
                    percent_background_color = CommonProc.GetRandomColor(false);
                
                }

                using (Graphics g = Graphics.FromImage(shadowbmp))
                {

                    Rectangle preread_rect = this.ClientRectangle; // область прорисовки в режиме без margin

                    int bw = FixedWidth;

                    // Example: Flexible mode with a client width of 270 and 15% gives (270*15)/100
                    // = 40.5, truncated to 40.
                    if (WidthMode == GaugeWidthMode.Flexible)
                    {
                        bw = (int)((preread_rect.Width * this.FlexibleWidthPercent) / 100);                        
                    }
                    // A percentage that truncates to 0 falls back to 100 pixels, and the next
                    // check then caps the width at the client width.
                    if (bw <= 0)
                    {
                        bw = BioGaugeControl.FixedWidthDefault;
                    }
                    if (bw > preread_rect.Width)
                    {
                        bw = preread_rect.Width;
                    }

                                                             
                    // Centres the column: with a width of 270 and a column of 40, bx is (270-40)/2
                    // = 115.
                    int bx = (preread_rect.Width - bw) / 2;
                    
                    int by = preread_rect.Y;
                    int _w = bw;
                    int _h = preread_rect.Height;
            

                    Rectangle edit_rect = new Rectangle(bx, by, _w, _h);

                    // заливка фона
                    if (FullRenderEnabled)
                    {
                        using (SolidBrush sb = new SolidBrush(background_color))
                        {
                            g.FillRectangle(sb, this.ClientRectangle);
                        }
                    }

                    // Invalid data shows only a solid column in the margin colour, with no bar,
                    // digits or threshold line.
                    if (!Valid)
                    {
                        using (SolidBrush sb = new SolidBrush(margin_color))
                        {

                            g.FillRectangle(sb, edit_rect);
                        }
                    }
                    else
                    {

                        // Рисуем границы виджета
                        int edit_rect_line = 6;                    
                        // The strips are 6 pixels in Fixed mode; in Flexible mode they are 1% of
                        // the height, so a height of 268 gives 2 pixels.
                        int edit_rect_line_bottom = 6;
                        if (WidthMode == GaugeWidthMode.Flexible)
                        {
                            edit_rect_line = (int)(preread_rect.Height * 0.01f);
                            edit_rect_line_bottom = (int)(preread_rect.Height * 0.01f);
                        }

                        using (SolidBrush sb = new SolidBrush(margin_color))
                        {
                            g.FillRectangle(sb, new Rectangle(edit_rect.Left, 0, edit_rect.Width, edit_rect_line));   // отрезаем сверху
                            // The bottom strip ends one pixel above the bottom edge of the client
                            // area.
                            g.FillRectangle(sb, new Rectangle(edit_rect.Left, edit_rect.Height - edit_rect_line_bottom-1, edit_rect.Width, edit_rect_line_bottom));   // отрезаем снизу
                        }


                        // Внутренний красный/синий Rect
                        Rectangle in_rect = new Rectangle(edit_rect.Left, edit_rect.Top + edit_rect_line, edit_rect.Width, edit_rect.Height - (edit_rect_line+edit_rect_line_bottom));


                        float full_h = in_rect.Height; // 100%
                        // The bar grows up from the bottom of in_rect: with a height of 256 and
                        // Value 0.25, best_h is 64 and the fill starts at Top+192.
                        float best_h = in_rect.Height * this.Value;
                        float edge_percent = this.Edge;


                        Rectangle black_visible_rect = new Rectangle(in_rect.Left, in_rect.Top + (int)(full_h - best_h), in_rect.Width, (int)best_h);
                        // In Up mode, reaching the threshold paints the satisfied colour and
                        // falling short paints the unsatisfied one; every other mode swaps them,
                        // so staying below the threshold counts as success.
                        if (this.Value >= edge_percent)
                        {
                            switch (Style.Mode)
                            {
                                case BarMode.Up:                            
                                    
                                    using (SolidBrush sb = new SolidBrush(rc_black))
                                    {
                                        g.FillRectangle(sb, black_visible_rect);
                                    }
                                    break;

                                default:
                                    using (SolidBrush sb = new SolidBrush(rc_gray))
                                    {
                                        g.FillRectangle(sb, black_visible_rect);
                                    }

                                    break;

                            }

                        }
                        else
                        {
                            switch (Style.Mode)
                            {
                                case BarMode.Up:
                                    using (SolidBrush sb = new SolidBrush(rc_gray))
                                    {
                                        g.FillRectangle(sb, black_visible_rect);
                                    }
                                    break;

                                default:
                                    using (SolidBrush sb = new SolidBrush(rc_black))
                                    {
                                        g.FillRectangle(sb, black_visible_rect);
                                    }
                                    break;

                            }

                        }



                        // серый 
                        Rectangle gray = new Rectangle(in_rect.Left, in_rect.Top, in_rect.Width, (int)(full_h - best_h));  // верхний серый
                        // Fills the part of the column above the bar, so a smaller value leaves
                        // more of the empty-area colour.
                        using (SolidBrush sb = new SolidBrush(percent_background_color))
                        {
                            g.FillRectangle(sb, gray);
                        }


                        // The arrow is a square 60% of the column width, centred horizontally. Its
                        // vertical offset uses the full client height plus in_rect.Top, and only
                        // the Up and Down modes draw an image.
                        if (this.Style.DrawArrowEnabled)
                        {

                            // стрелка
                            float ar_w = in_rect.Width * 0.6f;
                            float ar_x = in_rect.Left + ((in_rect.Width - ar_w) / 2) + 1;
                            float ar_y = in_rect.Top + ((preread_rect.Height - ar_w) / 2);
                            Rectangle dest_rect = new Rectangle((int)ar_x, (int)ar_y, (int)ar_w, (int)ar_w);
                            switch (Style.Mode)
                            {
                                case BarMode.Up:
                                    g.DrawImage(Ralvidor.EEG9.Properties.Resources.BFB_ArrowUp, dest_rect);
                                    break;
                                case BarMode.Down:
                                    g.DrawImage(Ralvidor.EEG9.Properties.Resources.BFB_ArrowDown, dest_rect);
                                    break;
                            }
                        }



                        //  print digits
                       
                        // Уничтожаем шрифт при полной переинициализаии (во время перерисовок время от времени он "тухнет")
                        if (FullRenderEnabled)
                        {
                             // Dropping the font on a full render lets its size follow a new
                             // column width after a resize.
                             DestroyPercentFont();
                        }

                        if (this.pFont == null)
                        {

                            int ws = edit_rect.Width; // fixed size

                            // The font size is 30% of the column width, clamped to 4..48 points: a
                            // width of 40 gives 12, and a width of 200 gives 60, which is capped
                            // to 48.
                            float fsize = ws * 30f / 100;
                            if (fsize < 4)
                            {
                                fsize = 4;
                            }
                            if (fsize > 48)
                            {
                                fsize = 48;
                            }
                            this.pFont = new Font("Segoe UI", fsize);                         
                        }
                                                                

                        string percent = CommonProc.FloorDown(EdgePercent).ToString();
                        
                        SizeF size = g.MeasureString(percent, this.pFont);

                        int shift = (int)((edit_rect.Width - size.Width) / 2);
                        // The digits sit on the bottom edge of in_rect, centred over the column.
                        g.DrawString(percent, this.pFont, Brushes.Gray, in_rect.Left + shift, in_rect.Bottom - size.Height);


                        //  Теперь рисуем линию фидбека
                        float full = in_rect.Height - 1; // 100%                     
                        // The line position is measured from the top: with an in_rect height of
                        // 257, full is 256, and Edge 0.75 gives best 64, so the line is drawn at
                        // Top+64.
                        float best = full * (1 - this.Edge);


                        int pos1 = (int)(in_rect.Top + best);
                        // рисуем линии

                        switch (Style.EdgeStyle)
                        {
                            case EdgeStyle.LongWide:
                                using (Pen p = new Pen(Style.LineColor, Style.LineWidth))
                                {
                                    g.DrawLine(p, in_rect.Left, pos1, in_rect.Right - 1, pos1);
                                }
                                break;
                            case EdgeStyle.ShortWide:
                                {
                                    // The short line is inset by the column width divided by 25 on
                                    // each side, in integer division, so a width of 40 gives an
                                    // inset of 1.
                                    int shift_left = CommonProc.FloorDown(in_rect.Width / 25);
                                    using (Pen p = new Pen(Style.LineColor, Style.LineWidth))
                                    {
                                        g.DrawLine(p, in_rect.Left + shift_left, pos1, in_rect.Right - 1 - shift_left, pos1);
                                    }
                                }
                                break;

                            // Draws the full-width line and then 3x3 squares centred on it at both
                            // ends.
                            case EdgeStyle.Pitched:       // overpaint corners
                                using (Pen p = new Pen(Style.LineColor, Style.LineWidth))
                                {
                                    g.DrawLine(p, in_rect.Left, pos1, in_rect.Right - 1, pos1);
                                }
                                using (SolidBrush sb = new SolidBrush(Style.LineColor))
                                {
                                    g.FillRectangle(sb, new Rectangle(in_rect.Left + 1 - 1, pos1 - 1, 3, 3));
                                    g.FillRectangle(sb, new Rectangle(in_rect.Right - 3, pos1 - 1, 3, 3));
                                }

                                break;


                        }
                    }


                    // DEBUG: печать на виджете произвольного текста
                    if (Program.TestModeEnabled)
                    {

                        // The banners are stacked at y 0, 32 and 64; the first two get a white
                        // strip as wide as FixedWidthDefault behind them.
                        if (BannerText != null)
                        {
                            g.FillRectangle(Brushes.White, 0, 0, BioGaugeControl.FixedWidthDefault, 16);
                            g.DrawString(BannerText, SystemFonts.DefaultFont, Brushes.Red, 0, 0);
                        }

                        if (AudioParamsBannerText != null)
                        {
                            g.FillRectangle(Brushes.White, 0, 32, BioGaugeControl.FixedWidthDefault, 16);
                            g.DrawString(AudioParamsBannerText, SystemFonts.DefaultFont, Brushes.Black, 0, 32);
                        }

                        if (CalibrationParamsBannerText != null)
                        {
                            g.FillRectangle(Brushes.White, 0, 64, 300, 16);
                            
                            g.DrawString(CalibrationParamsBannerText, SystemFonts.DefaultFont, Brushes.Black, 0, 64);
                        }

                    }

                }
            }
            finally
            {
                // Runs even after an early return or an exception, so OnPaint is never left
                // blocked.
                this.drawing = false;
            }
        }

      

        /// <summary>
        /// When the bitmap exists but Render is running, nothing is painted this time. When no
        /// bitmap exists, the clip area is filled with EegConst.WindowErrorColor.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (shadowbmp != null)
            {
                if ((!drawing) && (shadowbmp.Width > 0) && (shadowbmp.Height > 0))
                {
                    e.Graphics.DrawImageUnscaled(shadowbmp, 0, 0);
                }
            }
            else // null
            {
                using (SolidBrush sb = new SolidBrush(EegConst.WindowErrorColor))
                {
                    e.Graphics.FillRectangle(sb, e.ClipRectangle);
                }
            }


        }

       
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Every size change causes a full render at the new client size.
            Redraw();
        }


        public void Redraw()
        {
            // Prevents rendering into a control that is disposed or is being disposed.
            if (this.IsDisposed || this.Disposing)
                return;

            Render(true);
            this.Refresh();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "BodyPosControl";
            this.Size = new System.Drawing.Size(270, 268);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Holds the colours and modes Render reads; the bar colours are derived from a base colour
        /// by SetColorMode.
        /// </summary>
        public class GaugeDrawStyle
        {
            public bool FixedColorEnabled { get; private set; } = true; // вычисляемое значение в SetColorMode, не изменять

            public BarMode Mode;
            public bool DrawArrowEnabled = false;
            public int LineWidth = 1;
            public Color LineColor = Color.Black;
            public EdgeStyle  EdgeStyle = EdgeStyle.ShortWide;
            public bool EdgePercentDrawEnabled = true;

            /// <summary>
            /// Amount added to or subtracted from each colour component to derive the light and
            /// dark shades.
            /// </summary>
            public int SatD = 0x10;

            public Color FixedColorDark = Color.DarkRed;
            public Color FixedColorLight = Color.LightPink;


            public GaugeDrawStyle()
            {
                SetColorMode(true, 0xff1acb28);
            }

            /// <summary>
            /// Clamps a component to 0..255 before it is passed to Color.FromArgb.
            /// </summary>
            private int GC(int c)
            {
                if (c < 0)
                {
                    return 0;
                }
                if (c > 255)
                {
                    return 255;
                }

                return (byte)c;
            }

            /// <summary>
            /// Splits basecolor into components, then makes the dark shade by subtracting SatD and
            /// the light shade by adding it: a component of 250 becomes 234 dark and 255 light (266
            /// clamped). With FixedColorEnabled false, the existing colours are left unchanged.
            /// </summary>
            public void SetColorMode(bool FixedColorEnabled, uint basecolor)
            {                

                this.FixedColorEnabled = FixedColorEnabled;
                if (this.FixedColorEnabled)
                {

                    uint r, g, b;
                    GraphicUtility.SplitColor(basecolor, out r, out g, out b);

                    FixedColorDark = Color.FromArgb(255,
                        GC((int)r - SatD),
                    GC((int)g - SatD),
                    GC((int)b - SatD)
                    );

                    FixedColorLight = Color.FromArgb(255,
                        GC((int)r + SatD),
                        GC((int)g + SatD),
                        GC((int)b + SatD)
                        );
                }
            }



        }

    }

}
