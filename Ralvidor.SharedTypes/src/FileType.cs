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
        /// <summary>None of the above (the EEGStudio plug-in, EEGStudioModule.GetFileType, takes it as undefined).</summary>
        unknown,
    }
}
