/*
 * A dialog that edits the settings of an ElectrodeGridEditor. Setup must run before the dialog is
 * shown, because it stores the editor that the OK handler writes to, fills the system list from
 * the device and sets which controls are enabled. Pressing OK runs Store and then closes the
 * dialog with DialogResult.OK. Cancel closes it without writing anything.
 */
using System;
using System.Windows.Forms;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Settings of the commutation being edited: its electrode system (as the device allows),
	/// whether impedance is checked, whether contacts are shown by their numbers and whether
	/// electrodes have coordinates. They are changed in the electrode editor's settings on OK.
	/// </summary>
	class CommSettingsDlg : Form
	{
		private readonly ComboBox comboSystem = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		private readonly CheckBox checkImpedance = new CheckBox { Text = "Impedance check", AutoSize = true };
		private readonly CheckBox checkNumbers = new CheckBox { Text = "Contacts by their numbers", AutoSize = true };
		private readonly CheckBox checkCoordinates = new CheckBox { Text = "Electrode coordinates", AutoSize = true };
		/// <summary>
		/// The order of this array is the order of the combo list. Setup drops any system that the
		/// device does not map to itself.
		/// </summary>
		private static readonly CommutationElectrodeSystem[] Systems =
		{
			CommutationElectrodeSystem.Comm_21, CommutationElectrodeSystem.Base_10_20, CommutationElectrodeSystem.Base_10_10,
			CommutationElectrodeSystem.Base_10_5, CommutationElectrodeSystem.Monopolar, CommutationElectrodeSystem.Unipolar,
			CommutationElectrodeSystem.UCS100_4_4,
		};
		private ElectrodeGridEditor editor;

		public CommSettingsDlg()
		{
			Text = "Commutation settings";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Padding = new Padding(10);

			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			// Store runs in the Click handler, before the button's DialogResult closes the form,
			// so the settings are already written when ShowDialog returns OK.
			ok.Click += (s, e) => Store();
			AcceptButton = ok;
			CancelButton = cancel;
			TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
			table.Controls.Add(new Label { Text = "Electrode system", AutoSize = true }, 0, 0);
			table.Controls.Add(comboSystem, 1, 0);
			table.Controls.Add(checkImpedance, 0, 1);
			table.Controls.Add(checkNumbers, 0, 2);
			table.Controls.Add(checkCoordinates, 0, 3);
			FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			table.Controls.Add(buttons, 0, 4);
			table.SetColumnSpan(buttons, 2);
			Controls.Add(table);
		}

		/// <summary>
		/// Shows the editor's settings; the systems offered are those the device (Resource) keeps.
		/// Nothing can be changed unless Edit and not Secured.
		/// </summary>
		public bool Setup(bool Edit, bool Secured, Resource_MultiChannel Resource, ElectrodeGridEditor Editor)
		{
			editor = Editor;
			CommutationProfileSettings s = Editor.Settings;
			comboSystem.Items.Clear();
			foreach (CommutationElectrodeSystem system in Systems)
			{
				// A system is offered when there is no resource, or when the resource validates it
				// to that same system. A system that the resource maps to another one is left out.
				// The Contains check keeps the list free of duplicates.
				if ((Resource == null || Resource.ValidateElectrodeSystem(system) == system) && !comboSystem.Items.Contains(system))
					comboSystem.Items.Add(system);
			}
			// The current system is added even when the device would not offer it. Otherwise the
			// DropDownList could not select it, and Store could then write a different system.
			if (!comboSystem.Items.Contains(s.CommSystem))
				comboSystem.Items.Add(s.CommSystem);
			comboSystem.SelectedItem = s.CommSystem;
			checkImpedance.Checked = s.ImpedanceEnabled;
			checkNumbers.Checked = s.NumericMode.IsOn();
			// When the editor's numeric support cannot be on, the box is hidden, and Store then
			// leaves NumericMode as it was.
			checkNumbers.Visible = Editor.NumericSupportMode.CanBeON();
			checkCoordinates.Checked = s.CoordinatesEnabled;
			bool changeable = Edit && !Secured;
			comboSystem.Enabled = checkImpedance.Enabled = checkNumbers.Enabled = checkCoordinates.Enabled = changeable;
			// A locked numeric mode keeps the box disabled even when everything else can be
			// changed.
			checkNumbers.Enabled &= !s.NumericModeLocked;
			return true;
		}

		private void Store()
		{
			CommutationProfileSettings s = editor.Settings;
			if (comboSystem.SelectedItem != null)
				s.CommSystem = (CommutationElectrodeSystem)comboSystem.SelectedItem;
			s.ImpedanceEnabled = checkImpedance.Checked;
			s.CoordinatesEnabled = checkCoordinates.Checked;
			// This mirrors Setup: a hidden or locked numeric mode is never written back.
			if (checkNumbers.Visible && !s.NumericModeLocked)
				s.NumericMode = checkNumbers.Checked ? NumericShowMode.Enabled : NumericShowMode.Disabled;
		}
	}
}
