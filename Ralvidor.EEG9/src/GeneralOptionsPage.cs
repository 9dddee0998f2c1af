/*
 * Options page that lays out its controls in one column and moves the general settings between
 * those controls and AppSharedData.conf. InitializePage loads the configuration into the controls
 * while ControlsUpdating is set. Each control reports an edit through EditChanged unless
 * InteractionSuspended is set. SaveConfigParameters writes the values back, adds SelectorScope.All
 * to the pending update scope, and then calls the base implementation.
 */
using System;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Options page of the program's general settings: its language, what the mouse wheel does,
	/// the EEG polarity, the power line frequency, and the interface switches.
	/// </summary>
	internal class GeneralOptionsPage : ParametersPageBase
	{
		/// <summary>
		/// The order of the language list, with Default first; a language missing from this array
		/// cannot be chosen on this page.
		/// </summary>
		private static readonly LanguageID[] Languages =
		{
			LanguageID.Default, LanguageID.English, LanguageID.Russian, LanguageID.Ukrainian, LanguageID.Bulgarian, LanguageID.Polish,
			LanguageID.French, LanguageID.German, LanguageID.Spanish, LanguageID.Portugal, LanguageID.Japanese, LanguageID.Chineese,
		};

		private readonly TableLayoutPanel tableLayoutPanelMain = new TableLayoutPanel();
		private readonly ComboBox comboBoxLanguage = new ComboBox();
		private readonly RadioButton radioWheelGain = new RadioButton();
		private readonly RadioButton radioWheelScroll = new RadioButton();
		private readonly RadioButton radioWheelSeconds = new RadioButton();
		private readonly RadioButton radioButtonMinusUp = new RadioButton();
		private readonly RadioButton radioButtonPlusUp = new RadioButton();
		private readonly RadioButton radioNotch50 = new RadioButton();
		private readonly RadioButton radioNotch60 = new RadioButton();
		private readonly CheckBox checkBoxBeepOnError = new CheckBox();
		private readonly CheckBox checkBoxStoreWindowsLayout = new CheckBox();
		private readonly CheckBox checkBoxInstantLabels = new CheckBox();
		private readonly CheckBox checkBoxBatteryPercents = new CheckBox();
		private readonly Label labelDataPath = new Label();

		internal GeneralOptionsPage(ApplicationOptionsDlg AppOptDlg)
			: base(AppOptDlg, true)
		{
			tableLayoutPanelMain.Dock = DockStyle.Fill;
			tableLayoutPanelMain.ColumnCount = 1;
			tableLayoutPanelMain.AutoScroll = true;

			AddCaption(Strings.GeneralOptionsPage_SepInterface_Text);
			AddRow(Strings.GeneralOptionsPage_LabelLanguage_Text, comboBoxLanguage);
			comboBoxLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (LanguageID id in Languages)
				comboBoxLanguage.Items.Add(new LanguageItem(new LanguageParameters(id)));
			// A language change is reported as a parameter change unless interaction is suspended.
			comboBoxLanguage.SelectedIndexChanged += delegate { if (!InteractionSuspended) EditChanged(PageEditLevel.ParametersChanged); };

			AddCaption(Strings.GeneralOptionsPage_SepInteraction_Text);
			AddRow(Strings.GeneralOptionsPage_labelWheelMode_Text, Group(
				Radio(radioWheelGain, Strings.GeneralOptionsPage_radioWheelGain_Text),
				Radio(radioWheelScroll, Strings.GeneralOptionsPage_radioWheelScroll_Text),
				Radio(radioWheelSeconds, Strings.GeneralOptionsPage_radioWheelSeconds_Text)));
			AddRow(Strings.GeneralOptionsPage_labelEEGPolarity_Text, Group(
				Radio(radioButtonMinusUp, Strings.GeneralOptionsPage_radioButtonMinusUp_Text),
				Radio(radioButtonPlusUp, Strings.GeneralOptionsPage_radioButtonPlusUp_Text)));
			AddRow(Strings.GeneralOptionsPage_labelNotchMode_Text, Group(
				Radio(radioNotch50, Strings.GeneralOptionsPage_radioNotch50_Text),
				Radio(radioNotch60, Strings.GeneralOptionsPage_radioNotch60_Text)));

			AddCaption(Strings.GeneralOptionsPage_SepAdvanced_Text);
			// A null caption adds only the check box row, with no label above it.
			AddRow(null, Check(checkBoxBeepOnError, Strings.GeneralOptionsPage_BeepOnError_Text));
			AddRow(null, Check(checkBoxStoreWindowsLayout, Strings.GeneralOptionsPage_CheckBoxStoreWindowsLayout_Text));
			AddRow(null, Check(checkBoxInstantLabels, Strings.GeneralOptionsPage_InstantLabels_Text));
			AddRow(null, Check(checkBoxBatteryPercents, Strings.GeneralOptionsPage_BatteryPercents_Text));
			labelDataPath.AutoSize = true;
			AddRow(Strings.GeneralOptionsPage_LabelDefaultDataPath_Text, labelDataPath);

			Controls.Add(tableLayoutPanelMain);
		}

		public override TableLayoutPanel GetTableLayoutPanel()
		{
			return tableLayoutPanelMain;
		}

		/// <summary>A language in the list, shown under its own name.</summary>
		private class LanguageItem
		{
			public LanguageItem(LanguageParameters Parameters)
			{
				this.Parameters = Parameters;
			}

			public LanguageParameters Parameters { get; private set; }

			/// <summary>
			/// The ComboBox displays items through ToString, so each language appears under its
			/// resource name.
			/// </summary>
			public override string ToString()
			{
				return Parameters.ResourceItemName();
			}
		}

		public override void InitializePage()
		{
			ControlsUpdating = true;
			try
			{
				Config conf = AppSharedData.conf;
				foreach (LanguageItem item in comboBoxLanguage.Items)
				{
					// If the configured language is not in the list, the selection stays as it
					// was.
					if (item.Parameters.LangID == conf.Language)
						comboBoxLanguage.SelectedItem = item;
				}
				radioWheelGain.Checked = conf.PlotPar.PrimaryMouseWheelMode == MouseWheelModeAction.Gain;
				radioWheelScroll.Checked = conf.PlotPar.PrimaryMouseWheelMode == MouseWheelModeAction.Scroll;
				radioWheelSeconds.Checked = conf.PlotPar.PrimaryMouseWheelMode == MouseWheelModeAction.Seconds;
				radioButtonMinusUp.Checked = conf.PlotPar.PolarityMinusUp;
				radioButtonPlusUp.Checked = !conf.PlotPar.PolarityMinusUp;
				radioNotch50.Checked = conf.SysPar.NotchInterfaceMode != NotchModeInterfaceSelection.Powerline60;
				radioNotch60.Checked = conf.SysPar.NotchInterfaceMode == NotchModeInterfaceSelection.Powerline60;
				checkBoxBeepOnError.Checked = conf.SysPar.InputErrorBeepEnabled;
				checkBoxStoreWindowsLayout.Checked = conf.SysPar.StoreDockLayoutEnabled;
				checkBoxInstantLabels.Checked = conf.SysPar.LabelInstantPlacementEnabled;
				checkBoxBatteryPercents.Checked = conf.SysPar.ShowBatteryPercents;
				// Display only; SaveConfigParameters does not read this label.
				labelDataPath.Text = PathParameters.DefaultDataPath;
			}
			finally
			{
				ControlsUpdating = false;
			}
		}

		public override void TuneView()
		{
		}

		public override void SaveConfigParameters()
		{
			Config conf = AppSharedData.conf;
			// The result is null when nothing is selected, and the configured language is then
			// kept.
			LanguageItem language = comboBoxLanguage.SelectedItem as LanguageItem;
			if (language != null)
				conf.Language = language.Parameters.LangID;
			// If no wheel radio is checked (for example, the stored mode matches none of the
			// three), the wheel mode is left unchanged.
			if (radioWheelGain.Checked)
				conf.PlotPar.PrimaryMouseWheelMode = MouseWheelModeAction.Gain;
			else if (radioWheelScroll.Checked)
				conf.PlotPar.PrimaryMouseWheelMode = MouseWheelModeAction.Scroll;
			else if (radioWheelSeconds.Checked)
				conf.PlotPar.PrimaryMouseWheelMode = MouseWheelModeAction.Seconds;
			conf.PlotPar.PolarityMinusUp = radioButtonMinusUp.Checked;
			conf.SysPar.NotchInterfaceMode = radioNotch60.Checked ? NotchModeInterfaceSelection.Powerline60 : NotchModeInterfaceSelection.Powerline50;
			conf.SysPar.InputErrorBeepEnabled = checkBoxBeepOnError.Checked;
			conf.SysPar.StoreDockLayoutEnabled = checkBoxStoreWindowsLayout.Checked;
			conf.SysPar.LabelInstantPlacementEnabled = checkBoxInstantLabels.Checked;
			conf.SysPar.ShowBatteryPercents = checkBoxBatteryPercents.Checked;
			// The |= operator adds All to any scope already pending.
			AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.All;
			base.SaveConfigParameters();
		}

		private void AddCaption(string Text)
		{
			Label label = new Label();
			label.Text = Text;
			label.AutoSize = true;
			label.Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
			tableLayoutPanelMain.Controls.Add(label, 0, tableLayoutPanelMain.RowCount++);
		}

		/// <summary>
		/// A caption takes its own row above the control, so a captioned setting uses two rows.
		/// </summary>
		private void AddRow(string Caption, Control control)
		{
			if (Caption != null)
			{
				Label label = new Label();
				label.Text = Caption;
				label.AutoSize = true;
				tableLayoutPanelMain.Controls.Add(label, 0, tableLayoutPanelMain.RowCount++);
			}
			tableLayoutPanelMain.Controls.Add(control, 0, tableLayoutPanelMain.RowCount++);
		}

		/// <summary>
		/// Sets the text and hooks up change reporting, then returns the same button so it can be
		/// passed to Group.
		/// </summary>
		private Control Radio(RadioButton radio, string Text)
		{
			radio.Text = Text;
			radio.AutoSize = true;
			radio.CheckedChanged += delegate { if (!InteractionSuspended) EditChanged(PageEditLevel.ParametersChanged); };
			return radio;
		}

		private Control Check(CheckBox check, string Text)
		{
			check.Text = Text;
			check.AutoSize = true;
			check.CheckedChanged += delegate { if (!InteractionSuspended) EditChanged(PageEditLevel.ParametersChanged); };
			return check;
		}

		/// <summary>Radio buttons side by side, one group of choices.</summary>
		private static Control Group(params Control[] controls)
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.AutoSize = true;
			panel.Controls.AddRange(controls);
			return panel;
		}
	}
}
