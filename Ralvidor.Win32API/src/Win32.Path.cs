namespace Ralvidor.Win32API
{
    /// <summary>
    /// Path texts shortened for display.
    /// </summary>
    public static partial class Win32
    {
        /// <summary>
        /// Shortens a path to at most MaxChars characters by putting "..." in place of its middle;
        /// the file name is kept whole as long as it fits.
        /// </summary>
        public static string CompactPath(string Path, int MaxChars)
        {
            const string Ellipsis = "...";
            if (Path == null || Path.Length <= MaxChars)
                return Path;
            if (MaxChars <= Ellipsis.Length)
                return Path.Substring(0, System.Math.Max(MaxChars, 0));
            int slash = Path.LastIndexOfAny(new[] { '\\', '/' });
            string name = slash >= 0 ? Path.Substring(slash) : Path;
            if (name.Length + Ellipsis.Length >= MaxChars)
                return Ellipsis + name.Substring(name.Length - (MaxChars - Ellipsis.Length));
            return Path.Substring(0, MaxChars - Ellipsis.Length - name.Length) + Ellipsis + name;
        }
    }
}
