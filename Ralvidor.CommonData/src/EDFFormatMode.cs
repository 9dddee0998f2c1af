namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// Format written on export: plain EDF, or EDF+ with an annotations channel (here, below the
    /// converters, since the EDF export settings name it).
    /// </summary>
    public enum EDFFormatMode
    {
        EDF = 0,
        EDFPlus = 1,
    }
}
