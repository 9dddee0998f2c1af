/*
 * Outcomes a publication reports, numbered upward from zero; Ok and NO_DATA are aliases sharing
 * the values of NoErrors and NoData, so either name compares equal.
 */
namespace Ralvidor.CommonData
{
    /// <summary>Outcome of a publication.</summary>
    public enum PublishErrorCode
    {
        NoErrors = 0,
        Ok = NoErrors,
        Aborted,
        NullPointer,
        MemoryAllocation,
        IllegalTarget,
        IllegalDataFormat,
        NoData,
        NO_DATA = NoData,
        OpenFile,
        OpenRTF,
        WriteRTF,
        CloseRTF,
        GetTempFileName,
        CopyToClipboard,
        ConvertionToSmallRTF,
        PictureError,
        NoGraphicsToPublish,
        FormRenderingFailed,
        UNKNOWN,
    }
}
