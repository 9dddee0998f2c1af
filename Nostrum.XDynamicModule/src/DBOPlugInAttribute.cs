using System;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Describes a plug-in handed to IDynamicModuleManager.AddModule.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true)]
    public class DBOPlugInAttribute : Attribute
    {
    }
}
