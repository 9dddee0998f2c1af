namespace Ralvidor.Hardware
{
    /// <summary>
    /// Result of a read or write exchange with a device, and the choice the user made on its error.
    /// </summary>
    public enum DeviceInterchangeIOResult
    {
        Success = 0,
        Cancel = 1,
        Timeout = 2,
        FormatFail = 3,
        ReadNowCaptionReadNow = 4,
        ReadNoneCaptionReadNone = 5,
        ReadAgainCaptionRepeat = 6,
        ReadErrorCaptionReadError = 7,
    }
}
