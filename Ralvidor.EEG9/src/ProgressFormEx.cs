using System;
using System.Windows.Forms;
using Ralvidor.Win32API;
using Ralvidor.CommonData;


namespace Ralvidor.EEG9
{
    /// <summary>
    /// extended progress form with built-in controls
    /// </summary>
    public partial class ProgressFormEx : Form, IProgressAffordable
    {
        /// <summary>
        /// Keeps DPI scaling to a single pass even if Load fires again.
        /// </summary>
        bool isScaled = false;
        /// <summary>
        /// switches closing possibility
        /// </summary>
        public volatile bool CloseEnabled;

        // switches
        bool CancelEnabled;

        ProgressReportCallBack ReportCallBackFunc;
        ProgressOptions options;
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressFormEx"/> class.
        /// </summary>
        public ProgressFormEx()
        {
            InitializeComponent();

            labelInfo.Text = "";
            labelTime.Text = "";
            buttonCancel.Text = CommonStrings.Common_Cancel;
        }

        private void ProgressFormEx_Load(object sender, EventArgs e)
        {
            if( !isScaled )
            {
                SizingAndSpacing.ScaleFormDpi( this );
                isScaled = true;
            }
        }

        private void ProgressForm_Shown(object sender, EventArgs e)
        {
            // Tells the launcher that the form is on screen, which starts command delivery to the
            // UI.
            if (ReportCallBackFunc != null)
                ReportCallBackFunc(ProgressReport.Opened);
        }

        void UpdateButtons()
        {
            buttonCancel.Visible = CancelEnabled;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DoCancel();
        }

        private void ProgressForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                DoCancel();
        }

        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The user can close the form only when cancel is enabled; HideProgress sets
            // CloseEnabled before closing so that a programmatic close always succeeds.
            if (!CloseEnabled)
                e.Cancel = true;
            else
                e.Cancel = false;

            // Closed is reported only when the close goes ahead, so ProgressActive stays true
            // after a refused attempt.
            if (ReportCallBackFunc != null && !e.Cancel)
                ReportCallBackFunc(ProgressReport.Closed);
        }

        void DoCancel()
        {
            // Escape and the button do nothing unless cancel is enabled, which matches the hidden
            // button.
            if (CancelEnabled)
            {
                if( ReportCallBackFunc != null )
                    ReportCallBackFunc(ProgressReport.Cancelled);
            }
        }
        /// <summary>
        /// Initializes the UI.
        /// </summary>
        /// <param name="Title">The title.</param>
        /// <param name="options">The options.</param>
        /// <param name="ReportCallBackFunc">The report call back function.</param>
        void IProgressAffordable.InitializeEx(String Title, ProgressOptions options, ProgressReportCallBack ReportCallBackFunc)
        {
            this.Text = Title;
            this.options = options;
            this.ReportCallBackFunc = ReportCallBackFunc;

            CancelEnabled = (options & ProgressOptions.CancelEnabled) > 0;

            if ((options & ProgressOptions.VisualProgressUndetermined) > 0)
                progressBar.Style = ProgressBarStyle.Marquee;
            else
                progressBar.Style = ProgressBarStyle.Continuous;

            labelPercent.Text = "";
            UpdateButtons();

            // Внимание: если CancelEnabled, то форму можно закрыть пользователем, когда этот флажок ставится.
            CloseEnabled = CancelEnabled;
        }
        /// <summary>
        /// Updates the progress values.
        /// </summary>
        /// <param name="Value">The value.</param>
        /// <param name="ValueMin">The value minimum.</param>
        /// <param name="ValueMax">The value maximum.</param>
        /// <param name="TimeStr">The time string.</param>
        void IProgressAffordable.UpdateProgressValues(long Value, long ValueMin, long ValueMax, String TimeStr)
        {
            try
            {
                // begin change
                SuspendLayout();

                // calculate real progress
                long diff = ValueMax - ValueMin;
                int ProgressPosition = 0;
                if (diff > 0)
                    if (diff != 0)
                        ProgressPosition = (int)(progressBar.Maximum * (Value - ValueMin) / diff);
                    else
                        ProgressPosition = 0;
                // ensure progress percent is correct
                CommonProc.Ensure(ref ProgressPosition, 0, progressBar.Maximum);
                // set button at relative position
                if (progressBar.Value != ProgressPosition)            
                    progressBar.Value = ProgressPosition;


                String NewText = null;

                // set text
                if ((options & ProgressOptions.PercentsEnabled) == ProgressOptions.PercentsEnabled)
                {
                    // 5000 / 100 shows "50%"; integer division truncates, so 99.99% shows as 99%.
                    NewText = (ProgressPosition / 100) + "%";
                }
                else
                    if ((options & ProgressOptions.StagesEnabled) == ProgressOptions.StagesEnabled)
                    {
                        // Stages show the raw value against the maximum, for example "3/10",
                        // without subtracting the minimum.
                        NewText = Value + "/" + ValueMax;
                    }
                    else
                    {
                        NewText = "";
                    }

                // set text into progress label display
                if (labelPercent.Text != NewText)
                {
                    labelPercent.Text = NewText;
                    labelPercent.Invalidate();
                }

                // show progress time in the line below, if enabled
                String NewTimeStr = TimeStr;
                if (labelTime.Text != NewTimeStr)
                {
                    if (!String.IsNullOrEmpty(NewTimeStr))
                        labelTime.Text = NewTimeStr;
                    else
                        labelTime.Text = "";
                    labelTime.Invalidate();
                }
            }
            finally
            {
                // no more changes
                ResumeLayout(false);
            }
        }
        /// <summary>
        /// Updates the progress text.
        /// </summary>
        /// <param name="Text">The text.</param>
        /// <param name="IsFileName">if set to <c>true</c> [is file name].</param>
        void IProgressAffordable.UpdateProgressText(String Text, Boolean IsFileName)
        {
            String TextOut = Text;

            // show information out: text or path to file
            if (IsFileName)
                TextOut = Win32.CompactPath(Text, 96); // 96 symbols is good for panel 500 px width

            labelInfo.Text = TextOut;
            this.Invalidate();
        }
        /// <summary>
        /// Shows the progress.
        /// </summary>
        void IProgressAffordable.ShowProgress()
        {
            // ShowDialog blocks the caller until Close, which is what keeps BeginTask waiting.
            ShowDialog();
        }
        /// <summary>
        /// Hides the progress.
        /// </summary>
        void IProgressAffordable.HideProgress()
        {
            CloseEnabled = true;
            Close();
        }
        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        void IProgressAffordable.Refresh()
        {
            this.Refresh();
        }
    }
}
