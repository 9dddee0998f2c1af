/*
 * Builds the options page for automatic artifact detection and moves its values between the
 * controls and the shared configuration's artifact detection parameters. The constructor lays
 * every control into one column, one row each; AddMethod builds a checkbox and threshold for each
 * method and, for the slow and fast wave methods, a frequency band. InitializePage copies the
 * stored parameters into the controls, CanLeave refuses an inverted band, and SaveConfigParameters
 * writes the controls back, validates them and asks for an artifact update. Every editing control
 * reports through Changed, which marks the page as changed.
 */
using System;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Options page of the automatic artifact detection: the channels checked, the amplitude,
	/// slow wave and fast wave methods with their thresholds and bands, the time marked around an
	/// artifact, and what happens to earlier marks.
	/// </summary>
	internal class ArtifactsOptionsPage : ParametersPageBase
	{
		/// <summary>
		/// Indexed in step with the combo box items (all, EEG only, poly only): a selected index
		/// picks the channel set to store, and a stored set found here picks the index.
		/// </summary>
		private static readonly UTID[] ChannelSets = { UTID.EEG | UTID.POLY, UTID.EEG, UTID.POLY };

		private readonly TableLayoutPanel tableLayoutPanelMain = new TableLayoutPanel();
		private readonly ComboBox comboBoxCheckChannels = new ComboBox();
		/// <summary>
		/// These arrays are indexed by the integer value of MethodType; the band arrays stay null
		/// at the amplitude method, which has no band.
		/// </summary>
		private readonly CheckBox[] checkBoxMethod = new CheckBox[ArtifactDetectionParameters.MethodCount];
		private readonly NumericUpDown[] numericThreshold = new NumericUpDown[ArtifactDetectionParameters.MethodCount];
		private readonly NumericUpDown[] numericFreqFrom = new NumericUpDown[ArtifactDetectionParameters.MethodCount];
		private readonly NumericUpDown[] numericFreqTo = new NumericUpDown[ArtifactDetectionParameters.MethodCount];
		/// <summary>
		/// Built in field initializers, which can call only static members, so Numeric is static.
		/// </summary>
		private readonly NumericUpDown numericIntervalBefore = Numeric(0, ArtifactDetectionMethod.IntervalMax_msec);
		private readonly NumericUpDown numericIntervalAfter = Numeric(0, ArtifactDetectionMethod.IntervalMax_msec);
		private readonly CheckBox checkBoxClearPrevious = new CheckBox();
		private readonly CheckBox checkBoxArtifactCollapse = new CheckBox();

		internal ArtifactsOptionsPage(ApplicationOptionsDlg AppOptDlg)
			: base(AppOptDlg, true)
		{
			tableLayoutPanelMain.Dock = DockStyle.Fill;
			tableLayoutPanelMain.ColumnCount = 1;
			tableLayoutPanelMain.AutoScroll = true;

			AddControl(Caption(Strings.ArtifactOptionsPage_labelCaption_Text));
			comboBoxCheckChannels.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxCheckChannels.Items.AddRange(new object[] { Strings.ArtifactOptionsPage_ComboBoxCheckChannels_All_Item, Strings.ArtifactOptionsPage_ComboBoxCheckChannels_OnlyEEG_Item, Strings.ArtifactOptionsPage_ComboBoxCheckChannels_OnlyPoly_Item });
			comboBoxCheckChannels.SelectedIndexChanged += delegate { Changed(); };
			AddControl(Row(Strings.ArtifactOptionsPage_ComboBoxCheckChannels_LabelText, comboBoxCheckChannels));

			AddControl(Caption(Strings.ArtifactOptionsPage_sepAmplitude_Text));
			// The order of these calls is the on-screen order of the three method groups.
			AddMethod(MethodType.Amplitude, Strings.ArtifactOptionsPage_CheckBoxAmplitudeThreshold_Text, Strings.ArtifactOptionsPage_numericUpDownAmplitudeThreshold_Text, false);
			AddMethod(MethodType.SlowWaves, Strings.ArtifactOptionsPage_CheckBoxSlowWaves_Text, Strings.ArtifactOptionsPage_numericUpDownSlowWavesThreshold_Text, true);
			AddMethod(MethodType.FastWaves, Strings.ArtifactOptionsPage_CheckBoxFastWaves_Text, Strings.ArtifactOptionsPage_numericUpDownFastWavesThreshold_Text, true);

			AddControl(Caption(Strings.ArtifactOptionsPage_sepMisc_Text));
			AddControl(Row(Strings.ArtifactOptionsPage_NumericUpDownIntervalBefore_LabelText, numericIntervalBefore));
			AddControl(Row(Strings.ArtifactOptionsPage_NumericUpDownIntervalAfter_LabelText, numericIntervalAfter));
			AddControl(Check(checkBoxClearPrevious, Strings.ArtifactOptionsPage_CheckBoxClearPrevious_Text));
			AddControl(Check(checkBoxArtifactCollapse, Strings.ArtifactOptionsPage_CheckBoxArtifactCollapse_Text));
			numericIntervalBefore.ValueChanged += delegate { Changed(); };
			numericIntervalAfter.ValueChanged += delegate { Changed(); };

			Controls.Add(tableLayoutPanelMain);
		}

		public override TableLayoutPanel GetTableLayoutPanel()
		{
			return tableLayoutPanelMain;
		}

		private void AddMethod(MethodType type, string Text, string ThresholdText, bool Band)
		{
			// Index into the per-method arrays: the checkbox and threshold are made for every
			// method, the band pair only when Band is set.
			int i = (int)type;
			checkBoxMethod[i] = new CheckBox();
			AddControl(Check(checkBoxMethod[i], Text));
			// Every method's threshold shares the amplitude edge limits.
			numericThreshold[i] = Numeric(ArtifactDetectionMethod.AmplitudeEdgeMin, ArtifactDetectionMethod.AmplitudeEdgeMax);
			numericThreshold[i].ValueChanged += delegate { Changed(); };
			AddControl(Row(ThresholdText, numericThreshold[i]));
			if (!Band)
				return;
			numericFreqFrom[i] = Numeric(ArtifactDetectionFirParameters.FreqMin, ArtifactDetectionFirParameters.FreqMax);
			numericFreqTo[i] = Numeric(ArtifactDetectionFirParameters.FreqMin, ArtifactDetectionFirParameters.FreqMax);
			numericFreqFrom[i].ValueChanged += delegate { Changed(); };
			numericFreqTo[i].ValueChanged += delegate { Changed(); };
			AddControl(Row(Strings.ArtifactOptionsPage_NumericUpDownFreqFrom_LabelText, numericFreqFrom[i]));
			AddControl(Row(Strings.ArtifactOptionsPage_NumericUpDownFreqTo_LabelText, numericFreqTo[i]));
		}

		public override void InitializePage()
		{
			// Raised while the stored values go into the controls, and lowered in finally even
			// when a setter throws.
			ControlsUpdating = true;
			try
			{
				ArtifactDetectionParameters pars = AppSharedData.conf.ProcCalcPar.ArtDetect;
				// IndexOf gives -1 for a channel set missing from ChannelSets; Math.Max turns it
				// into 0, the all-channels item.
				comboBoxCheckChannels.SelectedIndex = Math.Max(0, Array.IndexOf(ChannelSets, pars.ChannelTypeSet));
				for (int i = 0; i < checkBoxMethod.Length; i++)
				{
					// A method the parameters do not hold leaves its controls untouched.
					ArtifactDetectionMethod method = pars.GetMethod((MethodType)i);
					if (method == null)
						continue;
					checkBoxMethod[i].Checked = method.Enabled;
					// Clamped because NumericUpDown.Value throws for a value outside Minimum and
					// Maximum: an edge above the maximum shows as the maximum.
					numericThreshold[i].Value = Math.Max(numericThreshold[i].Minimum, Math.Min(numericThreshold[i].Maximum, method.AmplitudeEdge));
					if (numericFreqFrom[i] != null && method.FirParams != null)
					{
						numericFreqFrom[i].Value = (decimal)method.FirParams.LowFreq;
						numericFreqTo[i].Value = (decimal)method.FirParams.HighFreq;
					}
					// The before and after intervals have one pair of controls, so they are loaded
					// from the amplitude method alone.
					if (i == (int)MethodType.Amplitude)
					{
						numericIntervalBefore.Value = Math.Min(numericIntervalBefore.Maximum, method.IntervalBefore_msec);
						numericIntervalAfter.Value = Math.Min(numericIntervalAfter.Maximum, method.IntervalAfter_msec);
					}
				}
				checkBoxClearPrevious.Checked = pars.ClearPrevious;
				checkBoxArtifactCollapse.Checked = pars.Collapse_Auto;
			}
			finally
			{
				ControlsUpdating = false;
			}
		}

		public override void TuneView()
		{
		}

		/// <summary>A band whose lower edge is not below its upper edge is refused.</summary>
		public override bool CanLeave(bool CancelSequence)
		{
			// Cancelling leaves without checks; otherwise the slow band is checked before the fast
			// one, and the first failure shows its message and keeps the page open.
			if (CancelSequence)
				return true;
			if (!BandValid(MethodType.SlowWaves))
			{
				MessageBox.Show(this, Strings.ArtifactOptionsPage_SlowWaveFreqRangeErr_Msg);
				return false;
			}
			if (!BandValid(MethodType.FastWaves))
			{
				MessageBox.Show(this, Strings.ArtifactOptionsPage_FastWaveFreqRangeErr_Msg);
				return false;
			}
			return base.CanLeave(CancelSequence);
		}

		private bool BandValid(MethodType type)
		{
			int i = (int)type;
			// An unchecked method passes whatever its band; a checked one needs From strictly
			// below To, so 8 to 8 is refused. This is called only for the band methods, whose band
			// controls exist.
			return !checkBoxMethod[i].Checked || numericFreqFrom[i].Value < numericFreqTo[i].Value;
		}

		public override void SaveConfigParameters()
		{
			ArtifactDetectionParameters pars = AppSharedData.conf.ProcCalcPar.ArtDetect;
			// With nothing selected, SelectedIndex is -1, which is clamped to 0, the all-channels
			// set.
			pars.ChannelTypeSet = ChannelSets[Math.Max(0, comboBoxCheckChannels.SelectedIndex)];
			for (int i = 0; i < checkBoxMethod.Length; i++)
			{
				ArtifactDetectionMethod method = pars.GetMethod((MethodType)i);
				if (method == null)
					continue;
				method.Enabled = checkBoxMethod[i].Checked;
				method.AmplitudeEdge = (int)numericThreshold[i].Value;
				if (numericFreqFrom[i] != null && method.FirParams != null)
				{
					method.FirParams.LowFreq = (double)numericFreqFrom[i].Value;
					method.FirParams.HighFreq = (double)numericFreqTo[i].Value;
				}
				// Every method gets the same before and after intervals, matching the single pair
				// of controls loaded from the amplitude method.
				method.IntervalBefore_msec = (int)numericIntervalBefore.Value;
				method.IntervalAfter_msec = (int)numericIntervalAfter.Value;
			}
			pars.ClearPrevious = checkBoxClearPrevious.Checked;
			pars.Collapse_Auto = checkBoxArtifactCollapse.Checked;
			// The parameters are validated after all fields are written, and Artifacts is added to
			// the shared update scope before the base save.
			pars.Validate();
			AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.Artifacts;
			base.SaveConfigParameters();
		}

		private void Changed()
		{
			// Edits report a parameter change unless interaction is suspended.
			if (!InteractionSuspended)
				EditChanged(PageEditLevel.ParametersChanged);
		}

		private void AddControl(Control control)
		{
			tableLayoutPanelMain.Controls.Add(control, 0, tableLayoutPanelMain.RowCount++);
		}

		private Label Caption(string Text)
		{
			Label label = new Label();
			label.Text = Text;
			label.AutoSize = true;
			label.Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
			return label;
		}

		private static Control Row(string Text, Control control)
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.AutoSize = true;
			Label label = new Label();
			label.Text = Text;
			label.AutoSize = true;
			panel.Controls.Add(label);
			panel.Controls.Add(control);
			return panel;
		}

		private Control Check(CheckBox check, string Text)
		{
			check.Text = Text;
			check.AutoSize = true;
			check.CheckedChanged += delegate { Changed(); };
			return check;
		}

		/// <summary>
		/// Makes a whole-number spin box over Min to Max, with the double limits converted to
		/// decimal.
		/// </summary>
		private static NumericUpDown Numeric(double Min, double Max)
		{
			NumericUpDown numeric = new NumericUpDown();
			numeric.Minimum = (decimal)Min;
			numeric.Maximum = (decimal)Max;
			numeric.DecimalPlaces = 0;
			return numeric;
		}
	}
}
