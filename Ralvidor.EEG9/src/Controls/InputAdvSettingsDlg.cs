/*
 * A modal dialog, built in code, that edits a copy of the device's input parameters. Setup must
 * run before the dialog is shown, because Store and the gain getters read InputDefPar. Setup takes
 * that copy from the resource manager and works out which settings the device and the options
 * allow. It then fills the two range lists from the device's gain spreads and shows, enables and
 * checks the boxes. Pressing OK runs Store, which writes the four check states back into the copy.
 * The chosen gains are not stored there: the caller reads them through GetHardGainEEG and
 * GetHardGainPoly, as indices into the spread list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ralvidor.EEG9.Managers;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9.Controls
{
    /// <summary>
    /// Advanced input settings of the device: hardware gains of the EEG and polygraphic
    /// channels (shown as their input range), electrode shorting, alternate impedance probing and
    /// data compression. Only what the device supports is offered; the choices are made on a copy
    /// of the input parameters that the caller takes on OK.
    /// </summary>
    internal class InputAdvSettingsDlg : Form
    {
        private readonly CheckBox checkGainControl = new CheckBox { Text = "Hardware gain control", AutoSize = true };
        private readonly Label labelGainEEG = new Label { Text = "EEG input range", AutoSize = true };
        private readonly ComboBox comboGainEEG = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly Label labelGainPoly = new Label { Text = "Polygraphic input range", AutoSize = true };
        private readonly ComboBox comboGainPoly = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly CheckBox checkShorting = new CheckBox { Text = "Short the electrodes while idle", AutoSize = true };
        private readonly CheckBox checkAlternateProbing = new CheckBox { Text = "Alternate impedance probing", AutoSize = true };
        private readonly CheckBox checkCompression = new CheckBox { Text = "Data compression", AutoSize = true };

        /// <summary>
        /// The object returned by Clone in Setup; Store writes into it, not into
        /// ResMan.InputDefPar.
        /// </summary>
        public InputDefaultParameters InputDefPar { get; private set; }
        public bool EEGGainsEnabled { get; private set; }
        public bool PolyGainsEnabled { get; private set; }
        public bool ShortingSupported { get; private set; }
        public bool ImpedanceAlternateProbingSupported { get; private set; }
        public bool DataCompressionSupported { get; private set; }

        public InputAdvSettingsDlg()
        {
            Text = "Advanced input settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(10);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Runs before the dialog closes with DialogResult.OK; Cancel skips it, so the copy
            // keeps the values Setup loaded.
            ok.Click += (s, e) => Store();
            AcceptButton = ok;
            CancelButton = cancel;

            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            table.Controls.Add(checkGainControl, 0, 0);
            table.SetColumnSpan(checkGainControl, 2);
            table.Controls.Add(labelGainEEG, 0, 1);
            table.Controls.Add(comboGainEEG, 1, 1);
            table.Controls.Add(labelGainPoly, 0, 2);
            table.Controls.Add(comboGainPoly, 1, 2);
            table.Controls.Add(checkShorting, 0, 3);
            table.SetColumnSpan(checkShorting, 2);
            table.Controls.Add(checkAlternateProbing, 0, 4);
            table.SetColumnSpan(checkAlternateProbing, 2);
            table.Controls.Add(checkCompression, 0, 5);
            table.SetColumnSpan(checkCompression, 2);
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons, 0, 6);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);

            // The combos are enabled only while the box is both enabled (editing allowed) and
            // checked, so in read-only mode they stay disabled.
            checkGainControl.CheckedChanged += (s, e) => comboGainEEG.Enabled = comboGainPoly.Enabled = checkGainControl.Enabled && checkGainControl.Checked;
        }

        /// <summary>
        /// Fills the dialog from the engaged device and the input parameters. False when the
        /// device offers none of these settings.
        /// </summary>
        public bool Setup(ResourceManager ResMan, SystemParameters SysPar, InputControlOptions options)
        {
            InputDefPar = (InputDefaultParameters)ResMan.InputDefPar.Clone();
            List<double> spreads = ResMan.GetHardGainSpreadList();
            // Each list needs a non-empty spread list and its own option flag; with an empty list,
            // neither range is offered whatever the flags say.
            EEGGainsEnabled = spreads != null && spreads.Count > 0 && (options & InputControlOptions.HardGainEEGGalleryEnabled) != 0;
            PolyGainsEnabled = spreads != null && spreads.Count > 0 && (options & InputControlOptions.HardGainPolyGalleryEnabled) != 0;
            ShortingSupported = ResMan.ShortingControlAvailable();
            ImpedanceAlternateProbingSupported = ResMan.ImpedanceAlternateProbingModeSupported();
            DataCompressionSupported = ResMan.DataCompressionSupported();
            bool edit = (options & InputControlOptions.EditEnabled) != 0;

            // A null list leaves the combo empty with SelectedIndex -1, and the getter then
            // returns the stored code.
            Fill(comboGainEEG, EEGGainsEnabled ? spreads : null, InputDefPar.HardGainEEG);
            Fill(comboGainPoly, PolyGainsEnabled ? spreads : null, InputDefPar.HardGainPoly);
            labelGainEEG.Visible = comboGainEEG.Visible = EEGGainsEnabled;
            labelGainPoly.Visible = comboGainPoly.Visible = PolyGainsEnabled;
            checkGainControl.Visible = EEGGainsEnabled || PolyGainsEnabled;
            checkGainControl.Enabled = edit;
            checkGainControl.Checked = InputDefPar.HardwareGainControlActive;
            // Set directly because assigning Checked raises CheckedChanged only when the value
            // actually changes.
            comboGainEEG.Enabled = comboGainPoly.Enabled = edit && InputDefPar.HardwareGainControlActive;

            Show(checkShorting, ShortingSupported, edit, InputDefPar.HardwareShortCircuitControlActive);
            Show(checkAlternateProbing, ImpedanceAlternateProbingSupported, edit, InputDefPar.ImpedanceProbingAlternateActive);
            Show(checkCompression, DataCompressionSupported, edit, InputDefPar.DataCompressionActive);

            // False means the device offers nothing here, so the caller can skip showing the
            // dialog.
            return EEGGainsEnabled || PolyGainsEnabled || ShortingSupported || ImpedanceAlternateProbingSupported || DataCompressionSupported;
        }

        private static void Fill(ComboBox combo, List<double> spreads, int selected)
        {
            combo.Items.Clear();
            if (spreads == null)
            {
                return;
            }
            foreach (double spread in spreads)
            {
                // Each item shows half the spread as a ± range, for example 1000 as "±500 µV" and
                // 75 as "±37.5 µV". An item's index equals its position in spreads, and that index
                // is the gain code.
                combo.Items.Add(string.Format(CultureInfo.CurrentCulture, "±{0:0.#} µV", spread / 2));
            }
            // A stored code outside the list, such as -1 or a value ≥ Count, falls back to the
            // first item. The getter then returns 0, not the stored code.
            combo.SelectedIndex = selected >= 0 && selected < combo.Items.Count ? selected : 0;
        }

        private static void Show(CheckBox box, bool supported, bool edit, bool value)
        {
            // A hidden box still receives the stored value, so Store writes that value back
            // unchanged.
            box.Visible = supported;
            box.Enabled = edit;
            box.Checked = value;
        }

        private void Store()
        {
            // Written even when the gain box is hidden; it then holds the value Setup loaded.
            InputDefPar.HardwareGainControlActive = checkGainControl.Checked;
            InputDefPar.HardwareShortCircuitControlActive = checkShorting.Checked;
            InputDefPar.ImpedanceProbingAlternateActive = checkAlternateProbing.Checked;
            InputDefPar.DataCompressionActive = checkCompression.Checked;
        }

        /// <summary>The chosen EEG gain code (the index of its range).</summary>
        public int GetHardGainEEG()
        {
            // SelectedIndex is -1 only when the list was left empty, and then the stored code is
            // returned unchanged.
            return comboGainEEG.SelectedIndex >= 0 ? comboGainEEG.SelectedIndex : InputDefPar.HardGainEEG;
        }

        /// <summary>
        /// Same rule as GetHardGainEEG, applied to the polygraphic list.
        /// </summary>
        public int GetHardGainPoly()
        {
            return comboGainPoly.SelectedIndex >= 0 ? comboGainPoly.SelectedIndex : InputDefPar.HardGainPoly;
        }
    }
}
