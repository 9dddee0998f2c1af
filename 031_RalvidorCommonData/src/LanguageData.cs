using System.Globalization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Language-dependent settings shared by the libraries.
    /// </summary>
    public static class LanguageData
    {
        /// <summary>Sub-folder of a library that holds the items of the current UI language.</summary>
        public static string LibraryExtraFolderName = CultureInfo.CurrentUICulture.Name;
    }
}
