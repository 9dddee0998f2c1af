using System.Collections.Generic;
using System.IO;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Drives found for one recorder model.
    /// </summary>
    public class SmartBciStorageInfo
    {
        public string ModelName { get; set; }

        public string LocalPath { get; set; }

        public IEnumerable<DriveInfo> Drives { get; set; }
    }
}
