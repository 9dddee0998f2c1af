using System;
using System.Diagnostics;
using System.Windows.Forms;

using Ralvidor.CommonData;
using StudioVersion = Ralvidor.EEGStudioVersion.EEGStudioVersion;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Options page about the program: its module, version and build, the copyright, the
	/// maker's contacts, the system information, the update check and the licence page.
	/// </summary>
	internal class AboutProgramPage : ParametersPageBase
	{
		private readonly TableLayoutPanel tableLayoutPanelMain = new TableLayoutPanel();
		private readonly Label labelVersion = new Label();

		internal AboutProgramPage(ApplicationOptionsDlg AppOptDlg)
			: base(AppOptDlg, false)
		{
			tableLayoutPanelMain.Dock = DockStyle.Fill;
			tableLayoutPanelMain.ColumnCount = 1;
			tableLayoutPanelMain.AutoScroll = true;

			AddText(Strings.AboutProgramPage_SeparatorAbout_Text, true);
			labelVersion.AutoSize = true;
			tableLayoutPanelMain.Controls.Add(labelVersion, 0, tableLayoutPanelMain.RowCount++);
			AddText(StudioVersion.Copyright + ". " + Strings.AboutProgramPage_AllRightReserved, false);
			AddText(Strings.AboutProgramPage_Copyright_Note, false);

			AddText(Strings.AboutProgramPage_SeparatorContacts_Text, true);
			AddText(Strings.AboutProgramPage_LabelPhone_Text + " " + LanguageData.Contacts_PhoneOfficial, false);
			AddText(Strings.AboutProgramPage_LabelFax_Text + " " + LanguageData.Contacts_FaxOfficial, false);
			AddText(Strings.AboutProgramPage_LabelEmail_Text + " " + LanguageData.Contacts_EmailAddressOfficial, false);
			AddText(Strings.AboutProgramPage_LabelSupport_Text + " " + LanguageData.Contacts_EmailAddressSupport, false);
			AddText(Strings.AboutProgramPage_LabelWWW_Text + " " + LanguageData.Contacts_WWWAddressOfficial, false);

			AddText(Strings.AboutProgramPage_SeparatorMisc_Text, true);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.AutoSize = true;
			buttons.Controls.Add(MakeButton(Strings.AboutProgramPage_ButtonSysInfo_Text, delegate
			{
				using (SysInfoDlg dlg = new SysInfoDlg())
					dlg.ShowDialog(this);
			}));
			buttons.Controls.Add(MakeButton(Strings.AboutProgramPage_ButtonUpdates_Text, delegate
			{
				AppUpdateManager.CheckForUpdates();
			}));
			buttons.Controls.Add(MakeButton(Strings.AboutProgramPage_ButtonRegistration_Text, delegate
			{
				// Moves the options dialog to the licence page instead of opening a window of its
				// own.
				AppOptionsDlg.SwitchPage(PageID.License, false, false);
			}));
			buttons.Controls.Add(MakeButton(Strings.AboutProgramPage_ButtonContactUs_Text, delegate
			{
				// The mailto link goes to the system's default mail handler; with no support
				// address the button does nothing.
				if (!string.IsNullOrEmpty(LanguageData.Contacts_EmailAddressSupport))
					Process.Start("mailto:" + LanguageData.Contacts_EmailAddressSupport);
			}));
			tableLayoutPanelMain.Controls.Add(buttons, 0, tableLayoutPanelMain.RowCount++);

			Controls.Add(tableLayoutPanelMain);
		}

		public override TableLayoutPanel GetTableLayoutPanel()
		{
			return tableLayoutPanelMain;
		}

		/// <summary>The module the program runs as, with its version and build.</summary>
		public override void InitializePage()
		{
			// The view module is tested before the processing module, and anything else is shown
			// as the input module.
			string module = Program.IsViewModule ? Strings.AboutProgramPage_Module_View
				: Program.IsProcessingModule ? Strings.AboutProgramPage_Module_Process
				: Strings.AboutProgramPage_Module_Input;
			// Day and month are padded to two digits and the year is printed as is: day 5 and
			// month 3 give 05.03 before the year.
			labelVersion.Text = module + Environment.NewLine
				+ string.Format("{0} {1}", Strings.AboutProgramPage_App_Version, StudioVersion.MAJOR_MINOR_BUILD) + Environment.NewLine
				+ string.Format("{0} {1:D2}.{2:D2}.{3}", Strings.AboutProgramPage_App_Build, StudioVersion.Day, StudioVersion.Month, StudioVersion.Year);
		}

		public override void TuneView()
		{
		}

		/// <summary>
		/// Appends Text as a label in a new row; a caption gets a bold copy of the page's font,
		/// while plain text keeps the inherited font.
		/// </summary>
		private void AddText(string Text, bool Caption)
		{
			Label label = new Label();
			label.Text = Text;
			label.AutoSize = true;
			if (Caption)
				label.Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
			tableLayoutPanelMain.Controls.Add(label, 0, tableLayoutPanelMain.RowCount++);
		}

		/// <summary>
		/// Needs no page state; the button sizes itself to its text and runs Click when pressed.
		/// </summary>
		private static Button MakeButton(string Text, EventHandler Click)
		{
			Button button = new Button();
			button.Text = Text;
			button.AutoSize = true;
			button.Click += Click;
			return button;
		}
	}
}
