namespace Ralvidor.Hardware
{
    /// <summary>
    /// How a device's electrodes are numbered and named.
    /// </summary>
    public enum ElectrodeNumericMode
    {
        Normal = 0,
        Symbolic = 1,
        NumericNamingOnly = 2,
        NumericNamingANDOnTheHead = 3,
        OnTheHeadANDNumericNaming = 4,
        DeviceControlled = 5,
    }
}
