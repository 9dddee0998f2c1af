using System.Xml.Serialization;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>Wi-Fi security type</summary>
    public enum WifiSecurityType
    {
        /// <summary>Unkown</summary>
        UNKNOWN = 0,
        /// <summary>No password</summary>
        OPEN = 1,
        [XmlIgnore] SharedKey = WEP,
        /// <summary>WEP security</summary>
        WEP = 2,
        /// <summary>WPA1 security</summary>
        WPA1 = 3,
        /// <summary>Mixed WPA1+WPA2 security</summary>
        WPA1_WPA2 = 4,
        /// <summary>WPA2 security</summary>
        WPA2 = 5,
        // the names the Wi-Fi settings dialog offers them by
        OpenSystem = OPEN,
        WPA = WPA1_WPA2,
    }

}
