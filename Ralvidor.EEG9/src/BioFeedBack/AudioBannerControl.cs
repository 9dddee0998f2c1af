/*
 * Shows the audio biofeedback state as a black panel with a centred icon, chosen by whether the
 * value is over the edge, whether the input is valid and whether an error is flagged.
 * SetParameters records the over and valid state and repaints only when one of them flips or a
 * repaint is forced. OnPaint clears to black and calls Draw. While the input is valid, Draw
 * stretches a generated gradient tile behind the icon. The constructor creates all bitmaps and
 * Destroy releases them.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.EEG9.Properties;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Ralvidor.EEG9.BioFeedback
{
    public class AudioBannerControl : HTTRANSPARENT_Control, IBioFeedbackControl
    {
        Bitmap bmpOver;
        Bitmap bmpUnder;
        Bitmap bmpDisabled;

        Bitmap bmpGradOver;
        Bitmap bmpGradUnder;

        /// <summary>
        /// Side length in pixels of both gradient tiles; Draw stretches the tile over the whole
        /// client area, so this only sets how finely the gradient is sampled.
        /// </summary>
        int GradSize = 32;
        /// <summary>
        /// Set from outside; when the input is invalid it selects the disabled icon instead of the
        /// under icon.
        /// </summary>
        public bool ErrorPresent = false;

        /// <summary>
        /// Validity and over-the-edge state from the last SetParameters call; Draw picks its images
        /// from these two alone.
        /// </summary>
        bool Valid = true;
        bool Over;
        /// <summary>
        /// Icon width as a percentage of the client width.
        /// </summary>
        float DynPercent = 30;
        string BannerText;

        public AudioBannerControl()
        {
            InitializeComponent();

            bmpOver = new Bitmap(global::Ralvidor.EEG9.Properties.Resources.BFB_audio_over);
            bmpUnder = new Bitmap(global::Ralvidor.EEG9.Properties.Resources.BFB_audio_under);
            bmpDisabled = new Bitmap(global::Ralvidor.EEG9.Properties.Resources.BFB_audio_dis);

            // Both tiles darken toward the top and lighten toward the bottom around their base
            // colour; Draw picks one by the over state.
            bmpGradOver = CreateGradientedBitmap(new Size(GradSize, GradSize), Color.FromArgb(255, 179, 251, 226), 35);
            bmpGradUnder = CreateGradientedBitmap(new Size(GradSize, GradSize), Color.FromArgb(255, 199, 178, 153), 35);

            bmpGradOver.SetResolution(96, 96);
            bmpGradUnder.SetResolution(96, 96);
        }

        /// <summary>
        /// The top half is a vertical gradient from the base colour dissolved toward black down to
        /// the base colour. The bottom half runs from the base colour toward the colour dissolved
        /// toward white. Both ends come from GraphicUtility.GetDissolveColor with 35.
        /// </summary>
        private Bitmap CreateGradientedBitmap(Size bsize, Color baseColor, float Percent)
        {
            Bitmap bmp = new Bitmap(bsize.Width, bsize.Height);

            Color st, et, textcolor;
            st = Color.FromArgb((int)Ralvidor.CommonData.GraphicUtility.GetDissolveColor((UInt32)baseColor.ToArgb(), 0xFF000000, 35));
            et = Color.FromArgb((int)Ralvidor.CommonData.GraphicUtility.GetDissolveColor((UInt32)baseColor.ToArgb(), 0xFFFFFFFF, 35));

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(Brushes.Transparent, new Rectangle(0, 0, bsize.Width, bsize.Height));

                textcolor = Color.White;

                // The top band is one row taller than half so the two bands meet without a gap:
                // for 32 pixels hh is 17, the top covers rows 0 to 16 and the bottom fill starts
                // at row 17.
                int hh = bsize.Height / 2 + 1;

                using (LinearGradientBrush idleBrush = new LinearGradientBrush(new Rectangle(0, 0, bsize.Width, hh), st, baseColor, 90))
                {
                    g.FillRectangle(idleBrush, new Rectangle(0, 0, bsize.Width, hh));
                }
                // This brush is laid out over rows 0 to Height/2 while the fill starts at hh, so
                // the lower band takes its colours from the brush's repeating pattern rather than
                // starting exactly at baseColor.
                using (LinearGradientBrush idleBrush = new LinearGradientBrush(new Rectangle(0, 0, bsize.Width, bsize.Height / 2), baseColor, et, 90))
                {
                    g.FillRectangle(idleBrush, new Rectangle(0, hh, bsize.Width, bsize.Height / 2));
                }
            }

            return bmp;
        }

        /// <summary>
        /// Disposes all five bitmaps and nulls the fields; calling it again does nothing more
        /// because each null field is skipped.
        /// </summary>
        public void Destroy()
        {
            DestroyBitmap(ref bmpOver);
            DestroyBitmap(ref bmpUnder);
            DestroyBitmap(ref bmpDisabled);
            DestroyBitmap(ref bmpGradOver);
            DestroyBitmap(ref bmpGradUnder);
        }
        private void DestroyBitmap(ref Bitmap bmp)
        {
            if (bmp != null)
            {
                bmp.Dispose();
                bmp = null;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // AudioBannerControl
            // 
            Name = "AudioBannerControl";
            Size = new Size(270, 268);
            ResumeLayout(false);

        }

        /// <summary>
        /// Returns true only when the text actually changed, so a caller can use the result to
        /// force a repaint.
        /// </summary>
        public bool SetBanner(string BannerText)
        {
            if (this.BannerText != BannerText)
            {
                this.BannerText = BannerText;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The state counts as over only when Value_ is strictly greater than Edge_, so a value
        /// equal to the edge is under. A repaint happens when the over state or validity flips, or
        /// when Forced is set; a value moving on the same side of the edge does not repaint.
        /// Refresh paints synchronously.
        /// </summary>
        public void SetParameters(float Value_, float Edge_, float EdgePercent, FeedbackProcessStageType StageType, bool Valid_, bool Forced)
        {
            bool RedrawRequired = false;
            bool ro = (Value_ > Edge_);
            if (ro != Over || Valid != Valid_)
            {
                Over = ro;
                Valid = Valid_;
                RedrawRequired = true;
            }

            if (RedrawRequired || Forced)
                Refresh();
        }

        /// <summary>
        /// OnPaint has already cleared to black. A valid state adds the matching gradient stretched
        /// to the client area plus its icon. An invalid state draws only the disabled icon (when
        /// ErrorPresent) or the under icon on black.
        /// </summary>
        private void Draw(Graphics g)
        {
            Rectangle rc = ClientRectangle;
            g.InterpolationMode = InterpolationMode.Bilinear;
            g.PixelOffsetMode = PixelOffsetMode.Half;

            Image img = null;
            if (Valid)
            {
                if (Over)
                {
                    img = bmpOver;
                    // The source rectangle leaves a one-pixel border off the tile so bilinear
                    // stretching does not sample past the tile's edges.
                    g.DrawImage(bmpGradOver, rc, new Rectangle(1, 1, bmpGradOver.Width - 2, bmpGradOver.Height - 2), GraphicsUnit.Pixel);
                }
                else
                {
                    img = bmpUnder;
                    g.DrawImage(bmpGradUnder, rc, new Rectangle(1, 1, bmpGradUnder.Width - 2, bmpGradUnder.Height - 2), GraphicsUnit.Pixel);
                }
            }
            else if (ErrorPresent)
            {
                img = bmpDisabled;
            }
            else
            {
                img = bmpUnder;
            }

            if (img != null)
            {
                // Every icon is sized from bmpOver's aspect ratio and centred. With the default
                // 270 by 268 client and a square bmpOver: width 270*30/100 = 81, height 81,
                // offsets (270-81)/2 = 94 and (268-81)/2 = 93.
                float aspectRatio = (float)bmpOver.Width / bmpOver.Height;
                float srcWidth = rc.Width * DynPercent / 100;
                int dstWidth = (int)srcWidth;
                int dstHeight = (int)(srcWidth / aspectRatio);

                int vibOffsetX = (rc.Width - dstWidth) / 2;
                int vibOffsetY = (rc.Height - dstHeight) / 2;

                g.DrawImage(img, new Rectangle(vibOffsetX, vibOffsetY, dstWidth, dstHeight), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
            }

            // The banner text is shown in red at the top-left only in test mode and only while the
            // state is invalid.
            if (Valid == false && Program.TestModeEnabled && BannerText != null)
                g.DrawString(BannerText, SystemFonts.DefaultFont, Brushes.Red, 0, 0);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.Black);
            Draw(e.Graphics);
        }
        /// <summary>
        /// Left empty so no default background is painted; OnPaint clears the whole surface to
        /// black itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Skips the repaint once the control is disposed or being disposed.
        /// </summary>
        public void Redraw()
        {
            if (IsDisposed || Disposing)
                return;
            Refresh();
        }
    }
}
