using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the amplitude-integrated EEG trend.</summary>
    [Serializable]
    public class TrendAEEGCalculationParameters : TrendShredderCalculationParameters
    {

        public TrendAEEGCalculationParameters()
        {
        }

        public TrendAEEGCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
