// Stands in for the amplifier HAL's device object: no device is ever found or connected here.
using System;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// A device the program talks to, with the description it was opened by. Without the HAL
    /// no device answers: opening, powering and identifying fail.
    /// </summary>
    public class DeviceBase
    {
        /// <summary>How a device's clock is set from the computer's.</summary>
        public enum UpdateTimeMode
        {
            Once,
            Periodic,
        }

        public DeviceDescription ActiveDeviceDescription;

        public HALErrorContainer HALError = new HALErrorContainer();

        public bool IsOpened { get; private set; }

        public bool IsPowered { get; private set; }

        /// <summary>Version of the HAL library; none is loaded here.</summary>
        public static void GetHALVersion(ref int Major, ref int Minor)
        {
            Major = 0;
            Minor = 0;
        }

        /// <summary>Lets the HAL go at the program's end.</summary>
        public static void Shutdown()
        {
        }

        /// <summary>Looks for devices; none is ever found.</summary>
        public void Enumerate(VendorID Vendor, HardwareClassID HardwareClass, ProtocolClassID ProtocolClass, ref System.Collections.Generic.List<DeviceDescription> Found)
        {
            if (Found == null)
            {
                Found = new System.Collections.Generic.List<DeviceDescription>();
            }
        }

        public bool Open(DeviceDescription Description)
        {
            ActiveDeviceDescription = Description;
            IsOpened = false;
            return false;
        }

        public void Close(bool Forced = false)
        {
            IsOpened = false;
            IsPowered = false;
        }

        public bool PowerOn()
        {
            return false;
        }

        public void PowerOff()
        {
            IsPowered = false;
        }

        public bool Identify(bool Full)
        {
            return false;
        }

        public bool WriteMemory(byte[] Data)
        {
            return false;
        }

        public void UpdateTime(UpdateTimeMode Mode)
        {
        }
    }
}
