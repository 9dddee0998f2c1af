/*
 * Chaser trend settings with no fields of their own; both constructors call the base, and the
 * second passes the kind on.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the DC trend.</summary>
    [Serializable]
    public class TrendDCCalculationParameters : TrendChaserCalculationParameters
    {

        public TrendDCCalculationParameters()
        {
        }

        public TrendDCCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
