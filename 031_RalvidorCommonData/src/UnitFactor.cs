namespace Ralvidor.CommonData
{
    /// <summary>
    /// Power-of-ten factor of a value's units (µ, milli, ...): the index of its row in
    /// UnitFactorConvert.UnitFactorList, which runs from 10^5 (index 0) down to 10^-12; index 5
    /// is the units themselves (10^0). Fm7 is 10^-7, F2 10^2.
    /// </summary>
    public enum UnitFactor
    {
        /// <summary>Choose the factor from the value.</summary>
        Auto = -1,
        F2 = 3,
        F0 = 5,
        Fm2 = 7,
        Fm3 = 8,
        Fm4 = 9,
        Fm7 = 12,
        Micro = 11,
        Milli = Fm3,
        n = 14,
        none = F0,
        _1 = F0,
        _100 = F2,
        OneToTenMaxValue = F0,
        µ = Micro,
        μ = Micro,
    }
}
