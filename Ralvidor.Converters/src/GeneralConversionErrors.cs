using Ralvidor.Essentials;

namespace Ralvidor.Converters
{
    /// <summary>
    /// Errors any import or export can end with; each stands for the program's error code of the
    /// same meaning, to which the converters cast it.
    /// </summary>
    public enum GeneralConversionErrors : uint
    {
        SourceFileNotFound = EEG9ErrorCode.ErrFileOpen,
        CorruptedDataFile = EEG9ErrorCode.CorruptedDataFile,
    }
}
