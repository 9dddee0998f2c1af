namespace Ralvidor.CommonData
{
    /// <summary>
    /// Speeds the speed control offers; combined as flags.
    /// </summary>
    [System.Flags]
    public enum SpeedModeInterfaceSelectionMode : uint
    {
        None = 0,
        Speed15 = 1,
        Speed25 = 2,
        Speed30 = 4,
    }
}
