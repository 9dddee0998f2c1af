using System;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.Processing;

namespace Ralvidor.EEG9.Dialogs
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using System.Resources;
    using System.IO;

    /// <summary>
    /// Borderless topmost start-up window. It hides itself after a quiet period and closes after a
    /// further delay.
    /// </summary>
    public class SplashFormEx : Form
    {
        // Mode
        private static SplashMode mode;

        internal DocumentForm TargetDocForm;

        /// <summary>
        /// Image file names, looked up in the SplashScreen folder. The two backgrounds are picked
        /// by the mapping-mode flag.
        /// </summary>
        const string eeg_studio = "eeg_studio.png";
        const string splash_bk = "splash_bk.png";
        const string splash_for_Evoke_bk = "splash_for_Evoke_bk.png";

        /// <summary>
        /// Static, so it reports on the shared mode rather than on one window. It turns false once
        /// the timer moves to Hiding or Complete sets Closed.
        /// </summary>
        static public bool InProgress
        {
            get { return mode == SplashMode.Starting || mode == SplashMode.Showing; }
        }

        /// <summary>
        /// Set once in the constructor. It picks the background file and which subtitle OnPaint
        /// draws under the caption.
        /// </summary>
        private bool eVoxMode;
        //---------------------------------------------------        
        private Image captionImage;
        /// <summary>
        /// Requested at 48x48 and drawn at (27,64). Released in Dispose.
        /// </summary>
        private Icon logoIcon;
        //---------------------------------------------------        
        private int AutoCloseInterval = 500;
        //---------------------------------------------------        
        private Color customColor = Color.WhiteSmoke;
        private Color mainColor = Color.WhiteSmoke;
        //---------------------------------------------------
        private string moduleText = "";
        /// <summary>
        /// Painted in red under the prerelease line. It stays empty, and so is not painted, unless
        /// test mode is on.
        /// </summary>
        private string warnText = "";
        /// <summary>
        /// Null means no prerelease line. OnPaint only tests it for emptiness and draws the fixed
        /// word.
        /// </summary>
        private string prereleaseText = "";
        /// <summary>
        /// -1 draws only the track. Values from 0 to 100 draw a proportional fill.
        /// </summary>
        private int progressValue = -1;
        //---------------------------------------------------
        private Timer ShowTimer;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent must run first, because the label fonts and texts below need the
        /// designer-created labels.
        /// </summary>
        public SplashFormEx()
        {
            InitializeComponent();

            // Pixel-based fonts keep the text size fixed regardless of display DPI, in line with
            // AutoScaleMode None.
            labelInfo.Font = new Font("Segoe UI", 12, GraphicsUnit.Pixel);
            labelProgress.Font = new Font("Segoe UI", 12, GraphicsUnit.Pixel);

            // Channel mapping mode switches both the background image and the subtitle drawn in
            // OnPaint.
            eVoxMode = Program.DefaultExternalAppMode == ExternalApplicationMode.ChannelMapping;

            const int LogoSize = 48;

            // ¬нешние ресурсы
            string ResourceDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            string SplashScreenResourceDir = Path.Combine(ResourceDir, "SplashScreen");
            //---------------------------------------------------------------------------------------------            
            #region background
            string splash_name = eVoxMode ? splash_for_Evoke_bk : splash_bk;
            string ext_splash_bk_file_name = Path.Combine(SplashScreenResourceDir, splash_name);
            //
            Image bi = null;            
            // An external background file overrides the default; when it is missing, a plain
            // DimGray bitmap of the form size is used.
            if (File.Exists(ext_splash_bk_file_name))
            {
                // Image.FromFile keeps the file open for the image's lifetime. The background is
                // disposed in Dispose.
                bi = Image.FromFile(ext_splash_bk_file_name);
            }

            if (bi == null)
            {
                // The form size here comes from InitializeComponent. With no border, that gives a
                // 780x400 bitmap.
                bi = new Bitmap(this.Width, this.Height);
                using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bi))
                using (System.Drawing.Brush b = new System.Drawing.SolidBrush(System.Drawing.Color.DimGray))
                {
                    gr.FillRectangle(b, 0, 0, bi.Width, bi.Height);
                }
            }
            #endregion
            //---------------------------------------------------------------------------------------------
            #region captionImage
            string logo_file_name = Path.Combine(SplashScreenResourceDir, eeg_studio);
            // Same fallback for the caption: a 160x32 DimGray bitmap with the product name drawn
            // in.
            if (File.Exists(logo_file_name))
            {
                captionImage = Image.FromFile(logo_file_name);
            }
            // Still null here only when the logo file was absent.
            if (captionImage == null)
            {
                captionImage = new Bitmap(160, 32);
                using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(captionImage))
                {
                    using (System.Drawing.Brush b = new System.Drawing.SolidBrush(System.Drawing.Color.DimGray))
                    {
                        gr.FillRectangle(b, 0, 0, captionImage.Width, captionImage.Height);
                    }

                    using (System.Drawing.Brush b = new System.Drawing.SolidBrush(System.Drawing.Color.WhiteSmoke))
                        gr.DrawString("EEGStudio", new Font("Arial", 20), b, 0, 0);
                }
            }
            #endregion
            //---------------------------------------------------------------------------------------------
            #region Prerelease text line
            BackgroundImage = bi;

            prereleaseText = null;
            string file_descr = "file://fileserver.example/Programming/Repositories/EEG9-2/prod/1.32";
            if (!string.IsNullOrWhiteSpace(file_descr))
            {
                // Any descriptor path without "prod" (case-insensitive) marks the build as
                // prerelease.
                if (!file_descr.ToLower().Contains("prod"))
                {
                    prereleaseText = "Prerelease";
                }
            }
            #endregion
            //---------------------------------------------------------------------------------------------
            logoIcon = new Icon(Ralvidor.EEG9.Properties.Resources.EEGStudioInput, LogoSize, LogoSize);
            // Drawn upper-cased under the caption, but only when the mapping flag is off.
            moduleText = Strings.AboutProgramPage_Module_Input;
            // Fill colour of the painted progress bar.
            customColor = Color.DodgerBlue;

            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // AppendLine adds a line break, so warnText is whitespace-free only in test mode.
                if (Program.TestModeEnabled)
                    sb.AppendLine("TEST MODE");

                warnText = sb.ToString();
                //---------------------------------------------------------------------------------------------
                System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
                sb2.AppendLine(ComputerInfo.GetCopyrightStringFull());
                sb2.AppendLine(ComputerInfo.GetCopyrightLight(true));
                labelInfo.Text = sb2.ToString();
                //---
                ShowTimer = new Timer();
                // The timer is not started here. It starts only when UpdateMessage runs while the
                // form is visible, so without such a call the splash never hides or closes itself.
                ShowTimer.Enabled = false;
                // Quiet period before hiding; every UpdateMessage call restarts it.
                ShowTimer.Interval = AutoCloseInterval; ShowTimer.Tick += new EventHandler(OnShowTimerTick);
                // The progress-bar label is hidden by the designer settings; the bar is painted in
                // OnPaint instead.
                labelProgress.ForeColor = Color.WhiteSmoke;
                labelProgressBar.BackColor = Color.Transparent;
                //---
                mode = SplashMode.Showing; // mode changed ahead to prevent CmdLineHook chain creation.
            }
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Icon at (27,64); caption at x=81, 8 px lower, which leaves room for the 48 px icon.
            int LogoLeft = 27;
            int LogoTop = 64;

            // Icon first, then the caption to its right.
            g.DrawIcon(logoIcon, LogoLeft, LogoTop);

            // Caption at (81,72): 54 px right of the icon's left edge.
            LogoLeft = 81;
            LogoTop += 8;
            g.DrawImage(captionImage, LogoLeft, LogoTop);

            if (!eVoxMode)
            {
                using (Font f = new Font("Segoe UI", 12, GraphicsUnit.Pixel))
                using (Brush b = new SolidBrush(Color.WhiteSmoke))
                using (System.Drawing.StringFormat format = new System.Drawing.StringFormat())
                {
                    // With Far alignment the given x is the right edge, so the text ends flush
                    // with the caption.
                    format.Alignment = System.Drawing.StringAlignment.Far;
                    // Far alignment right-aligns the module name to the caption's right edge, just
                    // below it.
                    g.DrawString(moduleText.ToUpper(), f, b, LogoLeft + captionImage.Width, LogoTop + captionImage.Height, format);
                }
            }
            else
            {
                using (Font f = new Font("Arial", 12, GraphicsUnit.Pixel))
                {
                    // The subtitle is drawn in two colours, so it is measured in two parts.
                    string[] strArr = new string[] { "for the ", "eVox® System" };
                    SizeF sz = g.MeasureString(strArr[0], f);
                    using (Brush b = new SolidBrush(Color.WhiteSmoke))
                    {
                        g.DrawString(strArr[0], f, b, LogoLeft, LogoTop + captionImage.Height);
                    }
                    using (Brush b = new SolidBrush(Color.FromArgb(254, 122, 22)))
                    {
                        // The second part starts where the measured first part ends, so both parts
                        // read as one line.
                        g.DrawString(strArr[1], f, b, LogoLeft + sz.Width, LogoTop + captionImage.Height);
                    }
                }
            }

            // The bar is anchored at (12,324), at the same spot as the hidden progress-bar label.
            int ProgressBarWidth = 310;
            var ProgressBarRect = new Rectangle(12, 324, ProgressBarWidth, 3);
            // Track colour, a dark gray.
            using(Brush b = new SolidBrush(Color.FromArgb(90, 91, 93)))
            {
                // Track is a 1 px line in the middle of the 3 px bar area.
                g.FillRectangle(b, ProgressBarRect.X, ProgressBarRect.Y + 1, ProgressBarRect.Width, 1);

                if (progressValue >= 0 && progressValue <= 100)
                {
                    // Fill is proportional, e.g. 310 * 40 / 100 = 124 px at 40%; values outside
                    // 0..100 draw the track only.
                    ProgressBarRect.Width = (int)(ProgressBarRect.Width * progressValue / 100.0);
                    using (Brush b1 = new SolidBrush(customColor))
                    {
                        g.FillRectangle(b1, ProgressBarRect);
                    }
                }
            }
            //---------------------------------------------
            int StrSizeBottom = 130;
            // StrSizeBottom starts at 130. With the prerelease line shown, the warning moves to
            // 158.
            if (!string.IsNullOrEmpty(prereleaseText))
            {
                using (Font f = new Font("Segoe UI", 16, GraphicsUnit.Pixel))
                using (Brush b = new SolidBrush(Color.FromArgb(117, 117, 117)))
                {
                    g.DrawString("Prerelease", f, b, 27, StrSizeBottom);
                }
                // The warning moves down 28 px when the prerelease line is shown.
                StrSizeBottom += 28;
            }
            // Whitespace-only text is skipped, so an empty builder result draws nothing.
            if (!string.IsNullOrWhiteSpace(warnText))
            {
                using (Font f = new Font("Segoe UI", 16, GraphicsUnit.Pixel))
                using (Brush b = new SolidBrush(Color.Red))
                {
                    g.DrawString(warnText, f, b, 27, StrSizeBottom);
                }
            }
        }

        /// <summary>
        /// The message itself is dropped while hidden. Passing no progress resets the bar to track
        /// only.
        /// </summary>
        public void UpdateMessage(string message, int progress = -1)
        {
            // The value is stored even while hidden, so the next paint shows it.
            progressValue = progress;           

            // Refresh paints at once, so progress shows even if the caller keeps the UI thread
            // busy.
            if (Visible)
            {
                labelProgress.Text = message;
                Refresh();

                // Each visible update postpones hiding by a full quiet period.
                RestartTimer();
            }
             
        }

        /// <summary>
        /// A WinForms timer that is already running keeps its old countdown when started again.
        /// Stopping first makes the full interval count from now.
        /// </summary>
        private void RestartTimer()
        {
            ShowTimer.Stop();
            ShowTimer.Start();
        }

        /// <summary>
        /// Hiding lasts the 500 ms quiet period; closing comes 5 s after hiding. Once hidden,
        /// UpdateMessage no longer restarts the timer.
        /// </summary>
        protected void OnShowTimerTick(object sender, EventArgs e)
        {
            switch (mode)
            {
                case SplashMode.Showing:
                    {
                        // First quiet period: hide the splash, then close it after 5 s more unless
                        // it is updated again.
                        mode = SplashMode.Hiding;                        

                        this.Hide();

                        // The interval stays 5000 from here on, so a cancelled close is retried
                        // every 5 s.
                        ShowTimer.Interval = 5000; RestartTimer();
                    }
                    break;

                case SplashMode.Hiding:
                    {
                        // Close runs OnClosing, which may cancel. In that case mode stays Hiding
                        // and the next tick tries again.
                        Close();
                    }
                    break;
            }
        }

        /// <summary>
        /// Set from outside. While true, closing is refused.
        /// </summary>
        public bool BrowseDialogShowed { get; set; }

        protected override void OnClosing(CancelEventArgs e)
        {
            bool BrowseDetected = false;
            // The loop checks every open form and stops at the first one that blocks closing.
            if (Application.OpenForms != null)
            {
                foreach (object O in Application.OpenForms)
                {
                    // Closing is refused while a browse dialog, a progress-capable form or a
                    // message box is open; the timer keeps ticking, so closing is retried.
                    if (BrowseDialogShowed || O is IProgressAffordable || O is Ralvidor.MBox)
                    {
                        BrowseDetected = true;
                        break;                        
                    }
                }
            }

            // Cancelling skips Complete, so the timer keeps running and the mode stays Hiding.
            if (BrowseDetected)
            {
                // close only after dialog closing
                e.Cancel = true;
                return;
            }

            // Reached only when nothing blocks, so the close goes ahead and the mode becomes
            // Closed.
            Complete(); 
        }

        /// <summary>
        /// Public, so callers can stop the timer and mark the splash finished without closing it.
        /// </summary>
        public void Complete()
        {
            ShowTimer.Stop();
            // Unhooking the tick stops further hide or close attempts after completion.
            ShowTimer.Tick -= new EventHandler(OnShowTimerTick);
            
            // From here InProgress reports false, and the tick handler no longer matches any case.
            mode = SplashMode.Closed;
        }
        /// <summary>
        /// The background is taken before base.Dispose and released afterwards, together with the
        /// caption image and icon.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Read only when disposing, so finalizer-path disposal touches no managed images.
            Image bk = disposing ? BackgroundImage : null;
            base.Dispose(disposing);
            if (disposing)
            {
                if (bk != null) bk.Dispose();
                if (captionImage != null) captionImage.Dispose();
                if (logoIcon != null) logoIcon.Dispose();
            }
        }
        /// <summary>
        /// Designer layout: no auto scaling, no border, centred on screen and topmost. The labels
        /// hold text at fixed pixel positions over the painted background.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelProgress = new Elegant.Ui.Label();
            this.labelInfo = new Elegant.Ui.Label();
            this.labelProgressBar = new Elegant.Ui.Label();
            this.SuspendLayout();
            // 
            // labelProgress
            // 
            this.labelProgress.BackColor = System.Drawing.Color.Transparent;
            this.labelProgress.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelProgress.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.labelProgress.Location = new System.Drawing.Point(27, 300);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(219, 15);
            this.labelProgress.TabIndex = 3;
            this.labelProgress.Text = "labelProgress";
            this.labelProgress.UseVisualThemeForBackground = false;
            this.labelProgress.UseVisualThemeForForeground = false;
            // 
            // labelInfo
            // 
            this.labelInfo.BackColor = System.Drawing.Color.Transparent;
            this.labelInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.labelInfo.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.labelInfo.Location = new System.Drawing.Point(27, 337);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(219, 54);
            this.labelInfo.TabIndex = 4;
            this.labelInfo.Text = "labelInfo";
            this.labelInfo.UseVisualThemeForBackground = false;
            this.labelInfo.UseVisualThemeForForeground = false;
            // 
            // labelProgressBar
            // 
            this.labelProgressBar.AutoSize = false;
            this.labelProgressBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labelProgressBar.ForeColor = System.Drawing.Color.Red;
            this.labelProgressBar.Location = new System.Drawing.Point(12, 324);
            this.labelProgressBar.Name = "labelProgressBar";
            this.labelProgressBar.Size = new System.Drawing.Size(300, 3);
            this.labelProgressBar.TabIndex = 6;
            this.labelProgressBar.Text = "...";
            this.labelProgressBar.UseVisualThemeForBackground = false;
            this.labelProgressBar.UseVisualThemeForForeground = false;
            this.labelProgressBar.Visible = false;
            // 
            // SplashFormEx
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.DimGray;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(780, 400);
            this.ControlBox = false;
            this.Controls.Add(this.labelProgressBar);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.labelProgress);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashFormEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Shows the current step message set by UpdateMessage, above the bar.
        /// </summary>
        private Elegant.Ui.Label labelProgress;
        private Elegant.Ui.Label labelInfo;
        /// <summary>
        /// Kept hidden; the visible bar is painted in OnPaint.
        /// </summary>
        private Elegant.Ui.Label labelProgressBar;
    }
}
