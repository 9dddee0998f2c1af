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
    }
}
