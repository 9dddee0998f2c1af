namespace TaldaNor.Configuration {
    /// <summary>
    /// Settings of the current user: language and how ages are written.
    /// </summary>
    public class UserSettings {
        public string Culture { get; set; } = string.Empty;

        /// <summary>
        /// Takes the language the program has just switched to.
        /// </summary>
        public void Localize() {
            Culture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
        }

        public AgeFormatParameters AgeFormatPars { get; set; } = new AgeFormatParameters();
    }
}
