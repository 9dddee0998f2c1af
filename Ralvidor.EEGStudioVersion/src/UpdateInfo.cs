namespace EEG.Expert {
    /// <summary>
    /// The version the update check compares the server's against: this build's.
    /// </summary>
    public static class UpdateInfo {
        public const string VERSION = Ralvidor.EEGStudioVersion.EEGStudioVersion.MAJOR_MINOR_BUILD;
    }
}
