namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// A plug-in that converts examination files to .garlara.
    /// </summary>
    public interface IConverterModule
    {
        void Setup();

        bool IsSupportedFormat(string FileName);

        /// <summary>Answers the converted file's name, or an empty string on failure.</summary>
        string Convert(string fileName);

        void CleanUp();
    }
}
