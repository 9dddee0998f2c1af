using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the amplitude chaser trend.</summary>
    [Serializable]
    public class TrendAmpChaserCalculationParameters : TrendCalculationParameters
    {

        public TrendAmpChaserCalculationParameters()
        {
        }

        public TrendAmpChaserCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
