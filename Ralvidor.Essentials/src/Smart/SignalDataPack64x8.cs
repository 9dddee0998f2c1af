/*
 * Parses an uncompressed 1546-byte packet with Density samples per channel. ServiceData[0] is the
 * protocol byte at offset 2, ServiceData[1..3] come from offsets 5, 9 and 11, and samples start at
 * 15.
 */
namespace Ralvidor.Essentials.Smart
{
    internal class SignalDataPack64x8 : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 1546;
        public const int PACKETDATASIZE_CHECK = 10;
        public SignalDataPack64x8()
        {
            PacketDataSize = PACKETDATASIZE;
            SetParameters(8, 4, 8, 3, 8);
            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 15;
        }
        public override void SetData(byte[] contents_)
        {
            // A zero ChipCount leaves ServiceData and Signal untouched.
            if (ChipCount == 0 ) return;
            // Создаем массив сигналов
            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount*Density];

            int t32 = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = t32;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            ServiceData[2] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 4);
            ServiceData[3] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 6);

            // One flat loop over Signal.Length reads every sample, BPS bytes apart, with no gaps.
            for (int I = 0; I < Signal.Length; I++) Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
        }
    }
}
