using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// What the program knows of a device: vendor, model version, serial number, firmware and
    /// the power state it last reported.
    /// </summary>
    [Serializable]
    public class Resource_Base
    {
        /// <summary>Whether a device's version must be one the program knows; switched off for tests.</summary>
        public static bool CheckVersionEnabledState = true;

        public VendorID Vendor;
        public int Version;
        public string SerialNumber;
        public int FirmwareVersionMajor;
        public int FirmwareVersionMinor;
        public int DeviceIndex;
        public DeviceLinkHierarchy Hierarchy;
        [XmlIgnore]
        public PowerSupplyMode PowerMode;
        [XmlIgnore]
        public bool TestSignal;
        /// <summary>A version the device reports beside its own (0: none).</summary>
        public int ReservedVersion;
        [XmlIgnore]
        public string DevicePassKey;
        [XmlIgnore]
        public DateTime deviceStartTime;
        [XmlIgnore]
        public DateTime deviceCurrentTime;

        public Resource_Base()
        {
        }

        public Resource_Base(VendorID Vendor, int Version, string SerialNumber)
        {
            this.Vendor = Vendor;
            this.Version = Version;
            this.SerialNumber = SerialNumber;
        }

        /// <summary>Takes what identifying a device told of it: serial number, versions and firmware.</summary>
        public void SetIdentification(Resource_Base Identified)
        {
            if (Identified == null)
            {
                return;
            }
            Vendor = Identified.Vendor;
            Version = Identified.Version;
            SerialNumber = Identified.SerialNumber;
            FirmwareVersionMajor = Identified.FirmwareVersionMajor;
            FirmwareVersionMinor = Identified.FirmwareVersionMinor;
            ReservedVersion = Identified.ReservedVersion;
        }

        /// <summary>Names the device as a vendor's model version (a recording's device).</summary>
        public void SetIdentification(VendorID Vendor, int Version)
        {
            this.Vendor = Vendor;
            this.Version = Version;
        }

        public string GetVersionDescription()
        {
            return Version.ToString();
        }

        public string GetFirmwareVersionDescription()
        {
            return FirmwareVersionMajor + "." + FirmwareVersionMinor;
        }

        public string GetFirmwareVersionBaseDescription()
        {
            return FirmwareVersionMajor.ToString();
        }

        /// <summary>The device keeps a recording on a memory card of its own.</summary>
        public virtual bool IsStorageSupported()
        {
            return false;
        }

        public virtual string GetDeviceName()
        {
            return Vendor + " " + Version;
        }

        /// <summary>The serial number as stored: the given one, or the device's own when none is given.</summary>
        public string ValidateSerialNumber(string SerialNumber)
        {
            return string.IsNullOrEmpty(SerialNumber) ? (this.SerialNumber ?? "") : SerialNumber;
        }
    }
}
