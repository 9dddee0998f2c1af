namespace TaldaNor.Configuration {
    /// <summary>
    /// Settings of the program on this machine: the database in use, its file store and the
    /// office applications documents open in.
    /// </summary>
    public class AppSettings {
        public string DatabaseFile { get; set; } = string.Empty;
        public string FileStorageDirectoryAddress { get; set; } = string.Empty;
        public WriterApplication WriterApp { get; set; }
        public SpreadsheetApplication SpreadsheetApp { get; set; }
    }
}
