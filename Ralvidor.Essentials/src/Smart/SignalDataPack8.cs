/*
 * Parses a 31-byte packet with one sample per channel. The protocol byte at offset 2 and values
 * read at 5, 9 and 11 fill ServiceData[0..3], and signals are read from offset 12 onward in steps
 * of BPS.
 */
namespace Ralvidor.Essentials.Smart
{
    internal class SignalDataPack8 : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 31;
        public SignalDataPack8()
        {
            PacketDataSize = PACKETDATASIZE;
            SetParameters(1,4,8,3,1);
            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 12;
        }
        public override void SetData(byte[] contents_)
        {
            // Returns early without allocating when there are no chips, so any earlier arrays stay
            // as they were.
            if (ChipCount == 0 ) return;
            // Создаем массив сигналов
            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount];

            // Заполнение статистики
            int t32 = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = t32;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            ServiceData[2] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 4);
            ServiceData[3] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 6);

            // Сигналы
            for (int I = 0; I < TotalSignalChannelCount; I++) Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
        }
    }
}
