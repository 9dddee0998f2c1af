/*
 * Chaser trend settings with no fields of their own; both constructors only call the base, and the
 * second passes the trend kind on.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the battery trend.</summary>
    [Serializable]
    public class TrendBatteryCalculationParameters : TrendChaserCalculationParameters
    {

        public TrendBatteryCalculationParameters()
        {
        }

        public TrendBatteryCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
