/*
 * Lets a device info source return its referent settings as a raw byte array.
 */
namespace Ralvidor.Essentials.Smart
{
    public interface IInfoBoxReferents
    {
        byte[] GetReferentBytes();
    }
}
