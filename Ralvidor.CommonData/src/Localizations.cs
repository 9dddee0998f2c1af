using System;
using System.Globalization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Texts written in the user's language and culture.
    /// </summary>
    public static class Localizations
    {
        /// <summary>Today's date in the current culture's long form.</summary>
        public static string GetLocalizedDate()
        {
            return DateTime.Now.ToString("D", CultureInfo.CurrentCulture);
        }
    }
}
