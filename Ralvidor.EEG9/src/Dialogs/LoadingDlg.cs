/*
 * Shows a small topmost dialog with a single progress bar for long operations. Each time the
 * dialog is shown or hidden, the bar resets to an indeterminate marquee. Setting Maximum,
 * Percentage or ProgressBarValue switches it to continuous mode. DPI scaling is applied once, on
 * the first Load.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Dialogs
{
    /// <summary>
    /// Loading animation dialog
    /// </summary>
    public class LoadingDlg : Form
    {
        /// <summary>
        /// Set after the first DPI scaling so that a later Load event does not scale the form a
        /// second time.
        /// </summary>
        private bool isScaled;
        private System.ComponentModel.IContainer components;
        private Elegant.Ui.Panel panel;
        private Elegant.Ui.ProgressBar progressBar;

        public LoadingDlg()
            : this(Strings.ERPOptionsPage_LoadingDlg_Caption)
        {
        }

        public LoadingDlg(string Caption)
        {
            InitializeComponent();
            Text = Caption;
            TopMost = true;
        }

        private void Loading_VisibleChanged(object sender, EventArgs e)
        {
            // A dialog that is reused starts each showing at zero in marquee mode, until one of
            // the setters switches it back.
            progressBar.Value = 0;
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.Refresh();
        }

        public int Maximum
        {
            set
            {
                if (progressBar.Style != ProgressBarStyle.Continuous)
                {
                    progressBar.Style = ProgressBarStyle.Continuous;
                }
                progressBar.Maximum = value;
            }
        }

        public float Percentage
        {
            set
            {
                try
                {
                    if (progressBar.Style != ProgressBarStyle.Continuous)
                    {
                        progressBar.Style = ProgressBarStyle.Continuous;
                    }
                    // The fraction is scaled by 100, so 0.42 becomes 42; any exception from this
                    // assignment is swallowed.
                    progressBar.Value = (int)(value * 100);
                }
                catch (Exception)
                {
                }
            }
        }

        public int ProgressBarValue
        {
            set
            {
                if (progressBar.Style != ProgressBarStyle.Continuous)
                {
                    progressBar.Style = ProgressBarStyle.Continuous;
                }
                // Values not below Maximum are ignored, so with Maximum 10 a value of 10 leaves
                // the bar unchanged.
                if (progressBar.Maximum > value)
                {
                    progressBar.Value = value;
                }
            }
        }

        private void LoadingDlg_Load(object sender, EventArgs e)
        {
            if (!isScaled)
            {
                SizingAndSpacing.ScaleFormDpi(this);
                isScaled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoScaleMode is None, so DPI sizing comes only from the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            panel = new Elegant.Ui.Panel();
            progressBar = new Elegant.Ui.ProgressBar();
            panel.SuspendLayout();
            SuspendLayout();
            // 
            // panel
            // 
            panel.Controls.Add(progressBar);
            panel.Dock = DockStyle.Fill;
            panel.Location = new Point(0, 0);
            panel.Name = "panel";
            panel.Size = new Size(461, 42);
            panel.TabIndex = 1;
            panel.Text = "panel1";
            // 
            // progressBar
            // 
            progressBar.DesiredWidth = 441;
            progressBar.Id = "8b52e94f-8018-411a-908c-c3f4e2cda485";
            progressBar.Location = new Point(10, 9);
            progressBar.Margin = new Padding(14, 28, 14, 28);
            progressBar.MarqueeAnimationSpeed = 1;
            progressBar.Name = "progressBar";
            progressBar.Padding = new Padding(1, 1, 1, 1);
            progressBar.Size = new Size(441, 24);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.TabIndex = 1;
            // 
            // LoadingDlg
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(461, 42);
            ControlBox = false;
            Controls.Add(panel);
            Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ERPLoadingDlg";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Loading ERP test";
            Load += new EventHandler(LoadingDlg_Load);
            VisibleChanged += new EventHandler(Loading_VisibleChanged);
            panel.ResumeLayout(false);
            panel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
