using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the biofeedback trend.</summary>
    [Serializable]
    public class TrendBFBCalculationParameters : TrendChaserCalculationParameters
    {

        public TrendBFBCalculationParameters()
        {
        }

        public TrendBFBCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
