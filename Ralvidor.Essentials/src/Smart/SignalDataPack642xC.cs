/*
 * Parses a 208-byte packet that holds two compressed 64-channel frames. Service values are read
 * from the packet itself. The samples come from the shared C500 decoder, which rebuilds both
 * frames against its stored key frame.
 */
namespace Ralvidor.Essentials.Smart
{
    internal class SignalDataPack642xC : SignalDataPackBase
    {
        public const int PACKETDATASIZE = 208;
        public SignalDataPack642xC()
        {
            SetParameters(8,5,8,3,2);
            SubTypePosition = 2;
            ServiceDataPosition = 5;
            SignalDataPosition = 15;
        }
        public override void SetData(byte[] contents_)
        {
            if (ChipCount == 0 ) return;
            // Создаем массив сигналов
            ServiceData = new int[ServiceChannelCount];
            Signal = new int[TotalSignalChannelCount*Density];

            int t32 = contents_[SubTypePosition];              // Протокол

            ServiceData[0] = t32;
            ServiceData[1] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition);
            ServiceData[2] = (int)ByteProcess.GetUInt4(contents_, ServiceDataPosition + 4);
            // This layout carries no fourth service value, so it is fixed at 0.
            ServiceData[3] = 0;
            ServiceData[4] = (int)ByteProcess.GetUInt4Backward(contents_, 11);

            Signals64_Decompressor decompressor = Pack64Decoder.GetInstance(Pack64DecoderMode.C500);
            decompressor.Launch(contents_);
            byte[] decompressedData = decompressor.GetData();
            for (int I = 0; I < Signal.Length; I++)
            {
                // The decoder's buffer holds the first frame at 15..206 and the second frame
                // directly after it, from 207.
                Signal[I] = ByteProcess.GetInt3(decompressedData, SignalDataPosition + I * BPS);
            }
        }    
    }
}
