namespace Ralvidor.EEG9
{
    /// <summary>
    /// Where a label is put: at the current point (Auto), anywhere the user picks (Somewhere), or
    /// only where the epoch is valid (EpochValid).
    /// </summary>
    public enum LabelInstallMode
    {
        Auto = 0,
        Somewhere,
        EpochValid,
    }
}
