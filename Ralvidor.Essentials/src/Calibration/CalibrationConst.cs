namespace Ralvidor.Essentials.Calibration
{
    /// <summary>
    /// Names of the calibration files kept in the active configuration folder.
    /// </summary>
    public static class CalibrationConst
    {
        /// <summary>The device's calibration profile (the file that FindCalibrationFileDlg asks for).</summary>
        public const string _EegCalFileName = "eeg.cal";

        /// <summary>The neutral profile that a reset of the calibration reads.</summary>
        public const string _DefaultEegCalFileName = "eeg_default.cal";

        /// <summary>The extended calibration profile.</summary>
        public const string _EegCalXFileName = "eeg.calx";
    }
}
