namespace Ralvidor.CommonData
{
    /// <summary>
    /// Power-of-ten factor of a value's units (µ, milli, ...).
    /// </summary>
    public enum UnitFactor
    {
        none = 0,
        _1 = 1,
        _100 = 2,
        Auto = 3,
        F0 = 4,
        F2 = 5,
        Fm2 = 6,
        Fm3 = 7,
        Fm4 = 8,
        Fm7 = 9,
        Micro = 10,
        Milli = 11,
        n = 12,
        OneToTenMaxValue = 13,
        µ = Micro,
        μ = Micro,
    }
}
