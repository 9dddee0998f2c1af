// Stands in for the amplifier HAL's store of open protocol cores: no device is ever found or connected here.
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The protocol cores the HAL keeps open between searches. Without the HAL none is open.
    /// </summary>
    public static class CoreStock
    {
        /// <summary>Closes every core of a protocol (before a dongle is searched anew).</summary>
        public static void KillAll(ProtocolClassID ProtocolClass)
        {
        }

        /// <summary>Hands a changed description to the core that serves the device.</summary>
        public static void UpdateDeviceDescription(DeviceDescription Description)
        {
        }
    }
}
