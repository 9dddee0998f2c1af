/*
 * Carries five identifying strings of a camera, set once by the constructor and read-only from
 * outside the class.
 */
namespace Ralvidor.Media.Onvif
{
    /// <summary>
    /// What a camera tells of itself through GetDeviceInformation.
    /// </summary>
    public class OnvifDeviceIOInfo
    {
        /// <summary>
        /// Each argument is stored as given, null or empty included, with no checks or trimming.
        /// </summary>
        public OnvifDeviceIOInfo(string hardwareId, string manufacturer, string model, string firmwareVersion, string serialNumber)
        {
            HardwareId = hardwareId;
            Manufacturer = manufacturer;
            Model = model;
            FirmwareVersion = firmwareVersion;
            SerialNumber = serialNumber;
        }

        public string HardwareId { get; private set; }

        public string Manufacturer { get; private set; }

        public string Model { get; private set; }

        public string FirmwareVersion { get; private set; }

        public string SerialNumber { get; private set; }
    }
}
