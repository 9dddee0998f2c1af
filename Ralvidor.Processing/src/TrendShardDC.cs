/*
 * Configures the calibrated info-value shard for DC trends, whose banks are DataBankDC instances.
 */
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
    public class TrendShardDC : TrendShardCalibratedInfoValue<Ralvidor.ObsaNor.DataBankDC>
    {
        //=============
        public TrendShardDC(TrendShardArrayCalculator TrendCalc, TrendKind Kind) : base(TrendCalc, Kind)
        {
        }
		//=============
		public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
			// Other parameter types leave the settings unchanged; DC parameters disable zero
			// values, take their sensitivity and use no delay line.
			if (CalcParams is TrendDCCalculationParameters TrendDCParams)
            {
				ZeroValueMode = ZeroValueMode.NoZeroValues;
				SignalChangeSensitivity = TrendDCParams.Sensitivity;
				DelayLineLength = 0;
			}
        }
        protected override DataBankTracedElements CreateNewBank(TrendKind kind)
        {
            return new DataBankDC(kind);
        }
    }
}
