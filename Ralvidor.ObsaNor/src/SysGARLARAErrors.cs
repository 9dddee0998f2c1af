using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Errors of a GARLARA document (a package); each stands for the program's error code of the
    /// same meaning, to which the importers cast it.
    /// </summary>
    public enum SysGARLARAErrors : uint
    {
        Cannot_open_package = EEG9ErrorCode.FileOpenError,
    }
}
