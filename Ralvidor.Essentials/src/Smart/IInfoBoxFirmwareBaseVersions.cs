/*
 * Reports the base firmware version as separate major and minor short numbers.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxFirmwareBaseVersions
    {
        short GetFirmwareBaseMajor();
        short GetFirmwareBaseMinor();
    }
}
