using System;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The resource of an EEG amplifier.
    /// </summary>
    [Serializable]
    public class Resource_EEG : Resource_MultiChannel
    {
        /// <summary>A resource standing for no real device, used where none is engaged.</summary>
        public static Resource_MultiChannel DummyResource = new Resource_EEG { IsDummy = true };

        public Resource_EEG()
        {
        }

        public Resource_EEG(VendorID Vendor, int Version, string SerialNumber)
            : base(Vendor, Version, SerialNumber)
        {
            // A simulator's amplifier (as a record's device is read back) has the simulator's leads
            // and referent; a Smart amplifier's inputs are its chips' eight contacts each, as its
            // masks count them.
            SimulatorDescription sim = Common.SimEnumerator.FindAmplifier(Version, SerialNumber);
            if (sim != null)
                Common.SimEnumerator.Equip(this, sim);
            else if (SmartConst.IsSmartVersion(Version))
            {
                int count = new ElectrodeBitArray().GetByteCount(Version) * 8;
                for (int i = 0; i < count; i++) SupportedUIDs.Add(UID.FP1 + i);
            }
        }
    }
}
