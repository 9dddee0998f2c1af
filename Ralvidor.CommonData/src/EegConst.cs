namespace Ralvidor.CommonData
{
    /// <summary>Constants of the EEG applications.</summary>
    public static class EegConst
    {
        /// <summary>Big steps of a value ruler, 1-2-5 in each decade, from a thousandth up.</summary>
        public static readonly double[] ValueRulerStretch =
        {
            0.001, 0.002, 0.005, 0.01, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, 10, 20, 50, 100, 200, 500,
            1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000,
        };

        /// <summary>The impedances (kOhm) the impedance scale marks; the first is its foot, not marked.</summary>
        public static readonly double[] DisplayedImpedances = { 0, 2.5, 5, 10, 20, 40, 60, 100 };

        /// <summary>The custom colours of the colour dialogs, kept while the program runs.</summary>
        public static int[] customColors;

        /// <summary>Background of a window that shows no session.</summary>
        public static readonly System.Drawing.Color WindowNoSessionColor = System.Drawing.SystemColors.AppWorkspace;

        /// <summary>Background of a window that shows an error state.</summary>
        public static readonly System.Drawing.Color WindowErrorColor = System.Drawing.Color.FromArgb(255, 204, 204);

        /// <summary>The line naming the application that wrote a document, e.g. "EEGStudio 9.1".</summary>
        public static string GetApplicationDescription(string AppName, string AppVersion)
        {
            return string.IsNullOrEmpty(AppVersion) ? AppName : AppName + " " + AppVersion;
        }
    }
}
