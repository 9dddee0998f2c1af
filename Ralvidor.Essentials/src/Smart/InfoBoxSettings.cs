/*
 * Reads the block as ASCII KEY=VALUE lines and collects the Wi-Fi fields into a new WifiSettings.
 */
using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Console lines "KEY=VALUE" in ASCII, separated by line breaks or zero bytes; SSID, PASSWORD and SECURITY give the Wi-Fi settings.
    /// </summary>
    public class InfoBoxSettings : InfoBox, IInfoBoxSettings
    {
        public InfoBoxSettings(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }

        public WifiSettings GetWifiSettings()
        {
            WifiSettings ret = new WifiSettings();
            string text = System.Text.Encoding.ASCII.GetString(data);
            // CR, LF and zero bytes all split lines, and empty pieces are dropped, so CRLF endings
            // and zero padding add no lines.
            foreach (string line in text.Split(new char[] { '\r', '\n', '\0' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = line.IndexOf('=');
                // Lines with no '=' or an empty key are skipped. The value is everything after the
                // first '='.
                if (eq <= 0) continue;
                string value = line.Substring(eq + 1).Trim();
                int code;
                // Keys ignore case and surrounding spaces. Unknown keys are ignored, and a
                // repeated key keeps its last value.
                switch (line.Substring(0, eq).Trim().ToUpperInvariant())
                {
                    case "SSID": ret.AccessPointName = value; break;
                    case "PASSWORD": ret.Password = value; break;
                    // A non-numeric value leaves SecurityType as it was.
                    case "SECURITY": if (int.TryParse(value, out code)) ret.SecurityType = (WifiSecurityType)code; break;
                }
            }
            return ret;
        }
    }
}
