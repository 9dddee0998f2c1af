namespace Ralvidor.Hardware
{
    /// <summary>
    /// Result of switching the impedance recording mode.
    /// </summary>
    public enum SwitchImpedanceResult
    {
        Success = 0,
        NotChanged = 1,
    }
}
