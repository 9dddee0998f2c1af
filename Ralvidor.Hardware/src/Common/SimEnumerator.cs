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

        /// <summary>Simulators of a fresh configuration: an EEG amplifier, a photic and a sound stimulator, a recorder (a smart EEG version) with a memory card, and a biofeedback amplifier (the smart version in bio mode).</summary>
        public static List<SimulatorDescription> CreateDefaultSimulators()
        {
            return new List<SimulatorDescription>
            {
                new SimulatorDescription(VendorID.Ralvidor, HardwareClassID.EEG, "EEG simulator", 1, "SIM00001"),
                new SimulatorDescription(VendorID.Ralvidor, HardwareClassID.FLASH, "Photic stimulator simulator", 1, "SIM00002"),
                new SimulatorDescription(VendorID.Ralvidor, HardwareClassID.AUDIO, "Sound stimulator simulator", 1, "SIM00003"),
                new SimulatorDescription(VendorID.Ralvidor, HardwareClassID.EEG, "Recorder simulator", 93, "SIM00004"),
                new SimulatorDescription(VendorID.Ralvidor, HardwareClassID.EEG, "Biofeedback simulator", 97, "SIM00005"),
            };
        }

        /// <summary>
        /// The device a simulator stands for: an amplifier (see Equip), or a photic or sound
        /// stimulator for its port. An amplifier of a smart version is a recorder, driven by
        /// commands; the smart version in bio mode uploads, as a biofeedback device.
        /// </summary>
        public static DeviceDescription CreateDeviceDescription(SimulatorDescription Sim)
        {
            bool recorder = Ralvidor.Essentials.Smart.SmartConst.IsSmartVersion(Sim.Version);
            ProtocolMode mode = Ralvidor.Essentials.Smart.SmartConst.IsSmartInBioMode(Sim.Version) ? ProtocolMode.Upload : recorder ? ProtocolMode.Command : ProtocolMode.Standard;
            DeviceDescription description = new DeviceDescription(Sim.HardwareClass, ProtocolClassID.SIM, mode);
            description.Vendor = Sim.Vendor;
            description.DriverName = Sim.DisplayedName;
            description.DriverSerialNumber = Sim.SerialNumber;
            if (Sim.HardwareClass == HardwareClassID.FLASH || Sim.HardwareClass == HardwareClassID.AUDIO)
            {
                Resource_Auxiliary stimulator = Sim.HardwareClass == HardwareClassID.FLASH ? (Resource_Auxiliary)new Resource_Flash() : new Resource_Audio();
                stimulator.Vendor = Sim.Vendor;
                stimulator.Version = Sim.Version;
                stimulator.SerialNumber = Sim.SerialNumber;
                stimulator.AuxiliarySupport = AuxiliarySupportHardware.Stimulator;
                description.Resource = stimulator;
                return description;
            }
            Resource_EEG resource = new Resource_EEG { Vendor = Sim.Vendor, Version = Sim.Version, SerialNumber = Sim.SerialNumber };
            Equip(resource, Sim);
            description.Resource = resource;
            return description;
        }

        /// <summary>The amplifier simulator in use of that version and serial number, or null.</summary>
        public static SimulatorDescription FindAmplifier(int Version, string SerialNumber)
        {
            return (SimDescList ?? CreateDefaultSimulators()).Find(s => s.HardwareClass == HardwareClassID.EEG && s.Version == Version && s.SerialNumber == SerialNumber);
        }

        /// <summary>
        /// An amplifier simulator's resource: the 19 leads of the 10-20 system and the event
        /// channel, at 250 or 500 Hz, its leads against its own referent, an internal test signal
        /// and a stimulator port; a recorder keeps a recording on its memory card.
        /// </summary>
        public static void Equip(Resource_EEG resource, SimulatorDescription Sim)
        {
            for (UID uid = UID.FP1; uid <= UID.O2; uid++)
            {
                resource.SupportedUIDs.Add(uid);
            }
            resource.SupportedUIDs.Add(UID.EVENT);
            resource.SamplingFrequencies.AddRange(new double[] { 250, 500 });
            resource.ReferentOperationModes.Add(ReferentOperationMode.ORIGINAL);
            resource.UnitsPerSample = 0.1f;
            resource.TestSignalSupport = TestSignalSupportMode.Internal;
            resource.AuxiliarySupport = AuxiliarySupportHardware.Stimulator;
            resource.StorageSupported = Ralvidor.Essentials.Smart.SmartConst.IsSmartVersion(Sim.Version);
        }
    }
}
