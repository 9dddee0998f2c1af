using System.Collections.Generic;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// What a plug-in shows in the host: its own entry and, where it has several, its items.
    /// </summary>
    public class ModuleInformation : ModuleItemInformation
    {
        public List<ModuleItemInformation> Items { get; set; }
    }
}
