/*
 * Lists the machine's DirectShow video input devices as DShowDiscoveryInfo entries; Open, Close
 * and Abort do nothing, and the search is synchronous.
 */
using DirectShowLib;
using MediaLibraryContracts;
using System.Collections.Generic;

namespace MediaLibrary
{
    public class DShowDiscoveryProvider : IDiscoveryProvider
    {
        public void Open()
        {

        }

        public void Close()
        {

        }

        public IEnumerable<DiscoveryInfo> FindVideoTransmitters(int waitSeconds, int maxResults)
        {
            var result = new List<DiscoveryInfo>();

            DsDevice[] devices;
            devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            if (devices != null)
            {
                // The index is the device's position in this enumeration. Each device is disposed
                // right after its name and path are copied.
                for (var index = 0; index < devices.Length; ++index)
                {
                    var device = devices[index];
                    result.Add(new DShowDiscoveryInfo(device.Name, index, device.DevicePath));
                    device.Dispose();
                }
            }
            return result;
        }

        public void Abort()
        {

        }
    }
}
