using System;

namespace Ralvidor.CommonData
{
    /// <summary>State flags of a column (band, measure) of a processing table.</summary>
    [Flags]
    public enum ColumnEnabledState
    {
        NONE = 0,
        Enable = 1 << 0,
        Enabled = Enable,
        // A band used (the band grid's tick): in every place, as the library's bands ("11111111").
        Used = 0xFF,
        EnabledChecked = 1 << 1,
        MAP = 1 << 3,
        NUMERIC = 1 << 4,
        // The measurement window's measures shown: in its table and as its maps.
        CENTRAL = MAP | NUMERIC,
        VALIDATED = 1 << 5,
        REGISTERED = 1 << 6,
        PatientDataBlock = 1 << 7,
        DefaultAvailability = Enable | EnabledChecked,
        IsValid = VALIDATED,
        DescriptionEnabled = 1 << 8,
        IsVariable = 1 << 9,
        Unused = NONE,
    }
}
