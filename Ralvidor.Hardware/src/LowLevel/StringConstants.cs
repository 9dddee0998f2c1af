namespace Ralvidor.Hardware.LowLevel
{
    /// <summary>
    /// Names of the program's own native libraries.
    /// </summary>
    public static class StringConstants
    {
        /// <summary>The EEG filter libraries whose versions the system information lists.</summary>
        public static class RalvidorDLL
        {
            public const string NewEEGfilter = "NewEEGfilter.dll";
            public const string Eeg2021 = "Eeg2021.dll";
        }
    }
}
