using System.Collections.Generic;

namespace TaldaNor.Configuration {
    /// <summary>
    /// The databases the program has opened; ForceChange asks for a choice at the next start.
    /// </summary>
    public class DatabasesList {
        public List<DatabasesListItem> Databases { get; set; } = new List<DatabasesListItem>();
        public bool ForceChange { get; set; }
    }
}
