using System;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// One menu item a plug-in offers; Data is the ExecuteCommand the item runs.
    /// </summary>
    public class ModuleItemInformation
    {
        public string Id { get; set; }

        public string Caption { get; set; }

        public string ImageName { get; set; }

        public Enum Data { get; set; }

        public bool IsActive { get; set; }
    }
}
