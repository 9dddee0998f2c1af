/*
 * Lets a device info source report its electrode state as one ElectrodeHardwareFlags value.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxElectrodeFlags
    {
        ElectrodeHardwareFlags GetElectrodeFlags();
    }
}
