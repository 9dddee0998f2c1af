/*
 * Wi-Fi settings holder that InfoBoxSettings fills from a device's console lines. Clone gives a
 * shallow copy.
 */
using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Wi-Fi access point settings of a device.
    /// </summary>
    [Serializable]
    public class WifiSettings : ICloneable
    {
        public string AccessPointName { get; set; }
        public bool AccessPointManualMode { get; set; }
        public string AccessPointManualName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// The value stays UNKNOWN when SECURITY is missing or not a number.
        /// </summary>
        public WifiSecurityType SecurityType { get; set; } = WifiSecurityType.UNKNOWN;

        public object Clone()
        {
            // MemberwiseClone copies each property. Strings are immutable, so the shared ones
            // cannot change through either copy.
            return MemberwiseClone();
        }
    }
}
