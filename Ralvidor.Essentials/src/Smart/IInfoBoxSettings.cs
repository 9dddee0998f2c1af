/*
 * Lets a device info source return its Wi-Fi configuration as a WifiSettings value.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxSettings
    {
        WifiSettings GetWifiSettings();
    }
}
