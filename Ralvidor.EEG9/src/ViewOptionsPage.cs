/*
 * Builds a one-column page of drawing options, fills it from the shared Config in InitializePage,
 * and writes the choices back in SaveConfigParameters. Each control's change handler goes through
 * Changed, which reports an edit only when InteractionSuspended is not set. InitializePage sets
 * ControlsUpdating around its loads. The vertical-sync box is enabled only while hardware
 * acceleration is checked. Saving raises the renderer flag only when acceleration or vertical sync
 * differ from the stored values.
 */
using System;
using System.Windows.Forms;

using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Options page of how the EEG is drawn: the visual theme, line smoothing and width, the
	/// accelerated renderer and its vertical synchronisation.
	/// </summary>
	internal class ViewOptionsPage : ParametersPageBase
	{
		private readonly TableLayoutPanel tableLayoutPanelMain = new TableLayoutPanel();
		private readonly ComboBox comboBoxVisualTheme = new ComboBox();
		private readonly CheckBox checkBoxAA = new CheckBox();
		private readonly CheckBox checkBoxDoubleWidth = new CheckBox();
		private readonly CheckBox checkBoxHardwareAcceleration = new CheckBox();
		private readonly CheckBox checkBoxVerticalSynch = new CheckBox();

		internal ViewOptionsPage(ApplicationOptionsDlg AppOptDlg)
			: base(AppOptDlg, true)
		{
			tableLayoutPanelMain.Dock = DockStyle.Fill;
			tableLayoutPanelMain.ColumnCount = 1;
			// AutoScroll lets the page scroll when it is too short for all the rows, instead of
			// clipping them.
			tableLayoutPanelMain.AutoScroll = true;

			AddControl(Caption(Strings.ViewOptionsPage_SeparatorGeneralOptions));
			AddControl(Caption(Strings.ViewOptionsPage_LabelVisualTheme_Text));
			comboBoxVisualTheme.DropDownStyle = ComboBoxStyle.DropDownList;
			// The items are the enum values themselves, so InitializePage can select one by value
			// and SaveConfigParameters can cast SelectedItem straight back.
			foreach (Config.VisualThemes theme in Enum.GetValues(typeof(Config.VisualThemes)))
				comboBoxVisualTheme.Items.Add(theme);
			comboBoxVisualTheme.SelectedIndexChanged += delegate { Changed(); };
			AddControl(comboBoxVisualTheme);

			AddControl(Caption(Strings.ViewOptionsPage_SeparatorElementsOptions));
			AddControl(Check(checkBoxAA, Strings.ViewOptionsPage_CheckBoxAA_Text));
			AddControl(Check(checkBoxDoubleWidth, Strings.ViewOptionsPage_CheckBoxDoubleWidth));
			AddControl(Check(checkBoxHardwareAcceleration, Strings.ViewOptionsPage_CheckBoxHardwareAcceleration_Text));
			AddControl(Check(checkBoxVerticalSynch, Strings.ViewOptionsPage_CheckBoxVerticalSynch_Text));
			// This box also gets the Changed handler from Check, so toggling it both reports an
			// edit and updates the vertical-sync box.
			checkBoxHardwareAcceleration.CheckedChanged += delegate { checkBoxVerticalSynch.Enabled = checkBoxHardwareAcceleration.Checked; };

			Controls.Add(tableLayoutPanelMain);
		}

		public override TableLayoutPanel GetTableLayoutPanel()
		{
			return tableLayoutPanelMain;
		}

		public override void InitializePage()
		{
			ControlsUpdating = true;
			try
			{
				Config conf = AppSharedData.conf;
				comboBoxVisualTheme.SelectedItem = conf.VisualTheme;
				checkBoxAA.Checked = conf.PlotPar.LineAntialiasing;
				checkBoxDoubleWidth.Checked = conf.PlotPar.DoubleLineWidth;
				checkBoxHardwareAcceleration.Checked = conf.PlotPar.AcceleratedRendererEnabled;
				checkBoxVerticalSynch.Checked = conf.PlotPar.VerticaSynchronization;
				// Set explicitly because assigning Checked raises CheckedChanged only when the
				// value actually changes, so the handler may not run here.
				checkBoxVerticalSynch.Enabled = checkBoxHardwareAcceleration.Checked;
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
			// With no selection, the stored theme is kept.
			if (comboBoxVisualTheme.SelectedItem != null)
				conf.VisualTheme = (Config.VisualThemes)comboBoxVisualTheme.SelectedItem;
			// This must be computed before the assignments below overwrite the stored values. For
			// example, stored acceleration on with the box now off gives true.
			bool rendererChanged = conf.PlotPar.AcceleratedRendererEnabled != checkBoxHardwareAcceleration.Checked
				|| conf.PlotPar.VerticaSynchronization != checkBoxVerticalSynch.Checked;
			conf.PlotPar.LineAntialiasing = checkBoxAA.Checked;
			conf.PlotPar.DoubleLineWidth = checkBoxDoubleWidth.Checked;
			conf.PlotPar.AcceleratedRendererEnabled = checkBoxHardwareAcceleration.Checked;
			conf.PlotPar.VerticaSynchronization = checkBoxVerticalSynch.Checked;
			// OR-ing never clears a flag that an earlier save already raised.
			AppSharedData.RendererAffected |= rendererChanged;
			AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.All;
			base.SaveConfigParameters();
		}

		private void Changed()
		{
			if (!InteractionSuspended)
				EditChanged(PageEditLevel.ParametersChanged);
		}

		private void AddControl(Control control)
		{
			// The postfix ++ passes the current count as the row and then grows it, so controls
			// stack in the order they are added.
			tableLayoutPanelMain.Controls.Add(control, 0, tableLayoutPanelMain.RowCount++);
		}

		private Label Caption(string Text)
		{
			Label label = new Label();
			label.Text = Text;
			label.AutoSize = true;
			// Derives a bold variant of the page's own font for section captions.
			label.Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
			return label;
		}

		private Control Check(CheckBox check, string Text)
		{
			check.Text = Text;
			check.AutoSize = true;
			check.CheckedChanged += delegate { Changed(); };
			return check;
		}
	}
}
