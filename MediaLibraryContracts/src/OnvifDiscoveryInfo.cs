/*
 * Discovery result for an ONVIF device, tagged Wsd. It carries the device's service address plus
 * reference, hardware and location strings; location defaults to empty.
 */
using System;

namespace MediaLibraryContracts
{
    public class OnvifDiscoveryInfo : DiscoveryInfo
    {
        public OnvifDiscoveryInfo(string name, Uri deviceUri, string reference, string hardware, string location = "")
            : base(Type.Wsd, name)
        {
            DeviceUri = deviceUri;
            Reference = reference;
            Hardware = hardware;
            Location = location;
        }

        public Uri DeviceUri { get; private set; }
        public string Reference { get; private set; }
        public string Hardware { get; private set; }
        public string Location { get; private set; }
    }
}
