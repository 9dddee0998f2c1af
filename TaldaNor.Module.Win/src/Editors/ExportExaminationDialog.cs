using System;
using System.Drawing;
using System.Windows.Forms;

namespace TaldaNor.Module.Win.Editors
{
    /// <summary>
    /// Asks where to export an examination, whether to leave its video files out and whether to
    /// bundle the EEG viewer (offered only when it can be), showing the size of what will be
    /// written.
    /// </summary>
    public class ExportExaminationDialog : Form
    {
        private readonly long viewProgramsSize;
        private readonly long totalSize;
        private readonly long mediaFilesSize;
        private readonly TextBox pathBox = new TextBox { Dock = DockStyle.Top };
        private readonly CheckBox viewerBox = new CheckBox { Dock = DockStyle.Top, Text = "Include the EEG viewer" };
        private readonly CheckBox videoBox = new CheckBox { Dock = DockStyle.Top, Text = "Exclude video files" };
        private readonly Label sizeLabel = new Label { Dock = DockStyle.Top, Height = 20 };

        public ExportExaminationDialog(long viewProgramsSize, long totalSize, long mediaFilesSize, bool allowUseViewer)
        {
            this.viewProgramsSize = viewProgramsSize;
            this.totalSize = totalSize;
            this.mediaFilesSize = mediaFilesSize;
            Size = new Size(420, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            viewerBox.Enabled = allowUseViewer;
            Button browse = new Button { Text = "...", Dock = DockStyle.Top };
            browse.Click += (s, e) =>
            {
                using (FolderBrowserDialog folder = new FolderBrowserDialog { SelectedPath = pathBox.Text })
                    if (folder.ShowDialog(this) == DialogResult.OK) pathBox.Text = folder.SelectedPath;
            };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            AcceptButton = ok;
            CancelButton = cancel;
            viewerBox.CheckedChanged += (s, e) => UpdateSize();
            videoBox.CheckedChanged += (s, e) => UpdateSize();
            Controls.AddRange(new Control[] { sizeLabel, videoBox, viewerBox, browse, pathBox, cancel, ok });
            UpdateSize();
        }

        public string SelectedPath { get { return pathBox.Text; } set { pathBox.Text = value; } }

        public bool UseEEGViewer { get { return viewerBox.Enabled && viewerBox.Checked; } }

        public bool ExcludeVideoFiles { get { return videoBox.Checked; } }

        /// <summary>The bytes to be written: the examination, less its videos if left out, plus the viewer if bundled.</summary>
        public long ExportSize
        {
            get { return totalSize - (ExcludeVideoFiles ? mediaFilesSize : 0) + (UseEEGViewer ? viewProgramsSize : 0); }
        }

        private void UpdateSize() { sizeLabel.Text = string.Format("{0:N1} MB", ExportSize / 1048576.0); }
    }
}
