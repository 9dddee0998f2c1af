using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where a ruler writes its units.
    /// </summary>
    [Flags]
    public enum UnitsDisplayMode : uint
    {
        None = 0,
        Auto = 1u << 0,
        Automatic = 1u << 1,
        Beginning = 1u << 2,
        Center = 1u << 3,
        End = 1u << 4,
        PrimaryOnly = 1u << 5,
        UnitsAndValues = 1u << 6,
    }
}
