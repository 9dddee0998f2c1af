using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// How UnitFactorConvert.ShowValue writes a number.
    /// </summary>
    [Flags]
    public enum UnitFormatMode
    {
        /// <summary>Up to two decimals.</summary>
        Normal = 0,
        /// <summary>Up to four decimals.</summary>
        MaxFraction = 0x1,
        /// <summary>Up to three decimals (tips).</summary>
        Internal = 0x2,
        /// <summary>Fixed-point only, never exponent notation.</summary>
        NormalExclusivelyNotation = 0x4,
        /// <summary>Fewer decimals the larger the value: none from 100, one from 10.</summary>
        DynamicFormat = 0x8,
        /// <summary>With no factor given, a value outside 1..1000 takes the engineering prefix that brings it in.</summary>
        UseEng3for1 = 0x10,
        /// <summary>One decimal (band tables of the biofeedback).</summary>
        BANDS_HORTABLE_FB = 0x20,
    }
}
