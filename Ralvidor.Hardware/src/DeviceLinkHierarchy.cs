namespace Ralvidor.Hardware
{
    /// <summary>
    /// Role of a device in a linked set (HardwareInformation.HierachyCode).
    /// </summary>
    public enum DeviceLinkHierarchy
    {
        Single = 0,
        Active = 1,
        Passive = 2,
        Subordinate = 3,
    }
}
