/*
 * Options page for the sensitivity value of each index calculation mode. The constructor maps each
 * IndicesMode value, cast to int, to its spin control. The same integer indexes the shared
 * configuration's Sensitivity array. InitializePage copies the stored values into the spins,
 * clamped to the spin range. SaveConfigParameters writes them back and marks indices for
 * recalculation. TuneView scales the page for DPI once and applies the localized text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	internal partial class IndexOptionsPage : ParametersPageBase
	{
	    public IndexOptionsPage(ApplicationOptionsDlg AppOptDlg)
             : base(AppOptDlg, false)
		{
			InitializeComponent();
            // The keys are the integer mode values, which are also the positions in
            // IndicesCalc.Sensitivity.
            calcModeSpins.Clear();
		    calcModeSpins.Add(((int)Ralvidor.Parameters.IndicesMode.ZeroCross), numericUpDownZeroCross);
            calcModeSpins.Add(((int)Ralvidor.Parameters.IndicesMode.Extremes), numericUpDownExtremums);
            ProcessControls(this);
		}

        private Dictionary<int, NumericUpDownExt> calcModeSpins = new Dictionary<int, NumericUpDownExt>();

        public override void InitializePage()
        {
		    // These limits replace the designer maximum of 1000, and they are set before the load
		    // loop so the clamping below uses them.
		    numericUpDownZeroCross.Minimum = 0;
            numericUpDownZeroCross.Maximum = 50;
            numericUpDownExtremums.Minimum = 0;
            numericUpDownExtremums.Maximum = 50;

            foreach (IndicesMode mode in Enum.GetValues(typeof(IndicesMode)))
            {
                // Modes whose index lies past the end of the Sensitivity array are skipped, and
                // their spins keep their current values.
                if ((int)mode >= AppSharedData.conf.ProcCalcPar.IndicesCalc.Sensitivity.Length)
                {
                    continue;
                }

                var value = (decimal)AppSharedData.conf.ProcCalcPar.IndicesCalc.Sensitivity[(int)mode];
                NumericUpDownExt spin;

                if (calcModeSpins.TryGetValue(((int)mode), out spin))
                {
                    // Stored values are clamped into the spin range. With Minimum 0 and Maximum
                    // 50, a stored 75 loads as 50, a stored -1 loads as 0, and 12.5 loads
                    // unchanged.
                    if (value <= spin.Maximum && value >= spin.Minimum)
                    {
                        spin.Value = value;
                    }
                    else if (value >= spin.Maximum)
                    {
                        spin.Value = spin.Maximum;
                    }
                    else
                    {
                        spin.Value = spin.Minimum;
                    }
                }
            }

            SetSpinsEnable();
        }

		public override void SaveConfigParameters()
		{
            foreach (IndicesMode mode in Enum.GetValues(typeof(IndicesMode)))
            {
                NumericUpDownExt spin;

                // Only modes that have both a slot in the array and a mapped spin are written, so
                // other array entries stay as they were.
                if ((int)mode < AppSharedData.conf.ProcCalcPar.IndicesCalc.Sensitivity.Length && calcModeSpins.TryGetValue(((int)mode), out spin))
                {
                    AppSharedData.conf.ProcCalcPar.IndicesCalc.Sensitivity[(int)mode] = (double)spin.Value;
                }
            }            

            // The OR adds Indices to the pending update scope and keeps any flags already set
            // there.
            AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.Indices;
		}

		public override void TuneView()
		{
			this.SuspendLayout();

			try
			{
				// PageScaled keeps repeated TuneView calls from scaling the page for DPI more than
				// once.
				if (!PageScaled)
				{
					SizingAndSpacing.ScaleFormDpi(this);
					PageScaled = true;
				}

			    this.numericUpDownExtremums.UpdateText();
                this.numericUpDownZeroCross.UpdateText();

				Localize();
                
				// Label widths are set after Localize because the new text determines how wide
				// each label must be.
				SizingAndSpacing.SetLabelWidth(labelZeroCrossMode, true);
				SizingAndSpacing.SetLabelWidth(labelExtremumsMode, true);
                SizingAndSpacing.SetLabelWidth(labelZeroCrossSens, true);
                SizingAndSpacing.SetLabelWidth(labelExtremumsSens, true);
                
			} finally
			{
				// Running this in finally resumes layout even if scaling or localization throws.
				this.ResumeLayout(false);
			}
		}

		private void Localize()
		{
			labelCaption.Text = Strings.IndexOptionsPage_Caption;
			separatorCalcMode.Text = Strings.IndexOptionsPage_separatorCalcMode_Text;
			// Forces the separator to repaint with its new caption.
			separatorCalcMode.Invalidate();
			labelZeroCrossMode.Text = Strings.IndexOptionsPage_radioButtonZeroCross_Text;
			labelExtremumsMode.Text = Strings.IndexOptionsPage_radioButtonExtremes_Text;
            labelZeroCrossSens.Text = Strings.IndexOptionsPage_Sens_Text;
            labelExtremumsSens.Text = Strings.IndexOptionsPage_Sens_Text;
            numericUpDownZeroCross.ScreenTip.Text = Strings.IndexOptionsPage_spinZeroCross_Tip;
            numericUpDownExtremums.ScreenTip.Text = Strings.IndexOptionsPage_spinExtremes_Tip;
		}

        private void radioButtonCalcMode_CheckedChanged(object sender, EventArgs e)
        {
            SetSpinsEnable();
        }

        private void SetSpinsEnable()
        {

        }
    }
}
