/*
 * A polygraph resource that adds nothing to Resource_MultiChannel; its constructors only pass
 * vendor, version and serial number to the base.
 */
using System;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The resource of a polygraph.
    /// </summary>
    [Serializable]
    public class Resource_Poly : Resource_MultiChannel
    {
        public Resource_Poly()
        {
        }

        public Resource_Poly(VendorID Vendor, int Version, string SerialNumber)
            : base(Vendor, Version, SerialNumber)
        {
        }
    }
}
