namespace Ralvidor.ObsaNor
{
    /// <summary>Values of a view channel's Display.</summary>
    public static class DisplayMode
    {
        public const int DISPLAY_NOT = 0;
    }
}
