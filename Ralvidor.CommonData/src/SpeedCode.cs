namespace Ralvidor.CommonData
{
    /// <summary>
    /// Plot speed: a time stretch factor, or (Sweep bit) a sweep of the given seconds a screen.
    /// </summary>
    public enum SpeedCode
    {
        None = 0,
        x0_125 = 1,
        x0_25 = 2,
        x0_5 = 3,
        x1 = 4,
        x2 = 5,
        x4 = 6,
        x8 = 7,
        x10 = 8,
        x16 = 9,
        xWTD = 10,
        Sweep = 0x100,
        x0_5_s = 0x101,
        /// <summary>The speed taken when none is chosen.</summary>
        SPD = x1,
    }
}
