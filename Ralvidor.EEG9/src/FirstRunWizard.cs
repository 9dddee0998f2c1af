/*
 * Builds a fixed-size dialog that lists setup steps in a two-column table. Each step has a
 * caption, a description, a state line and a button in the right column that opens one options
 * page through DocForm. The state lines are computed from per-step delegates when the form is
 * first shown and again after each button click. If the "don't show again" box is checked when the
 * form closes, FirstRunWizardShow is cleared in the system parameters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Shown at the first start: each step of setting the program up (device, input, view, ERP,
	/// licence) with its state and a button to the options page of that step; with "don't show
	/// again" it is not shown at the next start.
	/// </summary>
	internal class FirstRunWizard : Form
	{
		private readonly TableLayoutPanel table = new TableLayoutPanel();
		private readonly CheckBox checkBoxDontShowAgain = new CheckBox();
		/// <summary>
		/// One state refresh per step, in the order the steps were added; all of them run on Shown.
		/// </summary>
		private readonly System.Collections.Generic.List<Action> stateUpdates = new System.Collections.Generic.List<Action>();

		public FirstRunWizard()
		{
			Text = Strings.FirstRunWizard_Title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(640, 520);

			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.Padding = new Padding(12);
			table.AutoScroll = true;

			AddText(Strings.FirstRunWizard_labelCaption_Text, true);
			AddText(Strings.FirstRunWizard_labelCaptionDescription_Text, false);
			// The device step's state comes from whether any main device is defined, not from the
			// flag it sets; the other steps read the flag set when their page is applied.
			AddStep(Strings.FirstRunWizard_labelDeviceCaption_Text, Strings.FirstRunWizard_labelDeviceDescription_Text, Strings.FirstRunWizard_buttonShowDeviceOptions_Text, typeof(HardwareOptionsPageEx),
				delegate { return Config.Data.InputDefPar.MainDevDesc != null && Config.Data.InputDefPar.MainDevDesc.Count > 0; }, delegate { Config.Data.SysPar.FirstRunWizardDeviceConfigured = true; }, true);
			AddStep(Strings.FirstRunWizard_labelInputCaption_Text, Strings.FirstRunWizard_labelInputDescription_Text, Strings.FirstRunWizard_buttonShowOptions_Tune_Text, typeof(InputOptionsPageEx),
				delegate { return Config.Data.SysPar.FirstRunWizardInputConfigured; }, delegate { Config.Data.SysPar.FirstRunWizardInputConfigured = true; }, false);
			AddStep(Strings.FirstRunWizard_labelViewCaption_Text, Strings.FirstRunWizard_labelViewDescription_Text, Strings.FirstRunWizard_buttonShowOptions_Tune_Text, typeof(ViewOptionsPage),
				delegate { return Config.Data.SysPar.FirstRunWizardViewConfigured; }, delegate { Config.Data.SysPar.FirstRunWizardViewConfigured = true; }, false);
			AddStep(Strings.FirstRunWizard_labelERPCaption_Text, Strings.FirstRunWizard_labelERPDescription_Text, Strings.FirstRunWizard_buttonShowOptions_Tune_Text, typeof(ERPOptionsPage),
				delegate { return Config.Data.SysPar.FirstRunWizardERPConfigured; }, delegate { Config.Data.SysPar.FirstRunWizardERPConfigured = true; }, false);
			AddStep(Strings.FirstRunWizard_labelLicenseCaption_Text, Strings.FirstRunWizard_labelLicenseDescription_Text, Strings.FirstRunWizard_buttonShowOptions_Tune_Text, typeof(LicenseKeyOptionsPageEx),
				delegate { return Config.Data.SysPar.FirstRunWizardLicenseConfigured; }, delegate { Config.Data.SysPar.FirstRunWizardLicenseConfigured = true; }, false);

			checkBoxDontShowAgain.Text = Strings.FirstRunWizard_checkBoxDontShowAgain_Text;
			checkBoxDontShowAgain.AutoSize = true;
			// RowCount++ appends a new row for the check box; the close button goes into column 1
			// of that same row.
			table.Controls.Add(checkBoxDontShowAgain, 0, table.RowCount++);

			Button buttonClose = new Button();
			buttonClose.Text = Strings.FirstRunWizard_buttonClose_Text;
			buttonClose.AutoSize = true;
			buttonClose.DialogResult = DialogResult.OK;
			table.Controls.Add(buttonClose, 1, table.RowCount - 1);
			// The same button is both accept and cancel, so Enter and Esc both close with OK.
			AcceptButton = buttonClose;
			CancelButton = buttonClose;

			Controls.Add(table);
			// Refreshing on Shown reads Config as it is when the form appears, not when it was
			// built.
			Shown += delegate { foreach (Action update in stateUpdates) update(); };
			FormClosed += delegate
			{
				// Only a checked box writes the setting; an unchecked box leaves it as it was.
				if (checkBoxDontShowAgain.Checked)
					Config.Data.SysPar.FirstRunWizardShow = false;
			};
		}

		/// <summary>The form whose options dialog the steps open.</summary>
		public DocumentForm DocForm { get; set; }

		/// <summary>
		/// Each call adds a new row in column 0. The width limit of 460 with a height of 0 lets
		/// long text wrap onto more lines. The label is returned so a step can update its state
		/// text later.
		/// </summary>
		private Label AddText(string Text, bool Caption)
		{
			Label label = new Label();
			label.Text = Text;
			label.AutoSize = true;
			label.MaximumSize = new Size(460, 0);
			if (Caption)
				label.Font = new Font(Font, FontStyle.Bold);
			table.Controls.Add(label, 0, table.RowCount++);
			return label;
		}

		/// <summary>
		/// A step: its caption, description, state line and the button to its page. A step whose
		/// page the user applied counts as configured; the device step tells whether a device is
		/// selected.
		/// </summary>
		private void AddStep(string Caption, string Description, string ButtonText, Type PageType, Func<bool> IsConfigured, Action SetConfigured, bool SelectionStep)
		{
			AddText(Caption, true);
			AddText(Description, false);
			// Left empty here and filled in by update.
			Label state = AddText("", false);
			Action update = delegate
			{
				if (SelectionStep)
					state.Text = IsConfigured() ? Strings.FirstRunWizard_SelectedMessage_Text : Strings.FirstRunWizard_NotSelectedMessage_Text;
				else
					state.Text = IsConfigured() ? Strings.FirstRunWizard_ConfiguredMessage_Text : Strings.FirstRunWizard_NotConfiguredMessage_Text;
			};
			stateUpdates.Add(update);
			Button button = new Button();
			button.Text = ButtonText;
			button.AutoSize = true;
			button.Click += delegate
			{
				// The step is marked configured only when the options dialog reports true. With no
				// DocForm nothing opens, but the state line is still refreshed.
				if (DocForm != null && DocForm.ShowApplicationOptions(PageType, ApplicationOptionsFlags.Single))
					SetConfigured();
				update();
			};
			// RowCount - 1 is the state line's row, so the button sits beside it.
			table.Controls.Add(button, 1, table.RowCount - 1);
		}
	}
}
