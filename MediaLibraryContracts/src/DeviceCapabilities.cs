/*
 * Capability values are distinct powers of two, so they can be combined bitwise; the last three
 * names alias earlier values.
 */
namespace MediaLibraryContracts
{
    public enum DeviceCapabilities
    {
        None = 0,
        PTZ = 1,
        Imaging = 2,
        Media = 4,
        Recording = 8,
        Credential = 16,
        PtzTiltPanZoom = PTZ,
        MediaStream = Media,
        Recordable = Recording,
    }
}
