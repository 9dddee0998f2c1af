using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Calibration;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// The hardware information class contain extended information about hardware resource and driver, used in a data reception session 
    /// </summary>
    [Serializable]
    public class HardwareInformation: ICloneable
    {

      
        [XmlAttribute(AttributeName = "Index")]
        public int DeviceIndex = -1;
        /// <summary>
        /// The device unique ID
        /// </summary>
        [XmlAttribute(AttributeName = "ID")]
        public string ID;
        /// <summary>
        /// The device hierachy
        /// </summary>
        [XmlAttribute(AttributeName = "Hierachy")]
        public int HierachyCode;

        /// <summary>
        /// The device vendor
        /// </summary>
        [XmlIgnore]
        public VendorID Resource_Vendor;
        /// <summary>
        /// Serialized vendor: compatible vendors are written directly, and all others are written
        /// as Ralvidor. The setter only takes a value while the current vendor is still Ralvidor, so
        /// a code already read from VendorCode is not overwritten.
        /// </summary>
        [XmlAttribute(AttributeName = "Vendor")]
        public VendorID ___Resource_Vendor
        {
            get
            {
                if (IsCompatibleVendor(this.Resource_Vendor))
                    return this.Resource_Vendor;
                else 
                    return VendorID.Ralvidor;
            }
            set
            {
                if (this.Resource_Vendor == VendorID.Ralvidor)
                    this.Resource_Vendor = value;
            }
        }

        [XmlAttribute(AttributeName = "VendorCode")]
        public string ___Resource_Vendor_Code
        {
            // Written only for vendors outside the compatible set, as a decimal number. Invalid
            // text falls back to Ralvidor. The parsed value is truncated to a byte.
            get
            {
                if (IsCompatibleVendor(this.Resource_Vendor))
                    return null;
                return ((int)this.Resource_Vendor).ToString();
            }
            set
            {
                int code = 0;
                if (int.TryParse(value, out code))
                {
                    this.Resource_Vendor = (VendorID)(byte)code;
                    return;
                }
                this.Resource_Vendor = VendorID.Ralvidor;
            }
        }

        /// <summary>
        /// The parameter is ignored; the check always tests this instance's Resource_Vendor.
        /// </summary>
        private bool IsCompatibleVendor(VendorID Vendor)
        {
            return Resource_Vendor == VendorID.Ralvidor || Resource_Vendor == VendorID.ORG324 ||
              Resource_Vendor == VendorID.GenericMSR || Resource_Vendor == VendorID.EmbeddedAnts;
        }
        [XmlAttribute(AttributeName = "DriverDeviceName")]
        public string DriverDeviceName;
       
        [XmlAttribute(AttributeName = "DriverSerialNumber")]
        public string DriverSerialNumber;

        [XmlAttribute(AttributeName = "Version")]
        public int Resource_Version;
        [XmlAttribute(AttributeName = "Serial")]
        public string Resource_SerialNumber;
        [XmlAttribute(AttributeName = "AdapterSerial")]
        public string Adapter_SerialNumber;
        [XmlAttribute(AttributeName = "FWMajor")]
        public int Resource_FWMajor;
        [XmlAttribute(AttributeName = "FWMinor")]
        public int Resource_FWMinor;
        [XmlAttribute(AttributeName = "DataRate")]
        public int DataRate;
        [XmlAttribute(AttributeName = "Name")]
        public string Name = "";
       
        [XmlElement(ElementName = "CalibrationSlice")]
        public
            CalibrationSlice CalSlice;
                            
        [XmlIgnore]
        public ProtocolClassID ProtocolClass;

        [XmlIgnore]
        public HardwareClassID HardwareClass;

        [XmlAttribute(AttributeName = "Type")]
        public int HardwareClass__ { get { return (int)HardwareClass; }
            set { HardwareClass = (HardwareClassID)value;}
        }

        /// <summary>
        /// Stored as a hexadecimal DWORD string. An unknown protocol is omitted, and an empty
        /// attribute maps back to unknown.
        /// </summary>
        [XmlAttribute(AttributeName = "Protocol")]
        public string __protocolClassID
        {
            get
            {
                if (ProtocolClass == ProtocolClassID.PROTOCOL_CLASS_UNKNOWN)
                    return null;
                return Ralvidor.CommonData.CommonProc.DWORDToStr((uint)ProtocolClass, 16);
            }
            set
            {
                if(string.IsNullOrEmpty(value))
                {
                    ProtocolClass = ProtocolClassID.PROTOCOL_CLASS_UNKNOWN;
                    return;
                }
                ProtocolClass = (ProtocolClassID)Ralvidor.CommonData.CommonProc.StrToDWORD(value, 16);
            }
        }

        [XmlAttribute(AttributeName = "Mode")]
        public string __ProtocolMode
        {
            get
            {
                if (ProtocolMode == ProtocolMode.PROTOCOL_MODE_UNKNOWN)
                    return null;
                return Ralvidor.CommonData.CommonProc.DWORDToStr((uint)ProtocolMode, 16);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ProtocolMode = ProtocolMode.PROTOCOL_MODE_UNKNOWN;
                    return;
                }
                ProtocolMode = (ProtocolMode)Ralvidor.CommonData.CommonProc.StrToDWORD(value, 16);
            }
        }

        [XmlIgnore]
        public ProtocolMode ProtocolMode = ProtocolMode.PROTOCOL_MODE_ADC_DEVICE;
        
        [XmlIgnore]
        public bool Fresh;

      

        public HardwareInformation()
        {
            // empty constructor is required for XML Serialization
            // Do not remove
        }
        /// <summary>
        /// The method sets several key peculiarities for hardware
        /// </summary>
        /// <param name="Vendor">The vendor ID</param>
        /// <param name="Version">The protocol version</param>
        /// <param name="SerialNumber">Protocol driver serial number</param>
        /// <param name="AdapterSerialNumber">Adapter serial number</param>
        public void SetParameters(VendorID Vendor, int Version, string SerialNumber = null, string AdapterSerialNumber = null)
        {
            Resource_Vendor = Vendor;
            Resource_Version = Version;
            Resource_SerialNumber = SerialNumber;
            Adapter_SerialNumber = AdapterSerialNumber;
            
        }

      
           
        /// <summary>
        /// The method builds a marker or event support flags according to the selected hardware called notice ability
        /// </summary>
        /// <returns></returns>
        public DataEventSupportFlags GetDataEventSupportFlags()
        {
            // User buttons 1–2 and stimulation are always reported. Further buttons and event
            // kinds depend on the protocol mode and the vendor.
            var ResultDES = DataEventSupportFlags.UserButtons12; ;
            
           
                ResultDES |= DataEventSupportFlags.Stimulation;
            

            if(ProtocolMode == Ralvidor.Essentials.ProtocolMode.PROTOCOL_MODE_ADC_EX_DEVICE)
            {
                ResultDES |= (DataEventSupportFlags.UserButtons34 |
                                           DataEventSupportFlags.EventVideoAudio |
                                           DataEventSupportFlags.EventExternalSync);
            }
            else if(ProtocolMode == Ralvidor.Essentials.ProtocolMode.PROTOCOL_MODE_ADC_512_DEVICE)
                ResultDES |= (DataEventSupportFlags.UserButtons34);

            if(Resource_Vendor == VendorID.ORG324)
            {
                ResultDES |=   DataEventSupportFlags.UserButtons34 | DataEventSupportFlags.UserButtonsHigh;
                    }
           

            return ResultDES;
        }
        /// <summary>
        /// The method checks hardware matching 
        /// </summary>
        /// <param name="hi"></param>
        /// <returns></returns>
        public bool TheSame(HardwareInformation hi)
        {
            if (this.Name == hi.Name &&
                this.Resource_Vendor == hi.Resource_Vendor &&
                this.Resource_SerialNumber == hi.Resource_SerialNumber &&
                this.Resource_Version == hi.Resource_Version &&
                this.Resource_FWMajor == hi.Resource_FWMajor &&
                this.Resource_FWMinor == hi.Resource_FWMinor &&
                this.Adapter_SerialNumber == hi.Adapter_SerialNumber &&
                this.ProtocolClass == hi.ProtocolClass &&
                this.ProtocolMode == hi.ProtocolMode &&
                this.HardwareClass == hi.HardwareClass)
                return true;
            return false;
        }

        /// <summary>
        /// Only the calibration slice is deep-copied. Strings and enums are copied memberwise.
        /// </summary>
        public object Clone()
        {

            var ClonedHI = (HardwareInformation)MemberwiseClone();

            if (CalSlice != null)
                ClonedHI.CalSlice = (CalibrationSlice)CalSlice.Clone();
            else ClonedHI.CalSlice = null;
            return ClonedHI;
        }

        public override string ToString()
        {
            return string.Format("{0} Version={1} Protocol={2} Index={3}", Name, Resource_Version, ProtocolClass, DeviceIndex);
                
        }
    }

}
