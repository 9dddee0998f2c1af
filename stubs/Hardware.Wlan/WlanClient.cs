// Stand-in for the managed wrapper of the Windows WLAN API (wlanapi.dll): this machine has no wireless interface.
namespace Hardware.Wlan
{
    /// <summary>The wireless interfaces of the machine.</summary>
    public class WlanClient
    {
        /// <summary>One wireless interface: scans and lists the networks it sees.</summary>
        public class WlanInterface
        {
            public void Scan()
            {
            }

            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(int flags)
            {
                return new Wlan.WlanAvailableNetwork[0];
            }
        }

        /// <summary>None: no wireless interface is found here.</summary>
        public WlanInterface[] Interfaces { get; } = new WlanInterface[0];
    }
}
