/*
 * Impedance settings adding nothing to TrendChaserCalculationParameters; they are built empty or
 * with a TrendKind handed to the base constructor.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the impedance trend.</summary>
    [Serializable]
    public class TrendImpedanceCalculationParameters : TrendChaserCalculationParameters
    {

        public TrendImpedanceCalculationParameters()
        {
        }

        public TrendImpedanceCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
