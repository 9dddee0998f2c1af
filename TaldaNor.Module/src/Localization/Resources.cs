/*
 * Gives typed access to localized strings through one lazily created ResourceManager.
 */
using System.Globalization;
using System.Resources;

namespace TaldaNor.Module.Localization {
    /// <summary>
    /// The strings of Resources.resx, in the current UI culture.
    /// </summary>
    public static class Resources {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager {
            // Created on first use. The base name must match the embedded resource's name.
            get { return resourceManager ?? (resourceManager = new ResourceManager("TaldaNor.Module.Localization.Resources", typeof(Resources).Assembly)); }
        }

        public static CultureInfo Culture { get; set; }

        public static string DialogController_AcceptActionCaption_OK {
            // A null Culture makes ResourceManager use the current UI culture.
            get { return ResourceManager.GetString("DialogController_AcceptActionCaption_OK", Culture); }
        }
    }
}
