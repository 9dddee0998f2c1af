using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of a trend that follows a signal's value: what counts as a change, and when a gap breaks the curve.</summary>
    [Serializable]
    public class TrendChaserCalculationParameters : TrendCalculationParameters
    {
        public ZeroValueMode ZeroValueMode = ZeroValueMode.None;
        public double Sensitivity = 0.01;
        /// <summary>Milliseconds without a value after which the curve is broken.</summary>
        public int ChaseBreakerMilliseconds = 5000;

        public TrendChaserCalculationParameters()
        {
        }

        public TrendChaserCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }

        public override void Validate()
        {
            base.Validate();
            if (Sensitivity < 0) Sensitivity = 0;
            if (ChaseBreakerMilliseconds < 0) ChaseBreakerMilliseconds = 0;
        }

        /// <summary>Samples of the break interval; the whole record is one curve outside view mode.</summary>
        public long GetChaseBreakerTicks_(int SamplingFrequency, bool ViewMode)
        {
            if (!ViewMode) return long.MaxValue;
            return (long)ChaseBreakerMilliseconds * SamplingFrequency / 1000;
        }
    }
}
