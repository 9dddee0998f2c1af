/*
 * Parses an uncompressed 404-byte packet with Density samples per channel. The protocol byte at
 * offset 2 and values at 5, 9 and 11 fill ServiceData[0..3], and all samples follow from offset
 * 15.
 */
namespace Ralvidor.Essentials.Smart
{
    public class SignalDataPack64x2 : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 404;
        public const int PACKETDATASIZE_CHECK = 142;

        public SignalDataPack64x2()
        {
            PacketDataSize = PACKETDATASIZE;
            SetParameters(8,4,8,3,2);

            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 15;
        }
        public override void SetData(byte[] contents_)
        {
            // Zero chips means nothing is parsed and the previous arrays remain.
            if (ChipCount == 0 ) return;

            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount*Density];

            int t32 = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = t32;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            ServiceData[2] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 4);
            ServiceData[3] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 6);

            // Reads channels times Density values back to back, one every BPS bytes.
            for (int I = 0; I < Signal.Length; I++)
                Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
        }    
    }
}
