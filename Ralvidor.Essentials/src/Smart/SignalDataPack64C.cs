/*
 * Parses a 113-byte compressed 64-channel packet. Service values come from the packet itself.
 * Signal values come from the shared C250 decoder, which adds this packet's deltas to the key
 * frame left by the previous packet.
 */
namespace Ralvidor.Essentials.Smart
{
    internal class SignalDataPack64C : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 113;
        public SignalDataPack64C()
        {
            SetParameters(8,5,8,3,1);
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
            // The fifth service value is read backward from offset 114.
            ServiceData[4] = (int)ByteProcess.GetUInt4Backward(contents_, 114);

            // The decoder is shared across calls, so packets must be fed in order for the
            // accumulated values to stay consistent.
            Signals64_Decompressor decompressor = Pack64Decoder.GetInstance(Pack64DecoderMode.C250);
            decompressor.Launch(contents_);
            byte[] decompressedData = decompressor.GetData();
            for (int I = 0; I < TotalSignalChannelCount; I++)
            {
                Signal[I] = ByteProcess.GetInt3(decompressedData, SignalDataPosition + I * BPS);
            }
        }     
    }
}
