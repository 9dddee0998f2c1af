namespace Ralvidor.Hardware
{
    /// <summary>
    /// Result of reading or writing a calibration profile.
    /// </summary>
    public enum CalibrationProfileIOResult
    {
        Success = 0,
        Error = 1,
        FormatFail = 2,
        FileFormatFail = 3,
    }
}
