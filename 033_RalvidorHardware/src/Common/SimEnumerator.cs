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
    }
}
