/*
 * Decodes a packet carrying two compressed 64-channel frames into one output buffer. Launch
 * appends a copy of bytes 11..14 as a trailer and builds a 118-byte half packet for each frame: a
 * 15-byte header, 99 compressed bytes and the trailer. Each half runs through the shared key-frame
 * decoder in turn, so the second frame is decoded on top of the first, and the results are copied
 * out.
 */
using System;

namespace Ralvidor.Essentials.Smart
{
    internal class Signals64_Decompressor500 : Signals64_Decompressor
    {
        const int COMPRESED_SIGNALS_LEN = 99;
        const int DECOMPRESSED_SIGNALS_LEN = 192;
        const int SECOND_DISCRETE_POS = 207;

        public Signals64_Decompressor500(Pack64DecoderMode Mode) : base(Mode)
        {
        }

        #region Variables
        /// <summary>
        /// 403 bytes: the header and first-frame signals at 0..206, then the second frame's signals
        /// and trailer at 207..402.
        /// </summary>
        byte[] _keyFrame64x2 = new byte[SECOND_DISCRETE_POS + 196];
        byte[] halfData = new byte[118];
        #endregion
        #region Public Functions
        public override byte[] GetData()
        {
            return _keyFrame64x2;
        }

        /// <summary>
        /// Декомпрессия входной посылки и запись ее в напаравленный массив данных.              
        /// </summary>
        /// <param name="data"> Входной сжатый массив </param>
        public override void Launch(byte[] data)
        {
            byte[] protocolNumber = new byte[4];
            Array.Copy(data,11,protocolNumber,0, 4);
            int newLen = data.Length + 4;
            // Array.Resize allocates a new array, so the caller's packet is left unchanged.
            Array.Resize(ref data, newLen);
            Array.Copy(protocolNumber, 0, data, data.Length - 4, 4);
            DecompressPart1(data);
            // Only bytes 0..206 are copied; the first frame's trailer is left out.
            Array.Copy(_keyFrame, 0, _keyFrame64x2, 0, SECOND_DISCRETE_POS);
            DecompressPart2(data);
            Array.Copy(_keyFrame, SIGNALS_64_POS, _keyFrame64x2, SECOND_DISCRETE_POS, 196); 
        }
        internal byte[] DecompressPart1(byte[] data)
        {
            Array.Copy(data, halfData, halfData.Length);
            Array.Copy(data, data.Length - 4, halfData, halfData.Length - 4, 4);
            Decompress(halfData, 1);
            return _keyFrame;
        }
        byte[] DecompressPart2(byte[] data)
        {
            for (int tEI32 = 0; tEI32 < halfData.Length; tEI32++)
	        {
		        halfData[tEI32] = 0xAA;	
	        }
	        Array.Copy(data, halfData, SIGNALS_64_POS);
	        // The second frame's compressed bytes start at offset 114 (99+15) and fill halfData
	        // 15..113.
	        Array.Copy(data, COMPRESED_SIGNALS_LEN + 15, halfData, SIGNALS_64_POS, halfData.Length - SIGNALS_64_POS - 4);
            Array.Copy(data, data.Length - 4, halfData, halfData.Length - 4, 4);
            Decompress(halfData, 2);
            return _keyFrame;
        }
        #endregion
        #region Private Functions 
        byte[] Decompress(byte[] data,int Stage)
        {
	        Array.Copy(data, _keyFrame, SIGNALS_64_POS);
	        Array.Copy(data, data.Length - 4, _keyFrame, _keyFrame.Length - 4, 4);

            int v32 = data.Length - 4;                                  
            int k32 = data[v32] | data[v32 + 1] << 8 | data[v32 + 2] << 16
                | data[v32 + 3] << 24;
            // The trailer is the copy of data[11..14], so for both halves the raw channel is
            // data[11] & 0x3F.
            k32 &= 0x3F;
            int i32 = k32*Q_SIGNAL_BYTES+SIGNALS_64_POS;
            int iIndex32 = v32 - Q_SIGNAL_BYTES;// Итератор.
            _decompress(data);
            // The raw bytes at 111..113, the last 3 of the 99 compressed bytes, replace that
            // channel after the deltas are applied.
            _keyFrame[i32++] = data[iIndex32++];
            _keyFrame[i32++] = data[iIndex32++];
            _keyFrame[i32++] = data[iIndex32++];
            return _keyFrame;
        }
        #endregion
    }
}
