/*
 * Parses a 29-byte packet with one sample per channel. ServiceData[0..3] take the protocol byte at
 * offset 2 and values at 5, 9 and 11, and signals start at offset 11, stepping BPS bytes.
 */
namespace Ralvidor.Essentials.Smart
{
    internal class SignalDataPack8b : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 29;
        public SignalDataPack8b()
        {
            PacketDataSize = PACKETDATASIZE;
            SetParameters(1,4,8,3,1);
            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 11;
        }
        public override void SetData(byte[] contents_)
        {
            // No chips means no parsing, and the earlier ServiceData and Signal arrays are kept.
            if (ChipCount == 0 ) return;

            // Создаем массив сигналов
            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount];

            int t32 = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = t32;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            ServiceData[2] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 4);
            ServiceData[3] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 6);

            // Values are read per channel only; there is no Density multiplier here.
            for (int I = 0; I < TotalSignalChannelCount; I++) Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
        }
    }
}
