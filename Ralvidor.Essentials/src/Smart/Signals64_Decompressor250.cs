/*
 * Decodes one compressed 64-channel packet into the shared key frame. The header is copied and the
 * deltas applied, then one channel named in the trailer is given three raw bytes instead.
 */
using System;

namespace Ralvidor.Essentials.Smart
{
    internal class Signals64_Decompressor250:Signals64_Decompressor
    {
        public Signals64_Decompressor250(Pack64DecoderMode Mode) : base(Mode)
        {
        }

        public override byte[] GetData()
        {
            return _keyFrame;
        }
        public override void Launch(byte[] data)
        {
            Decompress(data);
        }
        void Decompress(byte[] data)
        {
            Array.Copy(data, _keyFrame, SIGNALS_64_POS);
            
            #region Расчёт размера несжатых данных и размера сжатых сигналов
            int v32 = data.Length - 4 - 1;
            
            //save last element pck number
            int k32 = data[v32] | data[v32 + 1] << 8 | data[v32 + 2] << 16
                | data[v32 + 3] << 24;
            // The low 6 bits of the little-endian word at Length-5 pick that channel; for example,
            // 10 maps to key frame offset 45.
            k32 &= 0x3F;     // количество оставшихся каналов на странице < 64
            
            int i32 = k32 * Q_SIGNAL_BYTES + 15;             // normally i32 is alterable array position incrementor
            #endregion

            int iIndex32 = v32 - Q_SIGNAL_BYTES;
            // The deltas go first so that the raw bytes, taken just before the word, override the
            // accumulated value.
            _decompress(data);
            _keyFrame[i32++] = data[iIndex32++];
            _keyFrame[i32++] = data[iIndex32++];
            _keyFrame[i32++] = data[iIndex32++];
        }        
    }
}
