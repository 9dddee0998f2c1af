namespace TaldaNor.Configuration {
    public class DatabasesListItem {
        public string Name { get; set; }
        public string DatabaseFile { get; set; }
        public ConnectionType ConnectionType { get; set; }
    }
}
