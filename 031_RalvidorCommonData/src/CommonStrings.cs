namespace Ralvidor.CommonData
{
    /// <summary>
    /// Short texts shared by the user interface.
    /// </summary>
    public static class CommonStrings
    {
        public static string Herz
        {
            get { return "Hz"; }
        }

        public static string Epoch
        {
            get { return "Epoch"; }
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
