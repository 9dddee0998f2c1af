/*
 * Parses a 23-byte packet. The protocol byte at offset 2, a value read at 5 and the raw byte at 9
 * fill ServiceData[0..2], and signals follow from offset 10 in steps of BPS.
 */
namespace Ralvidor.Essentials.Smart
{
    internal class SignalDataPack6 : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 23;
        public SignalDataPack6()
        {
            PacketDataSize = PACKETDATASIZE;
            SetParameters(1,3,6,3,1);
            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 10;
        }
        public override void SetData(byte[] contents_)
        {
            if (ChipCount == 0 ) return;
            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount];

            // Заполнение статистики
            int protocol = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = protocol;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            // Only entries 0 to 2 are set here; the byte at 9 sits just before the signal area at
            // 10.
            ServiceData[2] = contents_[9];

            // Сигналы
            for (int I = 0; I < TotalSignalChannelCount; I++) Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
        }
    }
}
