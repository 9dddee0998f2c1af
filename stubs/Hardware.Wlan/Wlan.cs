// Stand-in for the managed wrapper of the Windows WLAN API (wlanapi.dll): its network record and SSID text.
using System.Text;

namespace Hardware.Wlan
{
    public static class Wlan
    {
        /// <summary>A network's SSID: its length and bytes.</summary>
        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        /// <summary>A network a scan found.</summary>
        public struct WlanAvailableNetwork
        {
            public Dot11Ssid dot11Ssid;
        }

        /// <summary>The SSID's bytes as ASCII text.</summary>
        public static string GetStringForSSID(Dot11Ssid ssid)
        {
            return ssid.SSID == null ? "" : Encoding.ASCII.GetString(ssid.SSID, 0, (int)System.Math.Min(ssid.SSIDLength, (uint)ssid.SSID.Length));
        }
    }
}
