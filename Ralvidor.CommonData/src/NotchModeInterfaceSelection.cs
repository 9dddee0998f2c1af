namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which power-line notch filters the interface offers.
    /// </summary>
    [System.Flags]
    public enum NotchModeInterfaceSelection : uint
    {
        None = 0,
        Powerline50 = 1,
        Powerline60 = 2,
        Powerline50_60 = 3,
    }
}
