// Stands in for the amplifier HAL's device object: only the device simulators are found and connected here.
using System;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// A device the program talks to, with the description it was opened by. Without the HAL
    /// only a simulator (protocol SIM, listed in SimEnumerator) answers; opening, powering and
    /// identifying any other device fail. A simulated recorder's memory card keeps its state
    /// between the device objects that open it, as a recorder's own card does.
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

        /// <summary>The memory cards of the simulated recorders, by serial number.</summary>
        private static readonly System.Collections.Generic.Dictionary<string, InternalParametersStatus> simulatedCards = new System.Collections.Generic.Dictionary<string, InternalParametersStatus>();

        /// <summary>
        /// The memory card of the opened device when it is a recorder (its resource keeps a
        /// recording of its own), else null: a 4 GB card, empty and not recording at first, and a
        /// full battery.
        /// </summary>
        protected InternalParametersStatus SimulatedCard()
        {
            Resource_Base resource = ActiveDeviceDescription != null ? ActiveDeviceDescription.Resource : null;
            if (!IsOpened || resource == null || !resource.IsStorageSupported())
            {
                return null;
            }
            lock (simulatedCards)
            {
                InternalParametersStatus card;
                if (!simulatedCards.TryGetValue(resource.SerialNumber, out card))
                {
                    card = new InternalParametersStatus
                    {
                        StorageState = InternalStorageState.Off,
                        MemoryInfoValid = true,
                        BytesPerCluster = 32768,
                        TotalClusters = 131072,
                        FreeClusters = 131072,
                        BytesPerTick = 3 * (resource as Resource_MultiChannel).SupportedUIDs.Count,
                        BatteryAvailable = true,
                        BatteryPercent = 100,
                    };
                    simulatedCards.Add(resource.SerialNumber, card);
                }
                return card;
            }
        }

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

        /// <summary>Looks for devices: only the simulators of the vendor and class asked for are found.</summary>
        public void Enumerate(VendorID Vendor, HardwareClassID HardwareClass, ProtocolClassID ProtocolClass, ref System.Collections.Generic.List<DeviceDescription> Found)
        {
            if (Found == null)
            {
                Found = new System.Collections.Generic.List<DeviceDescription>();
            }
            if (!ProtocolClass.IsSimulator())
            {
                return;
            }
            foreach (SimulatorDescription sim in Common.SimEnumerator.SimDescList ?? Common.SimEnumerator.CreateDefaultSimulators())
            {
                if ((Vendor == VendorID.Unknown || sim.Vendor == Vendor) && (HardwareClass == HardwareClassID.INVALID || (sim.HardwareClass & HardwareClass) != 0))
                {
                    Found.Add(Common.SimEnumerator.CreateDeviceDescription(sim));
                }
            }
        }

        /// <summary>Only a simulator opens.</summary>
        public bool Open(DeviceDescription Description)
        {
            ActiveDeviceDescription = Description;
            IsOpened = Description != null && Description.ProtocolClass.IsSimulator();
            return IsOpened;
        }

        public void Close(bool Forced = false)
        {
            IsOpened = false;
            IsPowered = false;
        }

        public bool PowerOn()
        {
            IsPowered = IsOpened;
            return IsPowered;
        }

        public void PowerOff()
        {
            IsPowered = false;
        }

        /// <summary>A simulator tells what its description already holds: fully identified, its state is OK; a recorder tells its card's status.</summary>
        public bool Identify(bool Full)
        {
            if (IsPowered)
            {
                if (Full)
                {
                    ActiveDeviceDescription.State = DeviceState.OK;
                }
                InternalParametersStatus card = SimulatedCard();
                if (card != null)
                {
                    ActiveDeviceDescription.ParamStatus = (InternalParametersStatus)card.Clone();
                }
            }
            return IsPowered;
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
