/*
 * Lets a device info source report the SD card state as an SDCardState code.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxSDState
    {
        SDCardState GetSDState();
    }
}
