/*
 * Four device kinds; the later members are second names for the same values, so ToString may show
 * either name.
 */
namespace Ralvidor.CommonData
{
    /// <summary>Kind of a media device.</summary>
    public enum MediaDeviceDescriptionType
    {
        Camera = 0,
        Microphone = 1,
        CameraOnvif = 2,
        Test = 3,
        DebugDevice = Test,
        CameraUSB = Camera,
        Mic = Microphone,
        Onvif = CameraOnvif,
    }
}
