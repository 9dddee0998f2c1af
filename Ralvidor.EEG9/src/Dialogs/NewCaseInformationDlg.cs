using System;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9.Dialogs
{
	/// <summary>
	/// Asks for the patient of a new examination: name, date of birth, gender, a comment and
	/// whether video is recorded. OK writes them into the patient information it was given.
	/// </summary>
	internal class NewCaseInformationDlg : Form
	{
		private readonly PatientInformation PatInfo;
		private readonly TextBox textBoxName = new TextBox();
		private readonly DateTimePicker pickerBirthDate = new DateTimePicker();
		private readonly TextBox textBoxGender = new TextBox();
		private readonly TextBox textBoxComment = new TextBox();
		private readonly CheckBox checkBoxVideo = new CheckBox();
		private readonly Label labelWarning = new Label();
		private readonly ToolTip toolTip = new ToolTip();

		/// <summary>The examination the user asked for: a video EEG when video is ticked, else an EEG.</summary>
		public ExaminationMethodId ResultMethodID { get; private set; }

		public NewCaseInformationDlg(ref PatientInformation PatInfo)
		{
			if (PatInfo == null)
				PatInfo = new PatientInformation();
			this.PatInfo = PatInfo;
			ResultMethodID = ExaminationMethodId.EEG;

			Text = Strings.NewCaseInformationDlg_Caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			// Under -newe its owner is the document form not shown yet (no place of its own on the screen).
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8), AutoSize = true };
			AddRow(table, Strings.NewCaseInformationDlg_Name, textBoxName, Strings.NewCaseInformationDlg_Name_Tip);
			// The date of birth and the gender have no caption of their own among the dialog's texts: their tips name them.
			AddRow(table, Strings.NewCaseInformationDlg_DOB_Tip, pickerBirthDate, Strings.NewCaseInformationDlg_DOB_Tip);
			AddRow(table, Strings.NewCaseInformationDlg_Gender_Tip, textBoxGender, Strings.NewCaseInformationDlg_Gender_Tip);
			AddRow(table, Strings.NewCaseInformationDlg_CommentBanner, textBoxComment, Strings.NewCaseInformationDlg_Comment_Tip);
			checkBoxVideo.Text = Strings.NewCaseInformationDlg_CheckBoxVideo_Text;
			AddRow(table, Strings.NewCaseInformationDlg_separatorParameters, checkBoxVideo, Strings.NewCaseInformationDlg_CheckBoxVideo_Tip);
			labelWarning.Text = Strings.NewCaseInformationDlg_LabelWarning_Text;
			labelWarning.AutoSize = true;
			table.Controls.Add(labelWarning);
			table.SetColumnSpan(labelWarning, 2);

			Button buttonOK = new Button { Text = CommonStrings.Common_OK, DialogResult = DialogResult.OK };
			Button buttonCancel = new Button { Text = CommonStrings.Common_Cancel, DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
			buttons.Controls.Add(buttonCancel);
			buttons.Controls.Add(buttonOK);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;

			Controls.Add(table);
			Controls.Add(buttons);
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			FormClosing += OnFormClosing;
		}

		private void AddRow(TableLayoutPanel table, string caption, Control control, string tip)
		{
			table.Controls.Add(new Label { Text = caption ?? "", AutoSize = true, Anchor = AnchorStyles.Left });
			control.Width = 250;
			table.Controls.Add(control);
			toolTip.SetToolTip(control, tip);
		}

		/// <summary>
		/// Fills the fields from the patient information; the warning shows when an examination is
		/// open already. True when the dialog can be shown.
		/// </summary>
		public bool SetUp(bool ExaminationActive)
		{
			textBoxName.Text = PatInfo.GetValue(PatInfoID.Name) ?? "";
			DateTime birth = PatInfo.GetBirthDate_DateTime();
			if (birth >= pickerBirthDate.MinDate && birth <= pickerBirthDate.MaxDate)
				pickerBirthDate.Value = birth;
			textBoxGender.Text = PatInfo.GetValue(PatInfoID.Sex) ?? "";
			textBoxComment.Text = PatInfo.GetValue(PatInfoID.Comment) ?? "";
			labelWarning.Visible = ExaminationActive;
			return true;
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK)
				return;
			PatInfo.SetValue(PatInfoID.Name, textBoxName.Text.Trim());
			PatInfo.SetValue(PatInfoID.BirthDate, pickerBirthDate.Value.ToShortDateString());
			PatInfo.SetValue(PatInfoID.Sex, textBoxGender.Text.Trim());
			PatInfo.SetValue(PatInfoID.Comment, textBoxComment.Text);
			ResultMethodID = checkBoxVideo.Checked ? ExaminationMethodId.VideoEEGRecord : ExaminationMethodId.EEG;
		}
	}
}
