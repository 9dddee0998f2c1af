/*
 * Parses a 56-byte packet with one sample per channel. The protocol byte at offset 2 goes to
 * ServiceData[0], and values read at 5, 9 and 11 fill ServiceData[1..3]. Signals are read from
 * offset 13 in steps of BPS.
 */
namespace Ralvidor.Essentials.Smart
{
    internal class SignalDataPack16 : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 56;
        public SignalDataPack16()
        {
            PacketDataSize = PACKETDATASIZE;
            SetParameters(2,4,8,3,1);
            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 13;
        }
        public override void SetData(byte[] contents_)
        {
            // With no chips the method leaves ServiceData and Signal as they were.
            if (ChipCount == 0 ) return;
            // Создаем массив сигналов
            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount];

            int t32 = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = t32;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            ServiceData[2] = ByteProcess.GetUshort(contents_, ServiceDataPosition + 4);
            ServiceData[3] = ByteProcess.GetUshort(contents_, ServiceDataPosition + 6);

            for (int I = 0; I < TotalSignalChannelCount; I++) Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
        }

    }
}
