/*
 * A WinForms control that plots a FIR filter either as a magnitude response (Transfer mode) or as
 * its coefficient sequence (Imp mode). Drawing goes into an off-screen bitmap, Shadow, and OnPaint
 * only copies that bitmap to the screen. SetSettings stores the spec, the coefficients and the
 * response but does not redraw, so the caller must call Render afterwards. Render needs Shadow to
 * exist, so UpdateShadow has to run first; OnResize does both in that order. When Valid is false,
 * Draw covers the plot with a nearly opaque panel and a red message.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Filtering;

namespace Ralvidor.EEG9
{
    public class FilterGraphControl : UserControl
    {
        /// <summary>
        /// Off-screen buffer the size of the client area. It stays null until UpdateShadow runs,
        /// and while it is null OnPaint fills the control with blue.
        /// </summary>
        Bitmap Shadow;
        FirSpecification FirSpec;
        /// <summary>
        /// The impulse plot uses this only when its length equals FirSpec.Order.
        /// </summary>
        double[] filterCoeff;
        /// <summary>
        /// Transfer mode reads entries 0 through MaxX of this array.
        /// </summary>
        double[] magnitudeResponse;
        double MasterSamplingFrequency;
        bool Valid;

        /// <summary>
        /// Selects which plot Draw renders. Any value other than Transfer or Imp draws only the
        /// background and, if needed, the invalid overlay.
        /// </summary>
        public FilterGraphControlMode Mode;

        public FilterGraphControl()
        {
        }

        /// <summary>
        /// Создает новый Shadow-Buffer под размер контрола.
        /// </summary>
        public void UpdateShadow()
        {
            // Shadow is passed by ref so the helper can put a new bitmap in the field when the
            // client size changes.
            Ralvidor.CommonData.GraphicUtility.CreateBitmapDelicate(ref Shadow, this.ClientSize, System.Drawing.Imaging.PixelFormat.Format32bppArgb, false);
        }

        /// <summary>
        /// Прием настроек
        /// </summary>
        public void SetSettings(FirSpecification FirSpec, FirFilterCalculator FirCalc, double MasterSamplingFrequency, bool Valid)
        {
            // A null spec makes Draw stop right after clearing the background.
            if (FirSpec != null)
                this.FirSpec = FirSpec.Clone() as FirSpecification;
            else
                this.FirSpec = null;

            // With no calculator both arrays are cleared, so neither plot is drawn.
            if (FirCalc == null)
            {
                this.filterCoeff = null;
                this.magnitudeResponse = null;
            }
            else
            {
                // The coefficient source depends on PreCalcState: Disabled computes them with the
                // calculator, Valid uses the preloaded array, and any other state leaves null,
                // which suppresses the impulse plot. This branch reads this.FirSpec, so a spec
                // must be supplied whenever a calculator is.
                if (this.FirSpec.PreCalcState == ExternalCoefficientsState.Disabled) 
                    this.filterCoeff = FirCalc.GetFilterCoeff();
                else if (this.FirSpec.PreCalcState == ExternalCoefficientsState.Valid) 
                    this.filterCoeff = this.FirSpec.preloadedCoef;
                else this.filterCoeff = null;
                // The magnitude response always comes from the calculator, even when the
                // coefficients are preloaded.
                FirCalc.GetMagnitudeResponse(out this.magnitudeResponse);
            }
            this.MasterSamplingFrequency = MasterSamplingFrequency;
            this.Valid = Valid;
        }

        /// <summary>
        /// The buffer must be recreated before Render, because Render draws into Shadow at its
        /// current size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateShadow();
            this.Render();
        }

        /// <summary>
        /// Left empty so the background is not erased before the bitmap is copied, which would
        /// cause flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Shadow != null)
                e.Graphics.DrawImageUnscaled(Shadow, 0, 0);
            else
                e.Graphics.FillRectangle(System.Drawing.Brushes.Blue, this.ClientRectangle);
        }

        /// <summary>
        /// Рисует и вызывает Refresh()
        /// </summary>
        public void Render()
        {
            // Shadow must not be null here, otherwise Graphics.FromImage throws; UpdateShadow or
            // OnResize creates it.
            using (Graphics g = Graphics.FromImage(Shadow))
            {
                Draw(g);
            }
            // Refresh repaints at once, and OnPaint copies the new bitmap to the screen.
            this.Refresh();
        }

        /// <summary>
        /// Просто рисует в имеющийся Graphics
        /// </summary>
        public void Draw(Graphics g)
        {
            // Coordinates below are in client pixels. After the translate, x = 0 is the left edge
            // of the plot.
            Size CC = this.ClientSize; //current client

            using (SolidBrush sb = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(sb, new Rectangle(0, 0, CC.Width, CC.Height));
            }

            //Do not render at little heights and with no options entered:
            if (CC.Height < 100)
                return;
            // Below 100 px of height, or with no spec, only the cleared background remains.
            if (FirSpec == null)
                return;

            RectangleF E = new Rectangle(0, 0, CC.Width, CC.Height);
            // The left margin of 35 scaled px holds the Y-axis labels. H is the plot width, and V
            // is 80% of the height, which leaves the bottom strip for the X labels and the legend.
            float Padding = SizingAndSpacing.ScaledPixels(35);
            float H = E.Width - Padding;//annotations
            float V = E.Height * 0.8f; //legend

            // The origin moves right by the margin, so the Y labels are drawn at negative x.
            g.TranslateTransform(SizingAndSpacing.ScaledPixels(35), 0);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // A zero integer frequency disables the transfer plot, which would otherwise divide by
            // it.
            int intFreq = Ralvidor.CommonData.CommonProc.FloorDown( MasterSamplingFrequency);
            //---------эхо AFC
            if ((this.Mode == FilterGraphControlMode.Transfer) && (magnitudeResponse != null) && (intFreq != 0))
            {
                //Free Parameters (build specific)
                int PowerOfTwo = FirFilterCalculator.magnitudeCalcFFTPower;
                // A gain of 1.0 maps to y = V - V/1.1, so a gain of 1.1 reaches the top edge.
                double AmpulitudePadding = 1.1; //the graph cannot go higher than "[AmpulitudePadding]*[Y-Axis Max]"
                // The shown range is twice HighPass, capped at intFreq/2 and raised to at least 1.
                // For example, HighPass 40 with intFreq 500 gives 80, while HighPass 300 gives
                // 600, which is capped to 250.
                float to_Show = (float)(FirSpec.HighPass)*2;
                if (to_Show > intFreq / 2) to_Show = intFreq / 2;
                if (to_Show <= 0) to_Show = 1;

                // This is the number of response bins covering to_Show Hz, with bin spacing
                // intFreq / 2^PowerOfTwo. If PowerOfTwo were 10, then to_Show 80 and intFreq 500
                // give 80*1024/500 = 163.84, truncated to 163. The array must hold MaxX+1 entries.
                int MaxX = (int)((to_Show * (1 << PowerOfTwo)) / intFreq);

                // Ro is the horizontal pixels per bin, so bin i sits at x = i*Ro and bin MaxX
                // lands at x = H.
                float Ro = (float)H / MaxX;

                Color clSmooth = Color.SkyBlue;

                using (SolidBrush sbSmooth = new SolidBrush(Color.FromArgb(40, clSmooth)))
                using (Pen SmoothGraph2 = new Pen(Color.SteelBlue, 1.0f))
                using (Pen ContourGraph = new Pen(clSmooth, 2.0f))
                using (Pen ContourGraphDash = new Pen(Color.FromArgb(100, clSmooth)))
                using (Pen GridPen = new Pen(Color.FromArgb(100, Color.Black), 0.8f))
                {
                    GridPen.DashPattern = new float[] { 8, 3 };

                    // ContourPath is the outline stroked on top. SmoothPath1 is the same curve
                    // with vertical drops at both ends, closed and filled as a translucent area.
                    System.Drawing.Drawing2D.GraphicsPath ContourPath = new System.Drawing.Drawing2D.GraphicsPath();
                    System.Drawing.Drawing2D.GraphicsPath SmoothPath1 = new System.Drawing.Drawing2D.GraphicsPath();

                    g.FillRectangle(Brushes.White, new Rectangle(0, 0, (int)H, (int)V));

                    // The fill starts 2 px below the baseline so the shaded area has no gap above
                    // the axis.
                    SmoothPath1.AddLine(0, V + SizingAndSpacing.ScaledPixels(2), 0, (float)(V - magnitudeResponse[0] * V / AmpulitudePadding));

                    for (int i = 1; i <= MaxX; i++)
                    {
                        ContourPath.AddLine((i - 1) * Ro, (float)(V - magnitudeResponse[i - 1] * V / AmpulitudePadding),
                            i * Ro, (float)(V - magnitudeResponse[i] * V / AmpulitudePadding));
                        SmoothPath1.AddLine(((i - 1) * Ro), (float)(V - magnitudeResponse[i - 1] * V / AmpulitudePadding),
                            i * Ro, (float)(V - magnitudeResponse[i] * V / AmpulitudePadding));
                    }

                    // This drops from the last bin back below the baseline. CloseFigure later
                    // joins it to the start along the bottom.
                    SmoothPath1.AddLine(MaxX * Ro, (float)(V - magnitudeResponse[MaxX] * V / AmpulitudePadding), MaxX * Ro, V + SizingAndSpacing.ScaledPixels(2));

                    int Shag = 10;
                    // min is the pixel width of a two-digit label.
                    float min = g.MeasureString(" 00 ", this.Font).Width;
                    // ls is pixels per Hz, used for the grid lines and the band-edge markers.
                    float ls = (float)H / (float)to_Show;
                    int d = 1;

                    int[] arr = new int[7] { 1, 2, 5, 10, 20, 50, 100 };
                    // Picks the first step from 1, 2, 5, … 100 for which to_Show*1.5/step is under
                    // min. With to_Show 80 and min 20, this gives 120, 60, 24 and then 12, so the
                    // step is 10. If no step qualifies, the step stays 1.
                    for (int u = 0; u < arr.Length; u++)
                    {
                        if (((float)(to_Show * 1.5) / (float)arr[u]) < min) { d = arr[u]; break; }
                    }

                    Shag = d;

                    int fri = Shag;
                    SizeF s = g.MeasureString("0", this.Font);
                    int yr = (int)(V + SizingAndSpacing.ScaledPixels(5));
                    // A vertical grid line is drawn at each multiple of the step below to_Show. A
                    // label is skipped when it would run past the right edge.
                    while (fri < to_Show)
                    {
                        g.DrawLine(ContourGraphDash, fri * ls, V, fri * ls, 0);
                        String str = (fri).ToString(); // label

                        if (fri * ls + s.Width / 2 < H)
                        {
                            g.DrawString(str, this.Font, Brushes.Gray, fri * ls - s.Width / 2, yr);
                        }
                        fri += Shag;
                    }


                    // Horizontal lines mark gains 0.2 to 1.0, on the same 1.1-padded scale, with
                    // their labels in the left margin.
                    for (double q = 0.2; q <= 1.0; q += 0.2)
                    {
                        g.DrawLine(ContourGraphDash, 0, (float)(V - q * V / AmpulitudePadding), H, (float)(V - q * V / AmpulitudePadding));
                        string str = q.ToString("f1");
                        SizeF s1 = g.MeasureString(str, this.Font);
                        g.DrawString(str, this.Font, Brushes.Gray, -s1.Width - 5, (float)(V - q * V / AmpulitudePadding) - s1.Height / 2);
                    }

                    // Clipping keeps the fill and the 2 px outline inside the plot rectangle. It
                    // is reset before the frame and markers are drawn.
                    g.SetClip(new Rectangle(0, 0, (int)H, (int)V));
                    SmoothPath1.CloseFigure();
                    g.FillPath(sbSmooth, SmoothPath1);
                    g.DrawPath(ContourGraph, ContourPath);
                    g.ResetClip();
                    ContourPath.Dispose();
                    SmoothPath1.Dispose();

                    g.DrawRectangle(SmoothGraph2, 0, 0, H - SizingAndSpacing.ScaledPixels(1), V + SizingAndSpacing.ScaledPixels(2));

                    // гранича полосы пропускания
                    g.DrawLine(GridPen, (float)(FirSpec.LowPass * ls), V + SizingAndSpacing.ScaledPixels(1), (float)(FirSpec.LowPass * ls), SizingAndSpacing.ScaledPixels(1));
                    g.DrawLine(GridPen, (float)(FirSpec.HighPass * ls), V + SizingAndSpacing.ScaledPixels(1), (float)(FirSpec.HighPass * ls), SizingAndSpacing.ScaledPixels(1));

                    string str3 = Strings.FirsOptionsPage_FrequencyResponseLegend_Text;
                    SizeF s3 = g.MeasureString(str3, this.Font);
                    int m = (int)(E.Height - s3.Height);
                    // The legend is drawn only if it fits below the tick labels without
                    // overlapping them.
                    if (m > yr + s.Height * 0.7f)
                    {
                        g.DrawString(str3, this.Font, Brushes.SteelBlue, H / 2 - s3.Width / 2, E.Height - s3.Height);
                    }
                }
            }

            // The coefficient count must equal FirSpec.Order, which also fixes the X scale below.
            if ((this.Mode == FilterGraphControlMode.Imp) && (filterCoeff != null && filterCoeff.Length == FirSpec.Order))
            {
                g.FillRectangle(Brushes.White, 0, 0, H, V);
                Color clSmooth = Color.Orange;
                using (SolidBrush sbSmooth = new SolidBrush(Color.FromArgb(40, clSmooth)))
                using (Pen SmoothGraph2 = new Pen(Color.SaddleBrown, 1.0f))
                using (Pen ContourGraph = new Pen(clSmooth, 2.0f))
                using (Pen ContourGraphDash = new Pen(Color.FromArgb(100, clSmooth)))
                {
                    System.Drawing.Drawing2D.GraphicsPath ContourPath = new System.Drawing.Drawing2D.GraphicsPath();
                    SizeF s;

                    //Line Y=0.0

                    for (float q = -0.04F; q <= 0.04; q += 0.02F)
                    {
                        string str = q.ToString("f2");
                        s = g.MeasureString(str, this.Font);
                        // The Y scale maps a value c to V/2 - c*V/0.1, so ±0.05 spans the full
                        // height. For example, 0.04 maps to 0.1V from the top.
                        g.DrawLine(ContourGraphDash, 0, (int)(V / 2 - q * V / 0.1f), H, (int)(V / 2 - q * V / 0.1f));
                        g.DrawString(str, this.Font, Brushes.Gray, -s.Width - 5, V / 2 - q * V / 0.1f - s.Height / 2);
                    }
                    // xr is the right edge of the last drawn X label. A new label needs a gap of
                    // 10 scaled px after it.
                    float xr = 0;
                    s = g.MeasureString("0", this.Font);
                    int yr = (int)(V + SizingAndSpacing.ScaledPixels(5));
                    for (int q = 10; q < FirSpec.Order; q += 10)
                    {
                        // Ticks are tried every 10 taps and kept where the spacing of their tier
                        // exceeds 20 px. With Order 500 and H 400, the 100-tier gives 80 px and
                        // the 50-tier gives 40 px, both kept, while the 10-tier gives 8 px and is
                        // skipped, so only multiples of 50 are drawn.
                        if ((q % 100 == 0 && H / (FirSpec.Order / 100) > 20) || (q % 50 == 0 && H / (FirSpec.Order / 50) > 20) || (H / (FirSpec.Order / 10) > 20))
                        {

                            string s1 = q.ToString();
                            SizeF s2 = g.MeasureString(s1, this.Font);
                            // q1 is the label's left x, centred on the tick.
                            float q1 = q * H / FirSpec.Order - s2.Width / 2;

                            g.DrawLine(ContourGraphDash, q * H / FirSpec.Order + 0, V, q * H / FirSpec.Order + 0, 0);
                            if ((q * H / FirSpec.Order + s2.Width / 2 < H))
                            {
                                if (q1 > xr + SizingAndSpacing.ScaledPixels(10))
                                {
                                    g.DrawString(s1, this.Font, Brushes.Gray, q1, yr);
                                    xr = q1 + s2.Width;
                                }
                            }
                        }
                    }

                    string str3 = Strings.FirsOptionsPage_ImpulseResponseLegend_Text;
                    SizeF s3 = g.MeasureString(str3, this.Font);
                    int m = (int)(E.Height - s3.Height);
                    if (m > yr + s.Height * 0.7f)
                    {
                        g.DrawString(str3, this.Font, Brushes.SaddleBrown, H / 2 - s3.Width / 2, m);
                    }

                    g.SetClip(new Rectangle(0, 0, (int)H, (int)V));


                    // Connects consecutive coefficients, spreading Order taps over H-1 px. The
                    // last tap, Order-1, ends just short of the right edge.
                    for (int q = 1; q < FirSpec.Order; q++)
                    {
                        float wx1 = (q - 1) * (H - 1) / FirSpec.Order;
                        float wx2 = q * (H - 1) / FirSpec.Order;
                        float wy1 = (float)(V / 2 - filterCoeff[q - 1] * V / 0.1);
                        float wy2 = (float)(V / 2 - filterCoeff[q] * V / 0.1);

                        ContourPath.AddLine(wx1, wy1, wx2, wy2);
                    }


                    g.DrawPath(ContourGraph, ContourPath);
                    ContourPath.Dispose();
                    // The clip is widened by 10 px on every side so the frame's border is not cut
                    // off.
                    g.SetClip(new Rectangle(-10, -10, (int)H + 20, (int)V + 20));
                    g.DrawRectangle(SmoothGraph2, 0, 0, H - SizingAndSpacing.ScaledPixels(1), V + SizingAndSpacing.ScaledPixels(2));
                }
            }

            if (!Valid)
            {

                // Clip and transform are reset so the overlay also covers the left margin, from
                // the client origin.
                g.ResetClip();
                g.ResetTransform();
                using (SolidBrush sbOverlay = new SolidBrush(Color.FromArgb(230, Skin.GetPanelBackColor())))
                    g.FillRectangle(sbOverlay, 0, 0, E.Width, E.Height);
                var sff = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.MeasureTrailingSpaces };
                // The default text is formatted with the sampling frequency. For preloaded
                // coefficients (any state other than Disabled), it is replaced by a text naming
                // the state.
                string strMessage = String.Format(Strings.FirsOptionsPage_LabelCheck_Text, MasterSamplingFrequency);
                if (FirSpec != null)
                {
                    if(FirSpec.PreCalcState != ExternalCoefficientsState.Disabled)
                        strMessage = "_Precalculated filter invalid [" + FirSpec.PreCalcState.ToString() + "]";
                }
                using(Font font = new Font("Segoe UI",9))
                using (SolidBrush sbRed = new SolidBrush(Color.Red))
                    g.DrawString(strMessage, font, sbRed, this.ClientRectangle, sff);
                sff.Dispose();
            }
        }
    }
}
