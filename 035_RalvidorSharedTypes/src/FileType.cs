namespace Ralvidor.SharedTypes
{
    /// <summary>
    /// Kind of a recording file, as IToGarlaraConverter tells it.
    /// </summary>
    public enum FileType
    {
        hdX,
        database,
        dwn,
        garlara,
    }
}
