/*
 * Lets a device info source report its battery charge as a percentage.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxBatteryState
    {
        int GetBatteryPercent();
    }
}
