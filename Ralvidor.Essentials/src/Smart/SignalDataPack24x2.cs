/*
 * Parses a 153-byte packet with Density samples per channel, as set through SetParameters. The
 * protocol byte at offset 2 and values read at 5, 9 and 11 fill ServiceData[0..3].
 */
namespace Ralvidor.Essentials.Smart
{
    public class SignalDataPack24x2 : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 153;
        public const int PACKETDATASIZE_CHECK = 153;
        public SignalDataPack24x2()
        {
            PacketDataSize = PACKETDATASIZE;
            SetParameters(3, 4, 8, 3, 2);
            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 14;
        }
        public override void SetData(byte[] contents_)
        {
            // Returns before allocating anything when there are no chips, so the earlier arrays
            // are kept.
            if (ChipCount == 0 ) return;

            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount*Density];
            int t32 = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = t32;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            ServiceData[2] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 4);
            ServiceData[3] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 6);

            // Walking Signal.Length covers every channel-by-density slot, reading the slots back
            // to back from offset 14.
            for (int I = 0; I < Signal.Length; I++) Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
        }
    }
}
