namespace Ralvidor.CommonData
{
    /// <summary>
    /// File format a record is exported to or imported from.
    /// </summary>
    public enum ForeignDataFileType
    {
        None = 0,
        TXT = 1,
        CSV = 2,
        BinaryRalvidor = 3,
        Foreign_BrainLoc = 4,
        Foreign_EDF = 5,
        Foreign_WinEEG = 6,
        Foreign_WinHRV = 7,
        LORETA = 8,
        SLORETA = 9,
        GARLARA = 10,
        Test = 11,
        VideoCompressedMkv = 12,
        Dicom = 13,
    }
}
