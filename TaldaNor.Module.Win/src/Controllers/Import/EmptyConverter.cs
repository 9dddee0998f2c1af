using Nostrum.XDynamicModule;

namespace TaldaNor.Module.Win.Controllers.Import
{
    /// <summary>
    /// The converter used when no module converts to .garlara: it supports no format and converts
    /// nothing, so files are imported as they are.
    /// </summary>
    public class EmptyConverter : IConverterModule
    {
        public void Setup() { }

        public bool IsSupportedFormat(string FileName) { return false; }

        public string Convert(string fileName) { return string.Empty; }

        public void CleanUp() { }
    }
}
