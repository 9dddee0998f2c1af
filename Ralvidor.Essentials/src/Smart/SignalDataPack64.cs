/*
 * Parses an uncompressed 64-channel packet whose size the caller chooses: 202 bytes normally, or
 * 206 for the extended layout. ServiceData[0..3] come from offsets 2, 5, 9 and 11, and signals
 * come from offset 15. The extended layout adds a fifth service value.
 */
namespace Ralvidor.Essentials.Smart
{
    internal class SignalDataPack64 : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 202, PACKETDATASIZE_EX = 206;

        public SignalDataPack64(int _PacketDataSize)
        {
            PacketDataSize = _PacketDataSize;
            SetParameters(8, 5, 8, 3, 1);
            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 15;
        }
        public override void SetData(byte[] contents_)
        {
            if (ChipCount == 0 ) return;

            // Создаем массив сигналов
            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount];

            int t32 = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = t32;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            ServiceData[2] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 4);
            ServiceData[3] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 6);
            for (int I = 0; I < TotalSignalChannelCount; I++) Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
            // Only the 206-byte layout carries the extra value, read at offset 207 (15+196-1-3);
            // any other size stores -2 instead.
            if (PacketDataSize == PACKETDATASIZE_EX)
            {
                ServiceData[4] = (int)ByteProcess.GetUInt4Backward(contents_, 15+196-1-3);
            }
            else ServiceData[4] = -2;
        }    
    }
}
