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
    }
}
