using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// Identifies a device chosen for recording: vendor, hardware class and protocol.
    /// </summary>
    [Serializable]
    public class DeviceDescription : ICloneable
    {
        [XmlAttribute]
        public VendorID Vendor;

        [XmlAttribute]
        public HardwareClassID HardwareClass;

        [XmlAttribute]
        public ProtocolClassID ProtocolClass;

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
