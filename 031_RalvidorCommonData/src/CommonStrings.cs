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

        public static string Artifact
        {
            get { return "Artifact"; }
        }
    }
}
