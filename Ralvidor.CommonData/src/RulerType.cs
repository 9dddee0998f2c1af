namespace Ralvidor.CommonData
{
    /// <summary>
    /// Units of the plots' time ruler.
    /// </summary>
    public enum RulerType
    {
        Seconds = 0,
        Samples = 1,
        Time = 2,
    }
}
