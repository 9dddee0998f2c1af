/*
 * Shows a system information report in a dialog and gathers that report off the UI thread after
 * the dialog first appears. The Shown event calls StartInfoUpdate, which shows a waiting text,
 * runs ComputerInfo.GetSysInfo in a Task and hands the result back through the captured
 * SynchronizationContext. Together, InfoUpdated and InfoText decide what UpdateButtons displays
 * and whether copying is enabled.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Диалог информации о системе
    /// </summary>
    public class SysInfoDlg : InfoDlg
    {
        /// <summary>
        /// Признак того, что информация собрана
        /// </summary>
        private bool InfoUpdated;

        /// <summary>
        /// Собранный текст информации
        /// </summary>
        private string InfoText;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Конструктор
        /// </summary>
        internal SysInfoDlg()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the designer settings are already applied.
            TuneView();
        }

        private void SysInfoDlg_Shown(object sender, EventArgs e)
        {
            StartInfoUpdate();
        }

        protected override void Localize()
        {
            this.Text = Strings.InfoDialog_Caption;
            labelCaption.Text = Strings.InfoDialog_separator_System_Caption;
            buttonClose.Text = CommonStrings.Common_Close;
            buttonCopy.Text = CommonStrings.Common_CopyToClipboard;
            buttonCopy.ScreenTip.Text = Strings.InfoDialog_buttonCopy_Tip;
            buttonClose.ScreenTip.Text = Strings.InfoDialog_buttonClose_Tip;
        }

        private void UpdateButtons()
        {
            buttonCopy.Enabled = InfoUpdated;
            if (InfoUpdated)
            {
                textBox.Text = InfoText;
                return;
            }
            textBox.Text = Strings.InfoDialog_Updating;
        }

        /// <summary>
        /// Запустить сбор информации в фоне
        /// </summary>
        private void StartInfoUpdate()
        {
            // On the first call InfoUpdated is still false, so this shows the waiting text and
            // disables the copy button.
            UpdateButtons();
            InfoUpdated = false;
            // Captured on the UI thread so the worker can hand its result back to it; Send blocks
            // the worker until the UI delegate has finished.
            SynchronizationContext context = SynchronizationContext.Current;
            Cursor.Current = Cursors.WaitCursor;
            Task task = new Task(() =>
            {
                // Runs on a thread-pool thread, so the dialog stays responsive while the report is
                // collected.
                string text = ComputerInfo.GetSysInfo(true);
                // Set on the worker before the UI delegate runs; UpdateButtons reads it only
                // inside that delegate, after InfoText has been assigned.
                InfoUpdated = true;
                context.Send(x =>
                {
                    Cursor.Current = Cursors.Default;
                    InfoText = text;
                    UpdateButtons();
                }, null);
            });
            task.Start();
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
        /// Hooks Shown here, so collection starts only once the form is first displayed;
        /// AcceptButton makes Enter press the close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AcceptButton = buttonClose;
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(701, 377);
            this.ControlBox = false;
            this.Name = "SysInfoDlg";
            this.Shown += new EventHandler(SysInfoDlg_Shown);
            this.ResumeLayout(false);
        }
    }
}
