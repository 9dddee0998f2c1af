using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// Keeps the descriptions of the devices met so far, and those the user added by address,
    /// so that a later search offers them again. Stored with the system settings.
    /// </summary>
    [Serializable]
    public class DeviceDescriptionDepository : ICloneable
    {
        [XmlElement("Device")]
        public List<DeviceDescription> Devices = new List<DeviceDescription>();

        private static bool Same(DeviceDescription a, DeviceDescription b)
        {
            return a.IsEquivalent(b, false) && string.Equals(a.Address ?? "", b.Address ?? "");
        }

        private int IndexOf(DeviceDescription d)
        {
            return Devices.FindIndex(x => Same(x, d));
        }

        /// <summary>Takes in what a search found: known devices are replaced, new ones added.</summary>
        public void AddDevices(List<DeviceDescription> Found)
        {
            foreach (DeviceDescription d in Found)
            {
                int i = IndexOf(d);
                if (i >= 0) Devices[i] = (DeviceDescription)d.Clone();
                else Devices.Add((DeviceDescription)d.Clone());
            }
        }

        /// <summary>Copies of the devices kept for a protocol.</summary>
        public void ExtractDevices(ProtocolClassID ProtocolClass, out List<DeviceDescription> Found)
        {
            Found = new List<DeviceDescription>();
            foreach (DeviceDescription d in Devices)
            {
                if (d.ProtocolClass == ProtocolClass) Found.Add((DeviceDescription)d.Clone());
            }
        }

        /// <summary>Adds a device; Target is the entry kept for it (an existing one when it was known). True when it is new.</summary>
        public bool AddNewDeviceDescription(DeviceDescription Description, out DeviceDescription Target)
        {
            int i = IndexOf(Description);
            if (i >= 0)
            {
                Target = Devices[i];
                return false;
            }
            Target = Description;
            Devices.Add(Description);
            return true;
        }

        public bool RemoveDeviceDescription(DeviceDescription Description)
        {
            int i = IndexOf(Description);
            if (i < 0) return false;
            Devices.RemoveAt(i);
            return true;
        }

        /// <summary>Replaces the kept entry of the same device by the given one.</summary>
        public void UpdateDeviceDescription(DeviceDescription Description)
        {
            if (Description == null) return;
            int i = IndexOf(Description);
            if (i >= 0) Devices[i] = (DeviceDescription)Description.Clone();
        }

        /// <summary>Removes the listed devices of a protocol; true when any was removed.</summary>
        public bool RemoveAllDeviceDescriptions(List<IDeviceDescriptionLink> List, ProtocolClassID ProtocolClass)
        {
            int removed = Devices.RemoveAll(d => d.ProtocolClass == ProtocolClass
                && List.Exists(l => l is DeviceDescription && Same((DeviceDescription)l, d)));
            return removed > 0;
        }

        /// <summary>
        /// Reads a dotted IPv4 address (parts may carry the spaces of a masked text box) and gives
        /// it in plain form; Error tells what is wrong. An address not fully entered counts as an
        /// error only when ReportIncomplete.
        /// </summary>
        public static string ValidateIPAddress(string Text, bool ReportIncomplete, ref IPAddressParseError Error)
        {
            Error = IPAddressParseError.OK;
            string[] parts = (Text ?? "").Split('.');
            if (parts.Length != 4)
            {
                if (ReportIncomplete) Error = IPAddressParseError.Incomplete;
                return (Text ?? "").Trim();
            }
            string[] result = new string[4];
            for (int i = 0; i < 4; i++)
            {
                string p = parts[i].Trim();
                if (p.Length == 0)
                {
                    if (ReportIncomplete) Error = IPAddressParseError.PartNotDefined;
                    return (Text ?? "").Trim();
                }
                foreach (char c in p)
                {
                    if (!char.IsDigit(c))
                    {
                        Error = IPAddressParseError.PartInvalidCharacter;
                        return (Text ?? "").Trim();
                    }
                }
                int v;
                if (!int.TryParse(p, out v) || v > 255)
                {
                    Error = IPAddressParseError.PartOutOfRange;
                    return (Text ?? "").Trim();
                }
                result[i] = v.ToString();
            }
            return string.Join(".", result);
        }

        public object Clone()
        {
            DeviceDescriptionDepository result = (DeviceDescriptionDepository)MemberwiseClone();
            result.Devices = new List<DeviceDescription>();
            foreach (DeviceDescription d in Devices) result.Devices.Add((DeviceDescription)d.Clone());
            return result;
        }
    }
}
