namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which side of the edge a biofeedback test trains: the value raised above it or held below it.
    /// </summary>
    public enum BioTrackingMode
    {
        ABOVE = 0,
        Above = ABOVE,
        MainGaugeValueRaise = ABOVE,

        BELOW = 1,
        Below = BELOW,
        InverseTraking = BELOW,
    }
}
