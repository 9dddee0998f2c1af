using DevExpress.ExpressApp.Utils;
using System.Xml.Serialization;

namespace TaldaNor.Configuration {
    public enum DBErrorCode {

        [XmlIgnore] None = OK,
        OK = 0x00000000,

        FileNotFound = 0x00000001,
        InvalidFileFormat = 0x00000002,
        InvalidDbFormat = 0x00000004,
        VersionNotSupported = 0x00000008,
        AccessDenied = 0x00000010,
        InvalidPathOrFileName = 0x00000020,
        SchemaCorrectionNeeded = 0x00000040,
        VersionMismatch = 0x00000080,
        NewDatabase = 0x00000100,
        UnknownError = 0x00000400,
        DatabaseFileNotFound = FileNotFound,
        DatabaseNotTaldaNor = InvalidDbFormat,
        UnableToOpenDatabase = InvalidFileFormat,
        DatabaseIsPossiblyLocked = AccessDenied,
        NeedToUpdateDatabase = SchemaCorrectionNeeded,
        AssemblyVersioinMismatch = VersionMismatch,
        Unhandled = UnknownError,
    }
}
