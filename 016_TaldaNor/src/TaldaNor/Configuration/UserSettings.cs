namespace TaldaNor.Configuration {
    /// <summary>
    /// Settings of the current user: language and how ages are written.
    /// </summary>
    public class UserSettings {
        public string Culture { get; set; } = string.Empty;
        public bool Localize { get; set; } = true;
        public AgeFormatParameters AgeFormatPars { get; set; } = new AgeFormatParameters();
    }
}
