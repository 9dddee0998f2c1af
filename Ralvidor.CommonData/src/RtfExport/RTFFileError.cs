namespace Ralvidor.CommonData.RtfExport
{
    /// <summary>First error an RTF writer met.</summary>
    public enum RTFFileError
    {
        OK = 0,
        Ok = OK,
        OpenFile,
        WriteFile,
        CloseFile,
        ImageConvertionFailure,
    }
}
