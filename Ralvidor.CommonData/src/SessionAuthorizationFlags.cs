namespace Ralvidor.CommonData
{
    /// <summary>Authorization bits of a document's sessions.</summary>
    [System.Flags]
    public enum SessionAuthorizationFlags
    {
        DataGuaranteedUnchanged = 1 << 0,
        EEGInputBlocked = 1 << 1,
        EEGReadStateChecked = 1 << 2,
    }
}
