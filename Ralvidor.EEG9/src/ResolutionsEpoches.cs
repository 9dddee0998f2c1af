namespace Ralvidor.EEG9
{
    /// <summary>
    /// The spectrum's frequency resolution, which is also its epoch index (1 Hz = 1 s, 0.5 Hz = 2 s,
    /// ...); the value is the PrecisionIndex and WindowWidthIndex the calculation takes.
    /// </summary>
    public enum ResolutionsEpoches
    {
        res_1Hz = 0,
        res_0_5Hz = 1,
        res_0_25Hz = 2,
        res_0_125Hz = 3,
        res_0_0625Hz = 4,
        // the same indexes by the epoch length (s) they stand for
        epoch1 = res_1Hz,
        epoch2 = res_0_5Hz,
        epoch4 = res_0_25Hz,
        epoch8 = res_0_125Hz,
        epoch16 = res_0_0625Hz
    }
}
