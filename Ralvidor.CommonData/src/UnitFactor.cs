namespace Ralvidor.CommonData
{
    /// <summary>
    /// Prefix of a value's units (µ, milli, ...): the index of its row in
    /// UnitFactorConvert.UnitFactorList, which runs in steps of a thousand from femto (0) up to
    /// peta (10); row 5 is the units themselves. The F names count those steps (Fm3: three
    /// steps down, nano). Fm7 lies below the table and serves only as a bound.
    /// </summary>
    public enum UnitFactor
    {
        /// <summary>Choose the prefix from the value.</summary>
        Auto = -1000,
        Fm7 = -2,
        Fm4 = 1,
        Fm3 = 2,
        Fm2 = 3,
        F0 = 5,
        F2 = 7,
        n = Fm3,
        Micro = Fm2,
        Milli = 4,
        none = F0,
        _1 = F0,
        _100 = F2,
        OneToTenMaxValue = F0,
        µ = Micro,
        μ = Micro,
    }
}
