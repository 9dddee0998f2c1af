/*
 * Holds authorization data for XML serialization: a password string and an integer flag set whose
 * serialized form keeps only the low 16 bits.
 */
namespace Ralvidor.ObsaNor
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class AuthorizationInformation : ICloneable
    {

        [XmlIgnore]
        public int Flags = 0;

        [XmlAttribute("Flags")]
        public int _stored_flags
        {
            get
            {
                return Flags & ushort.MaxValue;
            }
            set
            {
                Flags = value & ushort.MaxValue;
            }
        }

        [XmlAttribute("Password")]
        public string PasswordData = "";

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

}
