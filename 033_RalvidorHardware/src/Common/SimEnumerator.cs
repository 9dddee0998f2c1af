// Stands in for the HAL's device simulator list: the simulators it offers and the devices they stand for.
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware.Common
{
    /// <summary>
    /// The device simulators offered beside real devices.
    /// </summary>
    public static class SimEnumerator
    {
        /// <summary>The simulators in use, taken from the settings.</summary>
        public static List<SimulatorDescription> SimDescList;

        /// <summary>Simulators of a fresh configuration: one EEG amplifier.</summary>
        public static List<SimulatorDescription> CreateDefaultSimulators()
        {
            return new List<SimulatorDescription>
            {
                new SimulatorDescription(VendorID.Ralvidor, HardwareClassID.EEG, "EEG simulator", 1, "SIM00001"),
            };
        }

        /// <summary>
        /// The device a simulator stands for: an amplifier with the 19 leads of the 10-20 system
        /// and the event channel, at 250 or 500 Hz, its leads against its own referent.
        /// </summary>
        public static DeviceDescription CreateDeviceDescription(SimulatorDescription Sim)
        {
            Resource_EEG resource = new Resource_EEG(Sim.Vendor, Sim.Version, Sim.SerialNumber);
            resource.SupportedUIDs.Clear();
            for (UID uid = UID.FP1; uid <= UID.O2; uid++)
            {
                resource.SupportedUIDs.Add(uid);
            }
            resource.SupportedUIDs.Add(UID.EVENT);
            resource.SamplingFrequencies.AddRange(new double[] { 250, 500 });
            resource.ReferentOperationModes.Add(ReferentOperationMode.ORIGINAL);
            resource.UnitsPerSample = 0.1f;
            DeviceDescription description = new DeviceDescription(Sim.HardwareClass, ProtocolClassID.SIM, ProtocolMode.Standard);
            description.Vendor = Sim.Vendor;
            description.DriverName = Sim.DisplayedName;
            description.DriverSerialNumber = Sim.SerialNumber;
            description.Resource = resource;
            return description;
        }
    }
}
