namespace Ralvidor.CommonData
{
    /// <summary>The filter an amplitude envelope (aEEG) is smoothed with.</summary>
    public enum EnvelopeMode
    {
        Arbitary = 0,
        IIR = 1,
        Inflection = 2,
        Average = 3,
        AEEG_B = 4,
        AEEG_F = 5,
        AEEG_BW5 = 6,
    }
}
