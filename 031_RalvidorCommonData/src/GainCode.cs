namespace Ralvidor.CommonData
{
    /// <summary>
    /// Sensitivity of the EEG plot.
    /// </summary>
    public enum GainCode
    {
        None = 0,
        uV50 = 1,
        G25 = 2,
        G50 = 3,
        G75 = 4,
        G100 = 5,
        G125 = 6,
        G150 = 7,
        G175 = 8,
        G200 = 9,
        G225 = 10,
        G250 = 11,
        G275 = 12,
    }
}
