using Ralvidor.Essentials.Smart;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// A device protocol that can join the device to a Wi-Fi access point: read and write the
    /// access point settings, and check the connection (bit 0x80 of the answer: done).
    /// </summary>
    public interface IWifiConnectable
    {
        bool ReadAccessPointData(ref WifiSettings Settings);

        bool WriteAccessPointData(WifiSettings Settings);

        int CheckAccessPointData();
    }
}
