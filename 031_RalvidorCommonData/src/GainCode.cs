namespace Ralvidor.CommonData
{
    /// <summary>
    /// Sensitivity of the EEG plot.
    /// </summary>
    public enum GainCode
    {
        None = 0,
        uV50 = 1,
    }
}
