/*
 * Contract the host codes against for its plug-in set: lookups return IDynamicModule instances,
 * CanUnplug and Unplug address a module by name, and PostMessage and DoVerb take plain strings.
 */
using System;
using System.Collections.Generic;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// The host's plug-in manager: loads plug-in assemblies, plugs their modules and finds them by
    /// association.
    /// </summary>
    public interface IDynamicModuleManager
    {
        IEnumerable<IDynamicModule> EnumModules();

        /// <summary>
        /// type names an association kind such as "ExaminationType"; value is matched within it,
        /// for example a ModuleAssociationAttribute OID or file extension.
        /// </summary>
        IEnumerable<IDynamicModule> EnumModulesByAssociation(string type, string value);

        IDynamicModule AddModule(DBOPlugInAttribute attribute, string parameters);

        IEnumerable<string> GetModulesInformation();

        IDynamicModule GetModuleByAssociationID(Guid AttributeID);

        void LoadModule(string assemblyFile, object[] args = null);

        void SetupModuleMenu(IDynamicModule module);

        void Startup(ModuleManagerConfigData configuration);

        bool CanUnplug(string name);

        void Plug();

        void Unplug(string name);

        void PostMessage(string message);

        void DoVerb(string verb, params object[] args);

        void Shutdown();
    }
}
