/*
 * Lets a device info source report how many channels it has.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxChannelCount
    {
        int GetNumberOfChannels();
    }
}
