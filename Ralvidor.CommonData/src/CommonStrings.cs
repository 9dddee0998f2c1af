/*
 * Holds the program's fixed English interface texts, each behind a static read-only property whose
 * getter returns the same literal on every call. A few texts are composite format strings with
 * numbered placeholders to be filled through string.Format. Several are bare unit symbols or
 * metric prefixes that a caller joins, so Kilo plus Ohm gives "kOhm" and Milli plus Volt gives
 * "mV".
 */
namespace Ralvidor.CommonData
{
    /// <summary>
    /// Short texts shared by the user interface.
    /// </summary>
    public static class CommonStrings
    {
        public static string Monitoring
        {
            get { return "Monitoring"; }
        }

        public static string MemoryCardRecording
        {
            get { return "Memory card recording"; }
        }

        public static string Simulation
        {
            get { return "Simulation"; }
        }

        public static string ToolTipMarkers
        {
            get { return "Markers"; }
        }

        public static string ToolTipCombH
        {
            get { return "Comb"; }
        }

        public static string ToolTipMeasure
        {
            get { return "Measure"; }
        }

        public static string ToolTipScan
        {
            get { return "Scan"; }
        }

        /// <summary>
        /// Text for a scan that finds nothing, the counterpart of ToolTipScan above.
        /// </summary>
        public static string ToolTipScan_None
        {
            get { return "Nothing found"; }
        }

        public static string Herz
        {
            get { return "Hz"; }
        }

        public static string Epoch
        {
            get { return "Epoch"; }
        }

        public static string Artifact
        {
            get { return "Artifact"; }
        }

        public static string Interval_Start
        {
            get { return "Start"; }
        }

        public static string Interval_Stop
        {
            get { return "Stop"; }
        }

        public static string Common_Cancel
        {
            get { return "Cancel"; }
        }

        public static string Common_OK
        {
            get { return "OK"; }
        }

        /// <summary>
        /// Unit symbol for seconds, which joins with a prefix like the others: Milli plus Sec gives
        /// "ms".
        /// </summary>
        public static string Sec
        {
            get { return "s"; }
        }

        public static string Common_Close
        {
            get { return "Close"; }
        }

        public static string Ohm
        {
            get { return "Ohm"; }
        }

        /// <summary>
        /// A prefix only, with no unit of its own: Kilo plus Herz gives "kHz".
        /// </summary>
        public static string Kilo
        {
            get { return "k"; }
        }

        public static string Milli
        {
            get { return "m"; }
        }

        public static string Common_Quit
        {
            get { return "Quit"; }
        }

        public static string Common_Apply
        {
            get { return "Apply"; }
        }

        /// <summary>
        /// Description text only, with no wildcard pattern such as *.* in it, so any file filter
        /// built from it must add its own pattern.
        /// </summary>
        public static string Common_AllFiles_Mask
        {
            get { return "All files"; }
        }

        /// <summary>
        /// Composite format string whose placeholder 0 takes a number:
        /// string.Format(TrendScale_CMPerHour, 30) yields "30 cm/h".
        /// </summary>
        public static string TrendScale_CMPerHour
        {
            get { return "{0} cm/h"; }
        }

        public static string Pat_UnknownPatient
        {
            get { return "Unknown patient"; }
        }

        public static string Pat_UnknownAge
        {
            get { return "Unknown age"; }
        }

        public static string Common_AllSupportedFiles_Mask
        {
            get { return "All supported files"; }
        }

        /// <summary>
        /// Placeholder 0 takes a time text, so passing "10 s" yields "10 s/cm". Any literal brace
        /// added to this text must be doubled, or string.Format throws.
        /// </summary>
        public static string TrendScale_TimePerCM
        {
            get { return "{0}/cm"; }
        }

        public static string Param_Notch
        {
            get { return "Notch"; }
        }

        public static string None
        {
            get { return "None"; }
        }

        public static string Error
        {
            get { return "Error"; }
        }

        public static string Common_Yes
        {
            get { return "Yes"; }
        }

        public static string Common_No
        {
            get { return "No"; }
        }

        public static string Common_CopyToClipboard
        {
            get { return "Copy to clipboard"; }
        }

        public static string Volt
        {
            get { return "V"; }
        }

        /// <summary>
        /// Placeholder 0 must be supplied: string.Format with no argument for it throws
        /// FormatException.
        /// </summary>
        public static string Progress_Passed
        {
            get { return "Passed: {0}"; }
        }

        public static string Progress_Left
        {
            get { return "Left: {0}"; }
        }

        /// <summary>
        /// Needs two arguments in order, the current page and then the total:
        /// string.Format(PrintPages, 2, 5) yields "Page 2 of 5", and passing only one throws
        /// FormatException.
        /// </summary>
        public static string PrintPages
        {
            get { return "Page {0} of {1}"; }
        }

        public static string Pause
        {
            get { return "Pause"; }
        }

        public static string Param_Speed
        {
            get { return "Speed"; }
        }

        /// <summary>
        /// Abbreviated form of Param_Sensitivity below. LFF and HFF pair with their long forms in
        /// the same way.
        /// </summary>
        public static string Param_Sensitivity_Short
        {
            get { return "Sens."; }
        }

        public static string Param_Sensitivity
        {
            get { return "Sensitivity"; }
        }

        public static string Param_LFF_Short
        {
            get { return "LFF"; }
        }

        public static string Param_LFF
        {
            get { return "Low frequency filter"; }
        }

        public static string Param_HFF_Short
        {
            get { return "HFF"; }
        }

        public static string Param_HFF
        {
            get { return "High frequency filter"; }
        }

        /// <summary>
        /// Unlike the other short forms, BF has no long form in this class.
        /// </summary>
        public static string Param_BandFilter_Short
        {
            get { return "BF"; }
        }

        /// <summary>
        /// Holds the micro sign as a non-ASCII character, so this source file's encoding must keep
        /// it intact; Micro plus Volt gives "µV".
        /// </summary>
        public static string Micro
        {
            get { return "µ"; }
        }

        public static string Inch
        {
            get { return "inch"; }
        }

        public static string Common_TestSignal
        {
            get { return "Test signal"; }
        }

        public static string Common_Prev
        {
            get { return "Previous"; }
        }

        public static string Common_Next
        {
            get { return "Next"; }
        }

        public static string Common_Continue
        {
            get { return "Continue"; }
        }

        public static string Comment_Label
        {
            get { return "Comment"; }
        }

        public static string Cm
        {
            get { return "cm"; }
        }
    }
}
