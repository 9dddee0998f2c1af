using System;
using Ralvidor.Essentials;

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
        }
    }
}
