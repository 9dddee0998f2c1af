using System;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Marks a plug-in assembly; OID is the module id the host stores with each soft type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class DynamicModuleAttribute : Attribute
    {
        public DynamicModuleAttribute(string oid)
        {
            OID = new Guid(oid);
        }

        public Guid OID { get; private set; }
    }
}
