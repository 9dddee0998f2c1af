/*
 * Holds fixed build constants and derives, from the repository path constant, whether this build
 * carries the "prod" marker.
 */
namespace Ralvidor.EEGStudioVersion {
    public static class EEGStudioVersion {

        public const int Day = 3;
        public const int Month = 7;
        public const int Year = 2025;

        public const string Copyright = "Copyright © Ralvidor CO Ltd. 2009-2025";
        public const string Company = "Ralvidor CO Ltd.";

        public const string MAJOR_MINOR_BUILD = "1.32.2.11527";
        public const string REPOSITORY_URL = @"file://203.0.113.10/Программирование/Repositories/EEG9-2/prod/1.32";

        public static bool IsProd {
            get {
                var url = REPOSITORY_URL;
                // Because ToLower runs before the check, "prod" in any letter case in the path
                // gives true; a blank path gives false.
                return !string.IsNullOrWhiteSpace(url) && url.ToLower().Contains("prod");
            }
        }
    }
}
