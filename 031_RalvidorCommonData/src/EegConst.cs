namespace Ralvidor.CommonData
{
    /// <summary>Constants of the EEG applications.</summary>
    public static class EegConst
    {
        /// <summary>The line naming the application that wrote a document, e.g. "EEGStudio 9.1".</summary>
        public static string GetApplicationDescription(string AppName, string AppVersion)
        {
            return string.IsNullOrEmpty(AppVersion) ? AppName : AppName + " " + AppVersion;
        }
    }
}
