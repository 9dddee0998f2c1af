using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// Identifies a device chosen for recording: vendor, hardware class, protocol, the driver and
    /// adapter it is reached through, its resource, and the state and calibration it last had.
    /// </summary>
    [Serializable]
    public class DeviceDescription : ICloneable, IDeviceDescriptionLink
    {
        private const char PackSeparator = '|';

        [XmlAttribute]
        public VendorID Vendor;

        [XmlAttribute]
        public HardwareClassID HardwareClass;

        [XmlAttribute]
        public ProtocolClassID ProtocolClass;

        [XmlAttribute]
        public ProtocolMode ProtocolMode;

        [XmlAttribute]
        public LowLevelConnectionDataRate DataRate;

        [XmlAttribute]
        public string DriverName;

        [XmlAttribute]
        public string DriverSerialNumber;

        [XmlAttribute]
        public string AdapterSerialNumber;

        [XmlAttribute]
        public string Address;

        [XmlAttribute]
        public uint BaudRate;

        [XmlAttribute]
        public DeviceDescriptionLinkFlags Flags { get; set; }

        /// <summary>The device is reached only through another (its master).</summary>
        [XmlAttribute]
        public bool DependentDevice;

        [XmlElement("Resource", typeof(Resource_Base))]
        [XmlElement("ResourceEEG", typeof(Resource_EEG))]
        [XmlElement("ResourcePoly", typeof(Resource_Poly))]
        [XmlElement("ResourcePulse", typeof(Resource_Pulse))]
        [XmlElement("ResourceAudio", typeof(Resource_Audio))]
        [XmlElement("ResourceFlash", typeof(Resource_Flash))]
        [XmlElement("ResourceAuxiliary", typeof(Resource_Auxiliary))]
        public Resource_Base Resource;

        [XmlIgnore]
        public DeviceState State;

        [XmlIgnore]
        public InternalParametersStatus ParamStatus;

        /// <summary>The channels' calibration: empty until one is read from the device or a file, or made in the calibration dialog.</summary>
        [XmlIgnore]
        public CalibrationProfile Calibration = new CalibrationProfile();

        [XmlIgnore]
        public List<DeviceDescription> subdevices;

        /// <summary>The last impedance (kOhm) of each contact, indexed by UID.</summary>
        [XmlIgnore]
        public float[] RValue = new float[0x1000];

        /// <summary>Id the low-level driver gave the device.</summary>
        [XmlIgnore]
        public int LL_ID;

        /// <summary>Radio signal strength of a wireless device as shown, when known.</summary>
        [XmlIgnore]
        public string SignalStrength { get; set; }

        public DeviceDescription()
        {
        }

        public DeviceDescription(HardwareClassID HardwareClass)
        {
            this.HardwareClass = HardwareClass;
        }

        public DeviceDescription(HardwareClassID HardwareClass, ProtocolClassID ProtocolClass)
            : this(HardwareClass)
        {
            this.ProtocolClass = ProtocolClass;
        }

        public DeviceDescription(HardwareClassID HardwareClass, ProtocolClassID ProtocolClass, ProtocolMode ProtocolMode)
            : this(HardwareClass, ProtocolClass)
        {
            this.ProtocolMode = ProtocolMode;
        }

        /// <summary>A description read back from GetPackedString's text; an empty text gives an empty description.</summary>
        public DeviceDescription(string Packed)
        {
            if (string.IsNullOrEmpty(Packed))
            {
                return;
            }
            string[] p = Packed.Split(PackSeparator);
            if (p.Length < 9)
            {
                return;
            }
            HardwareClass = (HardwareClassID)uint.Parse(p[0], CultureInfo.InvariantCulture);
            ProtocolClass = (ProtocolClassID)uint.Parse(p[1], CultureInfo.InvariantCulture);
            ProtocolMode = (ProtocolMode)int.Parse(p[2], CultureInfo.InvariantCulture);
            DriverName = NullIfEmpty(p[6]);
            DriverSerialNumber = NullIfEmpty(p[7]);
            AdapterSerialNumber = NullIfEmpty(p[8]);
            // An amplifier's resource is an EEG one, as the settings keep it (ResourceEEG); a
            // simulator's device takes the simulator's own (its leads and its referent).
            VendorID vendor = (VendorID)int.Parse(p[3], CultureInfo.InvariantCulture);
            int version = int.Parse(p[4], CultureInfo.InvariantCulture);
            Resource = ProtocolClass == ProtocolClassID.SIM ? Common.SimEnumerator.CreateDeviceDescription(new SimulatorDescription(vendor, HardwareClass, DriverName, version, NullIfEmpty(p[5]))).Resource
                : HardwareClass == HardwareClassID.EEG ? new Resource_EEG(vendor, version, NullIfEmpty(p[5])) : new Resource_Base(vendor, version, NullIfEmpty(p[5]));
        }

        private static string NullIfEmpty(string s)
        {
            return string.IsNullOrEmpty(s) ? null : s;
        }

        /// <summary>
        /// The description as one line of text (class, protocol, mode, vendor, version, serial
        /// number, driver, driver serial number, adapter serial number) that the string
        /// constructor reads back.
        /// </summary>
        public string GetPackedString()
        {
            return string.Join(PackSeparator.ToString(), new string[]
            {
                ((uint)HardwareClass).ToString(CultureInfo.InvariantCulture),
                ((uint)ProtocolClass).ToString(CultureInfo.InvariantCulture),
                ((int)ProtocolMode).ToString(CultureInfo.InvariantCulture),
                Resource != null ? ((int)Resource.Vendor).ToString(CultureInfo.InvariantCulture) : "0",
                Resource != null ? Resource.Version.ToString(CultureInfo.InvariantCulture) : "0",
                Resource != null ? Resource.SerialNumber : "",
                DriverName, DriverSerialNumber, AdapterSerialNumber,
            });
        }

        /// <summary>A folder name for the device's files: class, version and serial number; null when nothing names it.</summary>
        public string GetPackedFolder()
        {
            if (Resource == null || string.IsNullOrEmpty(Resource.SerialNumber))
            {
                return null;
            }
            string name = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", HardwareClass, Resource.Version, Resource.SerialNumber);
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /// <summary>The same physical device: class, protocol and serial number agree (and the driver, when Strict).</summary>
        public bool IsEquivalent(DeviceDescription Other, bool Strict)
        {
            if (Other == null || Other.HardwareClass != HardwareClass || Other.ProtocolClass != ProtocolClass)
            {
                return false;
            }
            string s1 = Resource != null ? Resource.SerialNumber : null;
            string s2 = Other.Resource != null ? Other.Resource.SerialNumber : null;
            if (!string.IsNullOrEmpty(s1) && !string.IsNullOrEmpty(s2) && s1 != s2)
            {
                return false;
            }
            return !Strict || (DriverName == Other.DriverName && DriverSerialNumber == Other.DriverSerialNumber);
        }

        /// <summary>A recording made with version Recorded may go on with a device of version Present.</summary>
        public static bool AreVersionsSubstitutable(int Recorded, int Present)
        {
            return Recorded == Present;
        }

        /// <summary>The profile was made for this device: its serial number and version agree.</summary>
        public bool CalibrationMatch(CalibrationProfile Profile)
        {
            if (Profile == null || Resource == null)
            {
                return false;
            }
            bool serialMatch = string.IsNullOrEmpty(Profile.Parameters.FullSerialNumber) || Profile.Parameters.FullSerialNumber == Resource.SerialNumber;
            bool versionMatch = Profile.Parameters.Version == 0 || Profile.Parameters.Version == Resource.Version;
            return serialMatch && versionMatch;
        }

        /// <summary>
        /// The profile becomes the amplifier's calibration: copied into the calibration its
        /// descriptions share (a clone shares it, as the device controller opens the configured
        /// device through a clone), with the resource's emitters linked to its entries.
        /// </summary>
        public void AdoptCalibration(CalibrationProfile Profile)
        {
            if (Profile == null || Calibration == null)
            {
                Calibration = Profile != null ? (CalibrationProfile)Profile.Clone() : null;
                return;
            }
            CalibrationProfile copy = (CalibrationProfile)Profile.Clone();
            Calibration.Parameters = copy.Parameters;
            Calibration.slices = copy.slices;
            Calibration.ActiveSliceIndex = copy.ActiveSliceIndex;
            Calibration.Organize(Resource as Resource_MultiChannel, false, false);
        }

        public string GetNameDescription()
        {
            return Resource != null ? Resource.GetDeviceName() : HardwareClass.ToString();
        }

        public string GetHierachyDescription()
        {
            return Resource != null && Resource.Hierarchy != DeviceLinkHierarchy.Single ? Resource.Hierarchy.ToString() : null;
        }

        public string GetSerialNumberDescription()
        {
            return Resource != null ? Resource.SerialNumber : null;
        }

        public string GetVersionDescription()
        {
            return Resource != null ? Resource.Version.ToString(CultureInfo.InvariantCulture) : null;
        }

        public string GetDeviceDriverName(bool WithSerialNumber)
        {
            if (WithSerialNumber && !string.IsNullOrEmpty(DriverSerialNumber))
            {
                return string.Format("{0} ({1})", DriverName, DriverSerialNumber);
            }
            return DriverName ?? "";
        }

        /// <summary>Name, version and serial number in one line, as shown to the user.</summary>
        public string GetLocalizedDeviceDescription()
        {
            string s = GetNameDescription();
            string serial = GetSerialNumberDescription();
            return string.IsNullOrEmpty(serial) ? s : s + " #" + serial;
        }

        /// <summary>The device's name, with its address when AddressEnabled and one is known.</summary>
        public string GetTitle(bool AddressEnabled)
        {
            string title = GetNameDescription();
            return AddressEnabled && !string.IsNullOrEmpty(Address) ? title + " [" + Address + "]" : title;
        }

        /// <summary>The device selector's group of the device: its hardware class.</summary>
        public string GetCategoryID()
        {
            return HardwareClass.ToString();
        }

        public DeviceDetectBundle GetDeviceDetectBundle()
        {
            return new DeviceDetectBundle(Resource != null ? Resource.Vendor : Vendor, ProtocolClass);
        }

        public HardwareClassID GetHardwareClassID()
        {
            return HardwareClass;
        }

        /// <summary>The picture of the device in the selector: none of its own.</summary>
        public object GetThumbnail()
        {
            return null;
        }

        public DeviceState GetState()
        {
            return State;
        }

        public void SetState(DeviceState state)
        {
            State = state;
        }

        /// <summary>The same device; with CompareResourcesEnabled the driver must agree too.</summary>
        public bool IsEquivalent(IDeviceDescriptionLink OtherDev, bool CompareResourcesEnabled)
        {
            return IsEquivalent(OtherDev as DeviceDescription, CompareResourcesEnabled);
        }

        public object CloneObject()
        {
            return Clone();
        }

        public virtual object Clone()
        {
            DeviceDescription result = (DeviceDescription)MemberwiseClone();
            result.RValue = (float[])RValue.Clone();
            return result;
        }
    }
}
