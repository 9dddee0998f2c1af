using System.Xml.Serialization;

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
        // Files offered for import, by their first bytes or extension (ImportBase.GetFileType).
        Undefined = 14,
        Unsupported = 15,
        CloudRawEEG = 16,
        CloudRec = 17,
        MDFF = 18,
        SmartEEG = 19,
        FirmwarePackage = 20,
        // The same kinds under the names other callers give them; settings files keep the first names.
        [XmlIgnore] Nul = Undefined,
        [XmlIgnore] Unknown = Unsupported,
        [XmlIgnore] ReadFile4 = CloudRawEEG,
        [XmlIgnore] GARLARA8 = CloudRec,
        [XmlIgnore] ExportFormat = MDFF,
        [XmlIgnore] RawEEG9 = SmartEEG,
        [XmlIgnore] ObsaNorZIP = FirmwarePackage,
        [XmlIgnore] EDF = Foreign_EDF,
        [XmlIgnore] EDFFormat = Foreign_EDF,
        [XmlIgnore] Binary = BinaryRalvidor,
        [XmlIgnore] BrainLoc = Foreign_BrainLoc,
        [XmlIgnore] DICOM = Dicom,
        [XmlIgnore] InTest = Test,
        [XmlIgnore] Loreta = LORETA,
        [XmlIgnore] SLoreta = SLORETA,
        [XmlIgnore] Text = TXT,
        [XmlIgnore] Video = VideoCompressedMkv,
        [XmlIgnore] WinEEG = Foreign_WinEEG,
        [XmlIgnore] WinHRV = Foreign_WinHRV,
    }
}
