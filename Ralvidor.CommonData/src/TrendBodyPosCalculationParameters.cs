/*
 * Chaser trend settings with no fields of their own; both constructors only call the base, and the
 * second passes the trend kind on.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the body position trend.</summary>
    [Serializable]
    public class TrendBodyPosCalculationParameters : TrendChaserCalculationParameters
    {

        public TrendBodyPosCalculationParameters()
        {
        }

        public TrendBodyPosCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
