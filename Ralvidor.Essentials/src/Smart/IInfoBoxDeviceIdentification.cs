/*
 * Lets a device info source report a short ID and an unsigned serial number.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxDeviceIdentification
    {
        short GetID();
        uint GetSerialNumber();
    }
}
