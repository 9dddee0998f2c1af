namespace TaldaNor.Configuration {
    public class DatabasesListItem {
        public string Name { get; set; }
        public string FileName { get; set; }
        public string Comment { get; set; }
        public bool IsActive { get; set; }
        public ulong TotalSize { get; set; }
        public ConnectionType ConnectionType { get; set; }
    }
}
