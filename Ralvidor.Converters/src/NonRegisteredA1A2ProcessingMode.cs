namespace Ralvidor.Converters
{
    /// <summary>
    /// What the WinEEG export does with A1/A2 not recorded against a grounded referent.
    /// </summary>
    public enum NonRegisteredA1A2ProcessingMode
    {
        None = 0,
        Ignore = 1,
        Join = 2,
    }
}
