using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// UID numbers the electrode tables name: no electrode, and the first scalp site (F3).
    /// </summary>
    public enum UIDTableD0
    {
        NONE = (int)UID.NOP,
        F3_D = (int)UID.F3
    }
}
