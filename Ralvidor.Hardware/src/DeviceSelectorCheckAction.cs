namespace Ralvidor.Hardware
{
    /// <summary>
    /// How the device selector changes the check marks of its items; a flag set.
    /// </summary>
    [System.Flags]
    public enum DeviceSelectorCheckAction
    {
        None = 0x0,
        NoChanges = 0x0,
        Check = 0x1,
        UnCheck = 0x2,
        ToggleChecked = 0x4,
        CheckExclusive = 0x8,
        ForceToDefault = 0x10,
        RollOver = 0x20,
        ForcedCheckToLast = 0x40,
        SetEnabled = 0x80,
        AllCompatibles = 0x100,
    }
}
