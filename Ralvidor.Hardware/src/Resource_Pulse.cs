using System;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The resource of a pulse sensor.
    /// </summary>
    [Serializable]
    public class Resource_Pulse : Resource_MultiChannel
    {
        public Resource_Pulse()
        {
        }

        public Resource_Pulse(VendorID Vendor, int Version, string SerialNumber)
            : base(Vendor, Version, SerialNumber)
        {
        }
    }
}
