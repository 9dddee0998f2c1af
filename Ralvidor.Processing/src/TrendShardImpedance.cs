/*
 * Impedance trend shard that reuses the calibrated info-value processing with an impedance bank,
 * records changes above the configured sensitivity, and treats exact zeros like any other value.
 */
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
    public class TrendShardImpedance : TrendShardCalibratedInfoValue<DataBankImpedance>
    {
        public TrendShardImpedance(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
        }

        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
            var pars = CalcParams as TrendImpedanceCalculationParameters;
            if (pars != null)
            {
                // DoNotFix lets zero samples be recorded like other values.
                this.ZeroValueMode = ZeroValueMode.DoNotFix;
                this.SignalChangeSensitivity = pars.Sensitivity;
                this.DelayLineLength = 0;
            }
        }

        protected override DataBankTracedElements CreateNewBank(TrendKind kind)
        {
            return new DataBankImpedance(kind);
        }

    }
    // TrendShardImpedance
}
