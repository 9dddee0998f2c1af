/*
 * Lets a device info source return its shorts data as a raw byte array.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxShorts
    {
        byte[] GetShortsBytes();
    }
}
