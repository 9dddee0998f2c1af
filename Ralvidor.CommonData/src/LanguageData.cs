using System;
using System.Globalization;
using System.IO;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Language-dependent settings shared by the libraries.
    /// </summary>
    public static class LanguageData
    {
        /// <summary>Sub-folder of a library that holds the items of the current UI language.</summary>
        public static string LibraryExtraFolderName = CultureInfo.CurrentUICulture.Name;

        public static string ShortDateFormat;
        /// <summary>Time offset formats; arguments are seconds, minutes, hours.</summary>
        public static string TimeOffsetFormatHMS;
        public static string TimeOffsetFormatMS;
        public static string TimeOffsetFormatS;
        /// <summary>As above without the leading zero of the top unit.</summary>
        public static string TimeOffsetFormatHMS_;
        public static string TimeOffsetFormatMS_;
        public static string TimeOffsetFormatS_;
        public static string MillisecondsSeparator;

        public static string Contacts_EmailAddressSupport;
        public static string Contacts_EmailAddressOfficial;
        public static string Contacts_WWWAddressOfficial;
        public static string Contacts_PhoneOfficial;
        public static string Contacts_FaxOfficial;

        /// <summary>Sets the invariant values, before the language-dependent ones are set.</summary>
        public static void Init(bool TestMode)
        {
            ShortDateFormat = CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern;
            TimeOffsetFormatHMS = "{2:D2}:{1:D2}:{0:D2}";
            TimeOffsetFormatMS = "{1:D2}:{0:D2}";
            TimeOffsetFormatS = "{0:D2}";
            TimeOffsetFormatHMS_ = "{2:D1}:{1:D2}:{0:D2}";
            TimeOffsetFormatMS_ = "{1:D1}:{0:D2}";
            TimeOffsetFormatS_ = "{0:D1}";
            MillisecondsSeparator = ".";
        }

        /// <summary>Culture name of a language; Default/Auto and ISC give the installed UI culture.</summary>
        public static string GetCultureID(LanguageID lang)
        {
            switch (lang)
            {
                case LanguageID.English: return "en-US";
                case LanguageID.Russian: return "ru-RU";
                case LanguageID.Ukrainian: return "uk-UA";
                case LanguageID.Bulgarian: return "bg-BG";
                case LanguageID.Polish: return "pl-PL";
                case LanguageID.French: return "fr-FR";
                case LanguageID.German: return "de-DE";
                case LanguageID.Spanish: return "es-ES";
                case LanguageID.Portugal: return "pt-PT";
                case LanguageID.Japanese: return "ja-JP";
                case LanguageID.Chineese: return "zh-CN";
                case LanguageID.BEL: return "be-BY";
                default: return CultureInfo.InstalledUICulture.Name;
            }
        }

        public static void UpdateExtraFolderName(string CultureName)
        {
            LibraryExtraFolderName = CultureName;
        }

        public static string GetLibraryExtraPath(string BasePath, bool Create, bool IncludeSeparator, bool MustExist)
        {
            string compact = null;
            return GetLibraryExtraPath(BasePath, ref compact, Create, IncludeSeparator, MustExist);
        }

        /// <summary>
        /// The language sub-folder of a library folder. CompactFolder, when null, gets the sub-folder's
        /// name relative to the library. With Create or MustExist the folder is made when missing.
        /// </summary>
        public static string GetLibraryExtraPath(string BasePath, ref string CompactFolder, bool Create, bool IncludeSeparator, bool MustExist)
        {
            if (string.IsNullOrEmpty(BasePath) || string.IsNullOrEmpty(LibraryExtraFolderName)) return null;
            if (CompactFolder == null) CompactFolder = LibraryExtraFolderName;
            string path = Path.Combine(BasePath, LibraryExtraFolderName);
            if (Create || MustExist) CommonProc.CheckPath(path, true);
            return IncludeSeparator ? CommonProc.IncludeSeparator(path) : path;
        }
    }
}
