namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Forced is the first member and so equals 0, which makes it the value of an unset source.
    /// </summary>
    public enum ElectrodeHardwareFlagsSource
    {
        Forced,
        PrepareInputStart,
        PrepareInputStop,
        Event,
        Start
    }
}
