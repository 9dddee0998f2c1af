namespace Plugin.EEGStudio.Win
{
    /// <summary>
    /// Extra command-line settings read from the plug-in's configuration file.
    /// </summary>
    public class AdditionalCommandLine
    {
    }
}
