/*
 * Scans for Bluetooth LE devices with a Windows DeviceWatcher and fills the base class's DescList
 * with one description per device seen. ScanStart builds the watcher, wires its events, clears the
 * list, then sets _scanning and DiscoveryInProgress before starting it. DeviceWatcher_Added parses
 * the address and signal strength and appends a new entry. ScanStop clears _scanning and turns the
 * in-progress state into OK or DiscoveryNothingFound, depending on whether the list holds
 * anything. The remaining handlers do nothing beyond optional debug output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Windows.Devices.Enumeration;
using Windows.Storage.Streams;
using System.Runtime.InteropServices.WindowsRuntime;

namespace BTHLEFW
{
    class DeviceWatcherLauncher : WatcherLauncherBase
    {
        DeviceWatcher deviceWatcher = null;

        public DeviceWatcherLauncher() : base()
        {
        }

        public override bool ScanStart()
        {
            _errorState = BLEErrorState.Unknown;

            // DeviceWatcher_Added later reads DeviceAddress and SignalStrength from these
            // requested properties.
            string[] requestedProperties = new String[] { "System.Devices.Aep.DeviceAddress", "System.Devices.Aep.IsConnected","System.Devices.Aep.AepId", "System.Devices.Aep.ProtocolId","System.Devices.AepService.ServiceClassId","System.Devices.Aep.SignalStrength","System.Devices.Aep.Bluetooth.Le.IsConnectable" };
            string aqsAllBluetoothLEDevices = "(System.Devices.Aep.ProtocolId:=\"{BB7BB05E-5972-42B5-94FC-76EAA7084D49}\")";

            deviceWatcher = DeviceInformation.CreateWatcher(aqsAllBluetoothLEDevices,requestedProperties,DeviceInformationKind.AssociationEndpoint);

            // Handlers are attached before Start, so no Added event can arrive unhandled.
            deviceWatcher.Added += DeviceWatcher_Added;
            deviceWatcher.Updated += DeviceWatcher_Updated;
            deviceWatcher.Removed += DeviceWatcher_Removed;
            deviceWatcher.EnumerationCompleted += DeviceWatcher_EnumerationCompleted;
            deviceWatcher.Stopped += DeviceWatcher_Stopped;
            // clear the descrption list
            ClearDescritionList();


            // This is set before Start because DeviceWatcher_Added ignores every event while
            // _scanning is false.
            _scanning = true;
            _errorState = BLEErrorState.DiscoveryInProgress;
            deviceWatcher.Start();
            return true;
        }

        /// <summary>
        /// Returns true only when a scan was still DiscoveryInProgress. It returns false if
        /// ScanStart never ran or the state had already been resolved, such as on a second call.
        /// </summary>
        public override bool ScanStop()
        {
            _scanning = false;
            if (deviceWatcher != null)
            {
                deviceWatcher.Stop();

                // Only an in-progress discovery gets a final result here. Any other error state is
                // left unchanged.
                if (_errorState == BLEErrorState.DiscoveryInProgress)
                {
                    // check if something found
                    bool nothingFound = true;
                    if (DescList != null)
                        if (DescList.Count > 0)
                            nothingFound = false;

                    if (nothingFound)
                        _errorState = BLEErrorState.DiscoveryNothingFound;
                    else
                        _errorState = BLEErrorState.OK;
                    return true;
                }
            }

            return false;
        }

        private void DeviceWatcher_Added(DeviceWatcher sender, DeviceInformation deviceInfo)
        {
            // Events delivered after ScanStop are dropped, so the list stays as it was at stop
            // time.
            if (!_scanning)
                return;

            //! Obtain MAC address as a integer number.
            ulong Address = 0;
            object oAddress;

            // If the property is missing, oAddress stays null and the address remains 0.
            deviceInfo.Properties.TryGetValue("System.Devices.Aep.DeviceAddress",out oAddress);

            if (oAddress != null)
            {
                try {
                    // For example, "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF" and parses to
                    // 0xAABBCCDDEEFF. A non-string value makes the as-cast null, so Replace
                    // throws, the catch below handles it, and Address stays 0.
                    string str = string.Format("{0}", (oAddress as string).Replace(":", ""));
                    ulong ui64Address = ulong.Parse(str, System.Globalization.NumberStyles.HexNumber);
                    // X8 pads to at least eight hex digits, and longer addresses print in full.
                    Debug.WriteLine("ADDRESS EXTRACTED=" + ui64Address.ToString("X8"));
                    Address = ui64Address;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("ADDRESS EXTRACT exception =" + ex.ToString());
                }
            }

            // Do not exclude unnamed devices
            {
                // device exists already?
                if (DescList.Find(d => d.Name == deviceInfo.Name && d.Address == Address) == null)
                {
                    // obtain rssi from addition properties

                    int rssi = 0;
                    // rssi stays 0 when the property is absent or its text does not parse as an
                    // int.
                    foreach (KeyValuePair<string, object> keyProp in deviceInfo.Properties)
                    {
                        if (keyProp.Key == "System.Devices.Aep.SignalStrength")
                        {
                            if (keyProp.Value != null)
                            {
                                int.TryParse(keyProp.Value.ToString(), out rssi);
                            }
                            break;
                        }
                    }

                    // Entries are matched by Name and Address, so a device already listed is not
                    // added again, while devices that share a name (or have none) are each listed.
                    BLEDeviceDescription desc = new BLEDeviceDescription(Address, deviceInfo.Name, rssi);
                    DescList.Add(desc);

                }
            }
        }

        /// <summary>
        /// Updates are ignored, so a stored entry keeps its first name and rssi.
        /// </summary>
        private void DeviceWatcher_Updated(DeviceWatcher sender, DeviceInformationUpdate deviceInfoUpdate)
        {
        }

        private void DeviceWatcher_Removed(DeviceWatcher sender, DeviceInformationUpdate deviceInfoUpdate)
        {
            // Removed devices are only logged and stay in DescList.
            if (DebugMessages)
                Debug.WriteLine("REMOVED");
        }

        private void DeviceWatcher_EnumerationCompleted(DeviceWatcher sender, object e)
        {
            if (DebugMessages)
                Debug.WriteLine("COMPLETED");
        }

        private void DeviceWatcher_Stopped(DeviceWatcher sender, object e)
        {
            if (DebugMessages)
                Debug.WriteLine("STOPPED");
        }
    }
}
