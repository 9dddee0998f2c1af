using System;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// One soft type a plug-in assembly serves: its id, name, examination file extension and
    /// examination methods. The host finds modules by AssociationType "ExaminationType" and OID, or
    /// by FileExtension.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ModuleAssociationAttribute : Attribute
    {
        public ModuleAssociationAttribute(string associationType, string oid, string association, string fileExtension)
        {
            AssociationType = associationType;
            OID = new Guid(oid);
            Association = association;
            FileExtension = fileExtension;
        }

        public string AssociationType { get; private set; }

        public Guid OID { get; private set; }

        public string Association { get; private set; }

        public string FileExtension { get; private set; }

        public string FriendlyName { get; set; }

        public string ImageName { get; set; }

        public ExaminationMethodId ExaminationMethods { get; set; }
    }
}
