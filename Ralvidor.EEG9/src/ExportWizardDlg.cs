/*
 * Builds a modal dialog in which the user picks one enabled export format, one interval from the
 * session's tree, that format's options and a target file. Setup must run before the dialog is
 * shown: it stores the session and the shared parameters, fills the format list and selects an
 * entry, which runs SelectFormat and sets Params. While the dialog is open, the option controls
 * mirror Params. Closing with OK runs SaveParameters, which validates the choice and copies it
 * into Params and the shared ExportParameters, or else cancels the close. Window bounds are
 * restored on Load and stored whenever a close goes through.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The export wizard: the format (the enabled ones of the export parameters), the interval (the
	/// whole record or the markers' selection), the format's options and the file. OK checks the
	/// choice and writes it into the export parameters; Params and GetOccurrenceList then give
	/// ExportManager its export.
	/// </summary>
	internal class ExportWizardDlg : Form
	{
		private readonly ListBox listTypes = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
		private readonly IntervalTreeView Tree = new IntervalTreeView { Dock = DockStyle.Fill };
		private readonly CheckBox checkBoxRawData = new CheckBox { AutoSize = true };
		private readonly CheckBox checkBoxExcludeArtifacts = new CheckBox { AutoSize = true };
		private readonly CheckBox checkBoxHidePrivate = new CheckBox { AutoSize = true };
		private readonly CheckBox checkBoxAddHeader = new CheckBox { AutoSize = true };
		private readonly CheckBox checkBoxDCKiller = new CheckBox { AutoSize = true };
		private readonly Label labelChannel = new Label { AutoSize = true };
		private readonly ComboBox comboChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
		private readonly Button buttonAdvanced = new Button { AutoSize = true };
		private readonly TextBox textPath = new TextBox { Dock = DockStyle.Fill };
		private readonly Button buttonBrowse = new Button { Text = "...", Dock = DockStyle.Right, Width = 32 };
		private readonly ToolTip toolTip = new ToolTip();

		/// <summary>
		/// The shared export parameters given to Setup; SaveParameters writes the active type, the
		/// recent folder and the interval preference back into them.
		/// </summary>
		private ExportParameters pars;
		private Session session;
		/// <summary>
		/// Only the enabled entries of ParamList, in the same order as the items of listTypes, so a
		/// list index maps straight to a format.
		/// </summary>
		private List<ExportTypeParametersBase> formats;
		/// <summary>
		/// Stays null until SaveParameters succeeds, so GetOccurrenceList gives null after Cancel.
		/// </summary>
		private List<Occurrence> occList;

		/// <summary>The parameters of the format chosen, its file set, once OK is accepted.</summary>
		public ExportTypeParametersBase Params { get; private set; }

		internal ExportWizardDlg()
		{
			Text = Strings.ExportWizard_Caption;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(520, 560);

			FlowLayoutPanel options = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
			options.Controls.AddRange(new Control[] { checkBoxRawData, checkBoxExcludeArtifacts, checkBoxHidePrivate, checkBoxAddHeader, checkBoxDCKiller, labelChannel, comboChannel, buttonAdvanced });
			Panel path = new Panel { Dock = DockStyle.Fill };
			path.Controls.Add(textPath);
			path.Controls.Add(buttonBrowse);

			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, Padding = new Padding(8) };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
			table.RowStyles.Add(new RowStyle(SizeType.Absolute, 56));
			table.Controls.Add(Group(Strings.ExportWizard_Separator_Type, listTypes), 0, 0);
			table.Controls.Add(Group(Strings.ExportWizard_Separator_Interval, Tree), 1, 0);
			table.Controls.Add(Group(Strings.ExportWizard_Separator_Parameters, options), 0, 1);
			// The span is set after adding the group, found again by its cell, so the options
			// group and (below) the path group stretch across both columns.
			table.SetColumnSpan(table.GetControlFromPosition(0, 1), 2);
			table.Controls.Add(Group(Strings.ExportWizard_Separator_Path, path), 0, 2);
			table.SetColumnSpan(table.GetControlFromPosition(0, 2), 2);

			Button buttonOK = new Button { Text = Strings.ExportWizard_OK_Text, DialogResult = DialogResult.OK, AutoSize = true };
			Button buttonCancel = new Button { Text = Strings.ExportWizard_Cancel_Text, DialogResult = DialogResult.Cancel, AutoSize = true };
			FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
			// In a right-to-left flow the first control added sits rightmost, so Cancel ends up to
			// the right of OK.
			buttons.Controls.Add(buttonCancel);
			buttons.Controls.Add(buttonOK);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Controls.Add(table);
			Controls.Add(buttons);

			checkBoxRawData.Text = Strings.ExportWizard_CheckBoxRawDataMode_Text;
			checkBoxExcludeArtifacts.Text = Strings.ExportWizard_CheckBoxExcludeArtifacts_Text;
			checkBoxHidePrivate.Text = Strings.ExportWizard_CheckBoxHidePrivateData_Text;
			checkBoxAddHeader.Text = Strings.ExportWizard_CheckBoxAddHeader_Text;
			checkBoxDCKiller.Text = Strings.ExportWizard_CheckBoxDCKillerFilter_Text;
			labelChannel.Text = Strings.ExportWizard_Channel_Text;
			buttonAdvanced.Text = Strings.ExportWizard_Advanced_Text;
			toolTip.SetToolTip(checkBoxRawData, Strings.ExportWizard_CheckBoxRawDataMode_Tip);
			toolTip.SetToolTip(checkBoxExcludeArtifacts, Strings.ExportWizard_CheckBoxExcludeArtifacts_Tip);
			toolTip.SetToolTip(checkBoxHidePrivate, Strings.ExportWizard_CheckBoxHidePrivateData_Tip);
			toolTip.SetToolTip(checkBoxAddHeader, Strings.ExportWizard_CheckBoxAddHeader_Tip);
			toolTip.SetToolTip(checkBoxDCKiller, Strings.ExportWizard_CheckBoxDCKillerFilter_Tip);
			toolTip.SetToolTip(comboChannel, Strings.ExportWizard_galleryChannel_Tip);
			toolTip.SetToolTip(textPath, Strings.ExportWizard_Path_File_Tip);
			toolTip.SetToolTip(buttonBrowse, Strings.ExportWizard_Browse_Tip);
			toolTip.SetToolTip(buttonOK, Strings.ExportWizard_OK_Tip);
			toolTip.SetToolTip(buttonCancel, Strings.ExportWizard_Cancel_Tip);

			// Indexes formats by the list position, so formats must be filled before any list item
			// is selected, which Setup does.
			listTypes.SelectedIndexChanged += delegate { SelectFormat(formats[listTypes.SelectedIndex]); };
			buttonBrowse.Click += delegate { Browse(); };
			// SelectFormat shows this button only for a video format, so the cast of Params holds
			// whenever the button can be clicked.
			buttonAdvanced.Click += delegate
			{
				using (ExportVideoParametersDlg dialog = new ExportVideoParametersDlg())
				{
					dialog.Setup((ExportTypeParametersVideo)Params, session);
					dialog.ShowDialog(this);
				}
			};
			Load += delegate { Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(this, WindowsBoundsType.ExportWizardDlg, new Rectangle(0, 0, 520, 560), SizingAndSpacing.systemScaleFactor); };
			FormClosing += OnFormClosing;
		}

		private static GroupBox Group(string Text, Control Content)
		{
			GroupBox group = new GroupBox { Text = Text, Dock = DockStyle.Fill };
			group.Controls.Add(Content);
			return group;
		}

		/// <summary>
		/// Shows the session's intervals and the enabled formats, the last used one chosen, its file
		/// named after the document in the last folder used (a new document not yet kept in a file names none).
		/// </summary>
		public void Setup(Session session, ExportParameters Pars, string DocumentFileName)
		{
			this.session = session;
			pars = Pars;
			formats = Pars.ParamList.FindAll(delegate (ExportTypeParametersBase par) { return par.Enabled; });
			Tree.IntervalPossibilities = IntervalSelectionPossibilities.SingleInterval;
			Tree.Populate(session, Pars.IntervalPrefs, IntervalChoiceTreeOptions.Entire | IntervalChoiceTreeOptions.Markers);

			// The most recent export folder wins over the document's own folder. For example,
			// recent path D:\Exports and document C:\Rec\p1.eeg give D:\Exports\p1, and
			// SelectFormat then adds the format's extension.
			string folder = ((Pars.RecentPath != null) && (Pars.RecentPath.Count > 0)) ? Pars.RecentPath[0] : Path.GetDirectoryName(DocumentFileName);
			if (DocumentFileName != null)
				textPath.Text = Path.Combine(folder, Path.GetFileNameWithoutExtension(DocumentFileName));
			foreach (ExportTypeParametersBase par in formats)
				listTypes.Items.Add(GetFormatName(par.DataType));
			// IndexOf gives -1 when the last active type is not among the enabled formats;
			// Math.Max then selects the first format instead.
			listTypes.SelectedIndex = Math.Max(0, formats.IndexOf(Pars.GetActiveExportTypeParameters()));
			DialogResult = DialogResult.None;
		}

		/// <summary>The list of the intervals chosen, set once OK is accepted.</summary>
		public List<Occurrence> GetOccurrenceList()
		{
			return occList;
		}

		/// <summary>
		/// Localised display name for each known file type; any other type falls back to its enum
		/// name.
		/// </summary>
		private static string GetFormatName(ForeignDataFileType DataType)
		{
			switch (DataType)
			{
				case ForeignDataFileType.TXT: return Strings.ExportWizard_Type_Text;
				case ForeignDataFileType.CSV: return Strings.ExportWizard_Type_CSV;
				case ForeignDataFileType.BinaryRalvidor: return Strings.ExportWizard_Type_Bin;
				case ForeignDataFileType.Foreign_BrainLoc: return Strings.ExportWizard_Type_BrainLoc;
				case ForeignDataFileType.Foreign_EDF: return Strings.ExportWizard_Type_EDFPlus;
				case ForeignDataFileType.Foreign_WinEEG: return Strings.ExportWizard_Type_WinEEG;
				case ForeignDataFileType.Foreign_WinHRV: return Strings.ExportWizard_Type_WinHRV;
				case ForeignDataFileType.LORETA: return Strings.ExportWizard_Type_Loreta;
				case ForeignDataFileType.SLORETA: return Strings.ExportWizard_Type_sLoreta;
				case ForeignDataFileType.GARLARA: return Strings.ExportWizard_Type_GARLARA;
				case ForeignDataFileType.VideoCompressedMkv: return Strings.ExportWizard_Type_Video;
				case ForeignDataFileType.Dicom: return Strings.ExportWizard_Type_DICOM;
				default: return DataType.ToString();
			}
		}

		/// <summary>Shows the options the format's parameters carry, and gives the file the format's extension.</summary>
		private void SelectFormat(ExportTypeParametersBase par)
		{
			// Params follows the list selection at once, before OK, so Browse and the Advanced
			// dialog always work on the format currently shown.
			Params = par;
			// An option the format does not allow is disabled but still shows its stored checked
			// state.
			checkBoxRawData.Enabled = par.RawDataAllowed;
			checkBoxRawData.Checked = par.RawDataModeEnabled;
			checkBoxExcludeArtifacts.Enabled = par.ArtifactsExcludeAllowed;
			checkBoxExcludeArtifacts.Checked = par.ArtifactsExcludeEnabled;
			checkBoxHidePrivate.Checked = par.HidePrivateDataEnabled;
			ExportTypeParametersText text = par as ExportTypeParametersText;
			checkBoxAddHeader.Visible = text != null;
			checkBoxAddHeader.Checked = (text != null) && text.HeaderEnabled;
			ExportTypeParametersBaseEx samples = par as ExportTypeParametersBaseEx;
			checkBoxDCKiller.Visible = samples != null;
			checkBoxDCKiller.Checked = (samples != null) && samples.ExtraHighFilterEnabled;
			buttonAdvanced.Visible = par is ExportTypeParametersVideo;

			// The heart channel of WinHRV: one of the session's channels (none chosen is refused on OK).
			ExportTypeParametersWinHRV hrv = par as ExportTypeParametersWinHRV;
			labelChannel.Visible = comboChannel.Visible = hrv != null;
			comboChannel.Items.Clear();
			if (hrv != null)
			{
				comboChannel.Items.Add(Strings.ExportWizard_NoChannels_Text);
				foreach (InputCompositeChannel channel in session.Input.Channels)
					comboChannel.Items.Add(channel.UID);
				// Index 0 is the "no channel" entry and the session's channels follow it. A stored
				// UID that is not found gives -1, which turns into 0, and SaveParameters refuses
				// that.
				comboChannel.SelectedIndex = Math.Max(0, comboChannel.Items.IndexOf(hrv.ChannelUID));
			}
			// ChangeExtension replaces any existing extension. For example, switching to a format
			// whose DefaultExtention is .edf turns D:\Exports\p1.txt into D:\Exports\p1.edf. An
			// empty path stays empty.
			if (!string.IsNullOrEmpty(textPath.Text))
				textPath.Text = Path.ChangeExtension(textPath.Text, par.DefaultExtention);
		}

		private void Browse()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = Strings.ExportWizard_BrowseDialog_Tip;
				// The filter offers only the current format, named as shown in the list, with its
				// default extension.
				dialog.Filter = listTypes.Text + " (*" + Params.DefaultExtention + ")|*" + Params.DefaultExtention;
				dialog.FileName = textPath.Text;
				// SaveParameters asks whether to replace an existing file when OK is pressed, so
				// the save dialog does not ask as well.
				dialog.OverwritePrompt = false;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					textPath.Text = dialog.FileName;
			}
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// A refused OK cancels the close and keeps the dialog open. The bounds are then not
			// stored, because of the return.
			if ((DialogResult == DialogResult.OK) && !SaveParameters())
			{
				e.Cancel = true;
				return;
			}
			Config.Data.LayoutPar.StoreWindowsBoundsAttributes(this, WindowsBoundsType.ExportWizardDlg, false);
		}

		/// <summary>
		/// Refuses, with a message, an empty interval, a file name that cannot be, a file the user
		/// keeps, or a WinHRV export with no channel; else writes the choice into the parameters.
		/// </summary>
		private bool SaveParameters()
		{
			List<Occurrence> chosen = Tree.GetOccurrenceList();
			string fileName = textPath.Text.Trim();
			// Checks run in this order; the first failure stops the save, and each failure except
			// the replace question shows its own message.
			if (chosen.Count < 1)
				return Refuse(Strings.ExportWizard_Msg_NoInterval);
			if (fileName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
				return Refuse(Strings.ExportWizard_Msg_InvalidPathChars);
			// A name such as D:\Exports\ or one that is only an extension has no file name part
			// and is refused.
			if (Path.GetFileNameWithoutExtension(fileName).Length == 0)
				return Refuse(Strings.ExportWizard_Msg_InvalidFileName);
			// SelectedIndex 0 is the "no channel" entry.
			if ((Params is ExportTypeParametersWinHRV) && (comboChannel.SelectedIndex < 1))
				return Refuse(Strings.ExportWizard_Msg_NoChannel);
			// Answering No returns without a message, and the user stays in the dialog to change
			// the name.
			if (File.Exists(fileName) && (MBox.Show(Strings.ExportWizard_Msg_ReplaceFile_Ask, "", SystemIcons.Question, MessageBoxButtons.YesNo) != DialogResult.Yes))
				return false;

			// Nothing is written until every check has passed, so a refused OK leaves the fields
			// of Params and pars unchanged.
			occList = chosen;
			Params.RawDataModeEnabled = checkBoxRawData.Checked;
			Params.ArtifactsExcludeEnabled = checkBoxExcludeArtifacts.Checked;
			Params.HidePrivateDataEnabled = checkBoxHidePrivate.Checked;
			if (Params is ExportTypeParametersText)
				((ExportTypeParametersText)Params).HeaderEnabled = checkBoxAddHeader.Checked;
			if (Params is ExportTypeParametersBaseEx)
				((ExportTypeParametersBaseEx)Params).ExtraHighFilterEnabled = checkBoxDCKiller.Checked;
			if (Params is ExportTypeParametersWinHRV)
				((ExportTypeParametersWinHRV)Params).ChannelUID = (Ralvidor.Essentials.UID)comboChannel.SelectedItem;
			Params.FullFileName = fileName;
			pars.ActiveExportType = Params.DataType;
			// Setup takes the default folder for the next export from RecentPath[0].
			pars.UpdateRecentPath(Path.GetDirectoryName(fileName));
			pars.IntervalPrefs.PrefferedIntervalSelection = Tree.SelectionMode;
			return true;
		}

		/// <summary>
		/// Always returns false, so a check can return its result directly.
		/// </summary>
		private bool Refuse(string Message)
		{
			MBox.Show(Message, "", SystemIcons.Error);
			return false;
		}
	}
}
