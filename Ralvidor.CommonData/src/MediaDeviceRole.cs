namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which media slot a device serves.
    /// </summary>
    public enum MediaDeviceRole
    {
        Unused = 0,
        Primary = 1,
        Secondary = 2,
        Tertiary = 3,
    }
}
