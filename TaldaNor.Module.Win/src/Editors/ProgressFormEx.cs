/*
 * Lays out the batch window once in its constructor, then offers plain setters that write straight
 * to the controls without marshalling, so they must be called on the form's thread. The caller
 * attaches its own Click handlers to the public skipButton and actionButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TaldaNor.Module.Win.Editors
{
    /// <summary>
    /// A progress window for a batch of files: a title line, info lines and progress bars by
    /// index (0 the current file; 1 the whole batch, shown only for more than one file), a details
    /// log, and the Skip, action and Cancel buttons that the caller wires up.
    /// </summary>
    public class ProgressFormEx : Form
    {
        public readonly Button skipButton = new Button { Text = "Skip", Dock = DockStyle.Right };
        public readonly Button actionButton = new Button { Text = "Cancel", Dock = DockStyle.Right };
        private readonly Label titleLabel = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly Label[] infoLabels = { new Label { Dock = DockStyle.Top, Height = 20 }, new Label { Dock = DockStyle.Top, Height = 20 }, new Label { Dock = DockStyle.Top, Height = 20 } };
        private readonly ProgressBar[] progressBars = { new ProgressBar { Dock = DockStyle.Top }, new ProgressBar { Dock = DockStyle.Top } };
        private readonly Label[] progressLabels = { new Label { Dock = DockStyle.Top, Height = 18 }, new Label { Dock = DockStyle.Top, Height = 18 } };
        private readonly TextBox details = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public ProgressFormEx(bool singleFile)
        {
            Size = new Size(520, 360);
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(skipButton);
            // Both buttons dock right, starting from the last added, so the action button sits
            // rightmost with Skip to its left.
            buttons.Controls.Add(actionButton);
            Controls.Add(details);
            Controls.Add(buttons);
            // For a single file the loop starts at 0, so only the current-file bar and label are
            // added. Index 1 still exists and can be set, but it stays hidden.
            for (int i = singleFile ? 0 : 1; i >= 0; i--)
            {
                Controls.Add(progressLabels[i]);
                Controls.Add(progressBars[i]);
            }
            for (int i = infoLabels.Length - 1; i >= 0; i--)
                Controls.Add(infoLabels[i]);
            Controls.Add(titleLabel);
        }

        public void SetTitle(string text) { titleLabel.Text = text; }

        public void SetInfo(int index, string text) { infoLabels[index].Text = text; }

        /// <summary>
        /// Clamped because ProgressBar.Value throws outside its 0 to 100 range: -5 shows 0 and 130
        /// shows 100.
        /// </summary>
        public void SetProgress(int index, int value) { progressBars[index].Value = Math.Max(0, Math.Min(value, 100)); }

        public void SetProgressLabel(int index, string text) { progressLabels[index].Text = text; }

        public void AppendDetails(string text) { details.AppendText(text); }

        public void AppendLineDetails(string text) { details.AppendText(text + Environment.NewLine); }

        /// <summary>
        /// Only the text changes, and the caller's Click handler stays the same.
        /// </summary>
        public void SetActionlButtonText(string text) { actionButton.Text = text; }
    }
}
