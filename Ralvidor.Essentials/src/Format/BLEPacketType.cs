/*
 * Packet kinds; Unknown is the zero value, so an unset field reads as Unknown.
 */
namespace Ralvidor.Essentials.Format
{
    public enum BLEPacketType
    {
        Unknown,
        Elratro_Continuous,
        Elratro_Plesm,
        MKS_EMG
    }
}
