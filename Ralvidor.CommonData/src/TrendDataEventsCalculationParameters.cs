/*
 * Calculation settings that add no fields to TrendCalculationParameters; they are built empty or
 * with a TrendKind passed to the base.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the marked events trend.</summary>
    [Serializable]
    public class TrendDataEventsCalculationParameters : TrendCalculationParameters
    {

        public TrendDataEventsCalculationParameters()
        {
        }

        public TrendDataEventsCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
