namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which speed changes the current view allows.
    /// </summary>
    [System.Flags]
    public enum SpeedModePermissions : uint
    {
        None = 0,
        AllowSpeedChange = 1,
        AllowViewScroll = 2,
        All = 3,
        SignalArtefactBaseView = 4,
    }
}
