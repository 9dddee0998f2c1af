namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Kind of an MDFF chunk, from its four-character signature.
    /// </summary>
    public enum MDFFChunkType
    {
        Unknown = 0,
        Montage = 1,
        InputAndView = 2,
        Input = 3,
        Data = 4,
        Labels = 5,
        Patient = 6,
    }
}
