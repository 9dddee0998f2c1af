namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// Format written on export: plain EDF, or EDF+ with an annotations channel.
    /// </summary>
    public enum EDFFormatMode
    {
        EDF = 0,
        EDFPlus = 1,
    }
}
