/*
 * Parses a 202-byte packet with Density samples per channel. The protocol byte at offset 2 and
 * values read at 5, 9 and 11 go to ServiceData[0..3], and all samples follow from offset 15.
 */
namespace Ralvidor.Essentials.Smart
{
    public class SignalDataPack32x2 : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 202;
        public const int PACKETDATASIZE_CHECK = 202;
        public SignalDataPack32x2()
        {
            PacketDataSize = PACKETDATASIZE;
            SetParameters(4, 4, 8, 3, 2);

            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 15;
        }
        public override void SetData(byte[] contents_)
        {
            if (ChipCount == 0 ) return;
            // Создаем массив сигналов
            ServiceData = new int[ServiceChannelCount];
            // Sized as channels times Density so that each channel's extra samples get their own
            // slots.
            Signal = new int[TotalSignalChannelCount*Density];

            int t32 = contents_[SubTypePosition];              // Протокол
            ServiceData[0] = t32;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            ServiceData[2] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 4);
            ServiceData[3] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 6);

            // Samples are read one after another, one every BPS bytes, with no gaps.
            for (int I = 0; I < Signal.Length; I++) Signal[I] = ByteProcess.GetInt3(contents_, SignalDataPosition + I * BPS);
        }
    }
}
