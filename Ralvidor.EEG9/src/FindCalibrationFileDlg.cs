/*
 * Shows the device controller's calibration errors and lets the user choose a replacement
 * calibration file. Load fills the captions and the error list, and picks the header and notes
 * from Mode. The path box is filled by typing or by the file picker, and every change re-checks
 * whether Continue may be enabled. Continue closes the form with DialogResult.OK and Close with
 * Cancel.
 */
namespace Ralvidor.EEG9
{
    using Ralvidor.CommonData;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class FindCalibrationFileDlg : Form
    {
        private System.ComponentModel.IContainer components;
        private Elegant.Ui.Button buttonOK;
        private Elegant.Ui.Button buttonClose;
        private Elegant.Ui.Panel panel1;
        private Elegant.Ui.Button buttonPath;
        private Elegant.Ui.Label labelPath;
        private Elegant.Ui.TextBox textBoxErrors;
        private Elegant.Ui.Label labelError;
        private Elegant.Ui.Label labelNotes;
        private Elegant.Ui.PictureBox pictureBox1;
        private Elegant.Ui.Label labelHeader;
        private Elegant.Ui.PictureBox pictureBox2;
        private Elegant.Ui.Button buttonCopy;
        private Elegant.Ui.Separator separatorPath;
        /// <summary>
        /// Internal rather than private, so code in the same assembly can read the chosen path
        /// after ShowDialog returns.
        /// </summary>
        internal Elegant.Ui.TextBox textBoxPath;
        /// <summary>
        /// Read only in Load. 0 selects the input-impossible header plus the extra adding note;
        /// every other value, including the default 1, selects the missing-calibration header.
        /// </summary>
        private int Mode = 1;

        public FindCalibrationFileDlg(int Mode = 1)
        {
            this.InitializeComponent();
            // Stored after InitializeComponent; it is only read in Load, so assigning it here is
            // early enough.
            this.Mode = Mode;
        }

        /// <summary>
        /// Copies the whole error list, not just whatever the user had selected.
        /// </summary>
        private void buttonCopy_Click(object sender, EventArgs e)
        {
            // The selection is cleared again so the read-only box does not stay highlighted after
            // copying.
            this.textBoxErrors.SelectAll();
            this.textBoxErrors.Copy();
            this.textBoxErrors.DeselectAll();
        }

        private void buttonPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog1 = new OpenFileDialog();
            dialog1.AddExtension = false;
            // With CheckFileExists set, the picker itself refuses a name that does not exist, so
            // an OK result always carries an existing path.
            dialog1.CheckFileExists = true;
            dialog1.Multiselect = false;
            dialog1.RestoreDirectory = true;
            // The part after the bar limits the picker to files named eeg.cal or eeg.calx. The
            // localized text before it is only the description shown in the type list.
            dialog1.Filter = string.Format("{0} (eeg.cal, eeg.calx) | eeg.cal; eeg.calx", (object)Strings.FindCalibrationFileDlg_OpenFileDialog_Filter_Cal);
            if (dialog1.ShowDialog() == DialogResult.OK)
            {
                // Assigning Text raises textBoxPath_TextChanged, which validates the name and
                // enables Continue. A cancelled picker leaves the previous path and button state
                // untouched.
                this.textBoxPath.Text = dialog1.FileName;
            }
            dialog1.Dispose();
        }

        private void FindCalibrationFileDlg_Load(object sender, EventArgs e)
        {
            this.Text = Strings.FindCalibrationFileDlg_Caption;
            this.buttonOK.Text = CommonStrings.Common_Continue;
            this.buttonClose.Text = CommonStrings.Common_Close;
            this.buttonCopy.Text = CommonStrings.Common_CopyToClipboard;
            this.labelError.Text = Strings.FindCalibrationFileDlg_LabelError_Text;
            this.separatorPath.Text = Strings.FindCalibrationFileDlg_SeparatorPath_Text;
            this.labelPath.Text = Strings.FindCalibrationFileDlg_LabelPath_Text;
            // Notes are cleared here because later steps append with +=, and the designer text
            // would otherwise remain in front.
            this.labelNotes.Text = "";
            string text1 = "";
            // Each error text is followed by a newline, so the box ends with a trailing line
            // break; an empty stack leaves the box empty.
            if (Program.DeviceController.ErrorStack.Count > 0)
            {
                foreach (var error1 in Program.DeviceController.ErrorStack)
                {
                    text1 = text1 + ErrorManager.GetErrorText(error1);
                    text1 = text1 + Environment.NewLine;
                }
            }
            this.textBoxErrors.Text = text1;
            // Mode 0 puts the extra adding note before the common note, with a line break between
            // them; any other value shows only the missing-calibration header and the common note.
            if (Mode == 0)
            {
                this.labelHeader.Text = Strings.FindCalibrationFileDlg_LabelHeader_Text_InputImpossible;
                this.labelNotes.Text = Strings.FindCalibrationFileDlg_LabelNotes_Text_Adding;
                this.labelNotes.Text += Environment.NewLine;
            }
            else
            {
                this.labelHeader.Text = Strings.FindCalibrationFileDlg_LabelHeader_Text_CalibrationMissing;
            }
            this.labelNotes.Text += Strings.FindCalibrationFileDlg_LabelNotes_Text;
            // Runs after the captions are set, so the copy button is sized for the translated text
            // rather than the designer text.
            this.ResizeControls();
        }

        private void ResizeControls()
        {
            // Graphics from the form are used so the text is measured with the form's own font and
            // DPI, then released immediately.
            Graphics graphics1 = this.CreateGraphics();
            SizingAndSpacing.SetButtonWidth(this.buttonCopy, graphics1);
            graphics1.Dispose();
        }

        private void textBoxPath_TextChanged(object sender, EventArgs e)
        {
            string text1 = this.textBoxPath.Text;
            bool flag1 = false;
            // The empty check comes first so File.Exists is never asked about an empty path; a
            // path that is not yet written to disk keeps Continue disabled.
            if (!string.IsNullOrEmpty(text1) && System.IO.File.Exists(text1))
            {
                // The file name is extracted from the box again rather than from text1; both hold
                // the same value here.
                string fileName1 = CommonProc.ExtractFileName(this.textBoxPath.Text, true);
                fileName1 = fileName1.ToLower();
                // Only the bare name is compared, lower-cased, so "EEG.CAL" in any folder passes;
                // the directory is not checked.
                if ((fileName1 == "eeg.cal") || (fileName1 == "eeg.calx"))
                {
                    flag1 = true;
                }
            }
            // Continue stays disabled until the path names an existing eeg.cal or eeg.calx, and is
            // re-evaluated on every edit, so clearing or mistyping the path disables it again.
            this.buttonOK.Enabled = flag1;
        }

        /// <summary>
        /// Releases the components container when disposing from code, then lets the base form
        /// dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control inside a panel docked to fill the form. Most captions here are
        /// placeholders that Load replaces with localized strings; only the "..." browse button
        /// keeps its text. Continue starts disabled and returns OK, Close returns Cancel, and
        /// CancelButton lets Escape close the form. The Load handler is wired at the end, so the
        /// runtime captions are applied before the form is first shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Elegant.Ui.Panel();
            this.separatorPath = new Elegant.Ui.Separator();
            this.buttonCopy = new Elegant.Ui.Button();
            this.pictureBox1 = new Elegant.Ui.PictureBox();
            this.labelHeader = new Elegant.Ui.Label();
            this.pictureBox2 = new Elegant.Ui.PictureBox();
            this.labelNotes = new Elegant.Ui.Label();
            this.buttonPath = new Elegant.Ui.Button();
            this.textBoxPath = new Elegant.Ui.TextBox();
            this.labelPath = new Elegant.Ui.Label();
            this.textBoxErrors = new Elegant.Ui.TextBox();
            this.labelError = new Elegant.Ui.Label();
            this.buttonClose = new Elegant.Ui.Button();
            this.buttonOK = new Elegant.Ui.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Controls.Add(this.separatorPath);
            this.panel1.Controls.Add(this.buttonCopy);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.labelHeader);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.labelNotes);
            this.panel1.Controls.Add(this.buttonPath);
            this.panel1.Controls.Add(this.textBoxPath);
            this.panel1.Controls.Add(this.labelPath);
            this.panel1.Controls.Add(this.textBoxErrors);
            this.panel1.Controls.Add(this.labelError);
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(422, 458);
            this.panel1.TabIndex = 6;
            this.panel1.Text = "panel1";
            this.separatorPath.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            this.separatorPath.Id = "a3e1ae1f-d9fe-42cf-a006-fca4d08968be";
            this.separatorPath.Location = new Point(11, 228);
            this.separatorPath.Name = "separatorPath";
            this.separatorPath.Padding = new Padding(5, 0, 0, 0);
            this.separatorPath.Size = new Size(400, 22);
            this.separatorPath.TabIndex = 61;
            this.separatorPath.Text = "Problem solving";
            this.buttonCopy.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.buttonCopy.Id = "c9150570-e11e-47ab-9159-64e26f9ebff3";
            this.buttonCopy.Location = new Point(11, 183);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new Size(109, 23);
            this.buttonCopy.TabIndex = 4;
            this.buttonCopy.Text = "Copy to clipboard";
            this.buttonCopy.Click += new EventHandler(this.buttonCopy_Click);
            this.pictureBox1.Image = Ralvidor.EEG9.Properties.Resources.UnhandledException_32;
            this.pictureBox1.Location = new Point(11, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.SizeMode = Elegant.Ui.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 57;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Text = "pictureBox1";
            this.labelHeader.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.labelHeader.ForeColor = Color.FromArgb(0, 0x33, 0x99);
            this.labelHeader.Location = new Point(50, 9);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new Size(360, 0x1f);
            this.labelHeader.TabIndex = 0x38;
            this.labelHeader.Text = "Calibration for the selected device is missing";
            this.labelHeader.TextAlignment = ContentAlignment.MiddleLeft;
            this.labelHeader.UseVisualThemeForForeground = false;
            this.pictureBox2.Image = Ralvidor.EEG9.Properties.Resources.HorSeparator;
            this.pictureBox2.Location = new Point(11, 0x34);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(400, 2);
            this.pictureBox2.SizeMode = Elegant.Ui.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 0x37;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Text = "pictureBox1";
            this.labelNotes.AutoSize = false;
            this.labelNotes.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.labelNotes.Location = new Point(0x17, 0x153);
            this.labelNotes.Name = "labelNotes";
            this.labelNotes.Size = new Size(0x183, 0x4b);
            this.labelNotes.TabIndex = 14;
            this.labelNotes.Text = "Data input will need to restart after selecting the calibration file.\r\nPlease contact to specialist Ralvidor Co., Ltd. if error persists or if you do not have the correct calibration file.";
            this.buttonPath.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.buttonPath.Id = "8943b6fe-c1a8-472c-8bdc-e838d7da47af";
            this.buttonPath.Location = new Point(0x178, 0x12f);
            this.buttonPath.Name = "buttonPath";
            this.buttonPath.Size = new Size(0x22, 0x17);
            this.buttonPath.TabIndex = 6;
            this.buttonPath.Text = "...";
            this.buttonPath.Click += new EventHandler(this.buttonPath_Click);
            this.textBoxPath.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.textBoxPath.Id = "1b4ad8ed-3781-47cd-817e-f405c6b49c7b";
            this.textBoxPath.Location = new Point(0x17, 0x12f);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new Size(0x15d, 0x17);
            this.textBoxPath.TabIndex = 5;
            this.textBoxPath.TextEditorWidth = 0x157;
            this.textBoxPath.TextChanged += new EventHandler(this.textBoxPath_TextChanged);
            this.labelPath.AutoSize = false;
            this.labelPath.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.labelPath.Location = new Point(0x17, 0x107);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new Size(0x183, 30);
            this.labelPath.TabIndex = 10;
            this.labelPath.Text = "Select calibration file (eeg.cal or eeg.calx) that corresponds to the current device and press Continue:";
            this.textBoxErrors.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.textBoxErrors.Id = "c96e0ad1-080c-4af4-96d4-6bd283a26f31";
            this.textBoxErrors.Location = new Point(11, 0x6a);
            this.textBoxErrors.Multiline = true;
            this.textBoxErrors.Name = "textBoxErrors";
            this.textBoxErrors.ReadOnly = true;
            this.textBoxErrors.ScrollBars = ScrollBars.Vertical;
            this.textBoxErrors.Size = new Size(400, 0x45);
            this.textBoxErrors.TabIndex = 3;
            this.textBoxErrors.TextEditorWidth = 0x18c;
            this.labelError.AutoSize = false;
            this.labelError.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.labelError.Location = new Point(11, 0x43);
            this.labelError.Name = "labelError";
            this.labelError.Size = new Size(0x18f, 30);
            this.labelError.TabIndex = 8;
            this.labelError.Text = "We have a few problems when trying to read the calibration for the current device:";
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.buttonClose.Id = "3e03b20e-6eaf-4bb1-afc6-7a6cbd11f5fc";
            this.buttonClose.Location = new Point(0x143, 0x1aa);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(0x57, 0x17);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "Close";
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Enabled = false;
            this.buttonOK.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.buttonOK.Id = "af50f922-e3ed-4099-9702-41ce62296d4d";
            this.buttonOK.Location = new Point(0xe1, 0x1aa);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(0x57, 0x17);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "Continue";
            base.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            base.CancelButton = this.buttonClose;
            base.ClientSize = new Size(0x1a6, 0x1ca);
            base.Controls.Add(this.panel1);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FindCalibrationFileDlg";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Device calibration error";
            base.Load += new EventHandler(this.FindCalibrationFileDlg_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
