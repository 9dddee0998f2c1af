namespace Ralvidor.CommonData
{
    [System.Flags]
    public enum SessionAuthorizationFlags
    {
        DataGuaranteedUnchanged = 0,
        EEGInputBlocked = 1 << 0,
        EEGReadStateChecked = 1 << 1,
    }
}
