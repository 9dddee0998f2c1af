using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// UID numbers the montage defaults name: no UID, no referent, the EEG reference input and the two test-signal inputs (just above NOREF).
    /// </summary>
    public enum UIDTableD99
    {
        NONE = (int)UID.NOP,
        REF_NONE = (int)UID.NOREF,
        EEG_Ref = (int)UID.REF,
        Test_Ref = (int)UID.NOREF + 1,
        Text_Sort = (int)UID.NOREF + 2
    }
}
