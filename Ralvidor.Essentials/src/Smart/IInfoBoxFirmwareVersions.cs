/*
 * Reports the firmware version as separate major and minor short numbers.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxFirmwareVersions
    {
        short GetFirmwareMajor();
        short GetFirmwareMinor();
    }
}
