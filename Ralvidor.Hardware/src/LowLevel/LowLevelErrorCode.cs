namespace Ralvidor.Hardware.LowLevel
{
    /// <summary>
    /// The last error of a device instance of the low-level library; None and Undefined (-1) mean
    /// there is no low-level error to tell.
    /// </summary>
    public enum LowLevelErrorCode
    {
        Undefined = -1,
        None = 0,
    }
}
