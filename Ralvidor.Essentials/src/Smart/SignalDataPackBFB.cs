/*
 * Parses an 8-byte packet. ServiceData takes the protocol byte at offset 2 and the raw bytes at 5
 * and 6, and signals are read from offset 7 in steps of BPS.
 */
namespace Ralvidor.Essentials.Smart
{
    internal class SignalDataPackBFB : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 8;
        public SignalDataPackBFB()
        {
            PacketDataSize = PACKETDATASIZE;
            SetParameters(1,3,2,3,1);
            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 7;
        }
        public override void SetData(byte[] contents_)
        {
            if (ChipCount == 0 ) return;
            // Создаем массив сигналов
            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount];

            int t32 = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = t32;
            // Service values here are plain bytes rather than multi-byte reads, so each one ranges
            // from 0 to 255.
            ServiceData[1] = contents_[ServiceDataPosition];
            ServiceData[2] = contents_[ServiceDataPosition + 1];

            // Сигналы
            for (int I = 0; I < TotalSignalChannelCount; I++)
            {
                Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
            }
        }
    }
}
