using System.Globalization;
using System.Resources;

namespace TaldaNor.Common {
    /// <summary>
    /// The strings of Resources.resx, in the current UI culture.
    /// </summary>
    public static class Resources {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager {
            get { return resourceManager ?? (resourceManager = new ResourceManager("TaldaNor.Common.Resources", typeof(Resources).Assembly)); }
        }

        public static CultureInfo Culture { get; set; }

        public static string DialogController_AcceptActionCaption {
            get { return ResourceManager.GetString("DialogController_AcceptActionCaption", Culture); }
        }

        public static string ApplicationMainWindow_DefaultCaption {
            get { return ResourceManager.GetString("ApplicationMainWindow_DefaultCaption", Culture); }
        }
        public static string SplashScreenText_Application_Start {
            get { return ResourceManager.GetString("SplashScreenText_Application_Start", Culture); }
        }

        public static string SplashScreenText_Application_SetupBegin {
            get { return ResourceManager.GetString("SplashScreenText_Application_SetupBegin", Culture); }
        }

        public static string SplashScreenText_Application_DatabaseUpdateBegin {
            get { return ResourceManager.GetString("SplashScreenText_Application_DatabaseUpdateBegin", Culture); }
        }

        public static string SplashScreenText_Application_DatabaseUpdateEnd {
            get { return ResourceManager.GetString("SplashScreenText_Application_DatabaseUpdateEnd", Culture); }
        }

        public static string SplashScreenText_Application_DatabaseCreateBegin {
            get { return ResourceManager.GetString("SplashScreenText_Application_DatabaseCreateBegin", Culture); }
        }

        public static string SplashScreenText_Application_DatabaseCreateEnd {
            get { return ResourceManager.GetString("SplashScreenText_Application_DatabaseCreateEnd", Culture); }
        }

        public static string SplashScreenText_Application_CreateBuiltInObjectsBegin {
            get { return ResourceManager.GetString("SplashScreenText_Application_CreateBuiltInObjectsBegin", Culture); }
        }

        public static string SplashScreenText_Application_CreateBuiltInObjectsEnd {
            get { return ResourceManager.GetString("SplashScreenText_Application_CreateBuiltInObjectsEnd", Culture); }
        }

        public static string ApplicationLaunchMessage {
            get { return ResourceManager.GetString("ApplicationLaunchMessage", Culture); }
        }
    }
}
