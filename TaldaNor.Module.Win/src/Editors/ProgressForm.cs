/*
 * Lets work on another thread drive a modal progress window. Each setter of Title, Message and
 * Description, and ProgressChanged, runs its change on the form's own thread through a blocking
 * Invoke, so the worker waits until the control is updated. A click on Cancel only raises
 * CancelButtonClick, and the window stays open until a handler closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TaldaNor.Module.Win.Editors
{
    /// <summary>
    /// A window with a title, a message, a description and a progress bar (running without end for
    /// -1), and a Cancel button. Its callers set them from their work's threads too: they are passed
    /// to the window's own thread.
    /// </summary>
    public class ProgressForm : Form, IProgressForm
    {
        private readonly Label messageLabel = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly Label descriptionLabel = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top, Minimum = 0, Maximum = 100 };

        public ProgressForm()
        {
            Size = new Size(420, 160);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Button cancelButton = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            // The form is the sender. With no handler attached the click does nothing, since the
            // button has no DialogResult.
            cancelButton.Click += (s, e) => { if (CancelButtonClick != null) CancelButtonClick(this, EventArgs.Empty); };
            Controls.Add(cancelButton);
            Controls.Add(descriptionLabel);
            Controls.Add(progressBar);
            // Docked controls are laid out from the last added, so from top to bottom the window
            // shows the message, the progress bar and the description, with Cancel along the
            // bottom edge.
            Controls.Add(messageLabel);
        }

        public event EventHandler<EventArgs> CancelButtonClick;

        public string Title
        {
            get { return Text; }
            set { OnOwnThread(() => Text = value); }
        }

        public string Message
        {
            get { return messageLabel.Text; }
            set { OnOwnThread(() => messageLabel.Text = value); }
        }

        public string Description
        {
            get { return descriptionLabel.Text; }
            set { OnOwnThread(() => descriptionLabel.Text = value); }
        }

        public void ProgressChanged(int value)
        {
            if (InvokeRequired)
            {
                // Calls itself again on the form's thread, where InvokeRequired is false and one
                // of the branches below applies.
                Invoke((Action<int>)ProgressChanged, value);
            }
            else if (value < 0)
            {
                progressBar.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                progressBar.Style = ProgressBarStyle.Blocks;
                // Values over the bar's maximum are capped, so 150 shows as 100.
                progressBar.Value = Math.Min(value, 100);
            }
        }

        private void OnOwnThread(Action set)
        {
            if (InvokeRequired)
            {
                Invoke(set);
            }
            else
            {
                set();
            }
        }

        /// <summary>
        /// Form.ShowDialog blocks until the window closes, and its result is dropped.
        /// </summary>
        void IProgressForm.ShowDialog()
        {
            ShowDialog();
        }
    }
}
