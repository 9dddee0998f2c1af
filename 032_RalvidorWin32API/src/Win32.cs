namespace Ralvidor.Win32API
{
    /// <summary>
    /// Wrapper of Windows API declarations and constants.
    /// </summary>
    public static partial class Win32
    {
        /// <summary>Virtual-key codes.</summary>
        public static class VK
        {
            public const int F12 = 0x7B;
            public const int L = 0x4C;
            public const int W = 0x57;
        }
    }
}
