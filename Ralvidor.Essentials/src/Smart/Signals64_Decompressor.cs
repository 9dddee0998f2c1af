/*
 * Rebuilds 64 three-byte signal values from delta-compressed packet bytes. _decompress unpacks 64
 * twelve-bit deltas from the 96 bytes after the 15-byte header and widens large ones through a
 * power-of-two table. It then adds them to the values kept in _keyFrame, so every call builds on
 * the frame before it. Subclasses supply Launch and GetData; the base versions do nothing, and
 * GetData returns null.
 */
using System;

namespace Ralvidor.Essentials.Smart
{
    internal class Signals64_Decompressor
    {
        protected const int Q_CHANNELS_64 = 64;
        protected const int Q_SIGNAL_BYTES = 3;
        protected const int SIGNALS_64_POS = 15;

        const int _qRawBits = 7;
        const int _qRawBitsMask = 0x7F;
        const int _qTblIdxBitsMask = 0x0780;
        const int _qCompressBits = 12;
        const int _qUnusedBits = 20;

        public Pack64DecoderMode Mode { get; private set; } = Pack64DecoderMode.C250;

        public Signals64_Decompressor(Pack64DecoderMode Mode)
        {
            this.Mode = Mode;
        }
#region Variables
        /// <summary>
        /// Entry t is 2 to the power t; the widening step shifts it left by 7 to form the high part
        /// of a large delta.
        /// </summary>
        protected int[] _compressTable = new int[]{1,2,4,8,16,32,64,128,
                                        256,512,1024,2048,4096,8192,16384,32768};
        /// <summary>
        /// Holds 15 header bytes, 64 three-byte signals at 15..206 and 4 trailing bytes; the
        /// signals persist as the base for the next deltas.
        /// </summary>
        protected byte[] _keyFrame = new byte[SIGNALS_64_POS + 196];
        #endregion
        #region Public Functions
        /// <summary>
        /// Получение данных из принятого массива, который был запакован.
        /// </summary>
        /// <returns></returns>
        public virtual byte[] GetData()
        {
            return null;
        }
        /// <summary>
        /// Декомпрессия входной посылки и запись ее в напаравленный массив данных.
        /// </summary>
        /// <param name="data"> Входной сжатый массив </param>
        public virtual void Launch(byte[] data)
        {

        }

        #endregion
        #region Private Functions 
        /// <summary>
        /// Функция декомпрессии.
        /// </summary>
        /// <param name="data"></param>
        protected byte[] _decompress(byte[] data)
        {
            byte[] tmp = new byte[192];
            int j = 0;
            int r = 0, i = 0;
            int tEduinc = 0;
            // Each pass consumes 3 packed bytes and yields two deltas, so the 32 passes read
            // data[15..110].
            for(int gui16I = 0, n = SIGNALS_64_POS, m = 0;gui16I < 16*2; gui16I++)
            {
                int delta;
                byte b;
                b = data[n++];
                delta = b;
                b = data[n++];
                delta |= b << 8;
                // Shifting left and then right by 20 keeps the low 12 bits and sign-extends them;
                // for example, bytes 0xFF and 0x0F give -1.
                delta <<= _qUnusedBits;
                delta >>= _qUnusedBits;
                // Above ±127, bits 7 to 10 of the magnitude give index t, lowered by one when
                // nonzero, and the result becomes the low 7 bits plus table[t] shifted left by 7.
                // For example, 384 gives t=2 and becomes 512, while 200 stays 200.
                if(Math.Abs(delta) > 127)
                {
		            // значение не помещается в битовое поле
		            // сжатие данных
		            if(delta < 0)
		            {
			            delta = -delta;
			            tEduinc = (delta & _qTblIdxBitsMask) >> 7;  
			            if(tEduinc > 0) tEduinc--;
			            i = _compressTable[tEduinc];
			            delta &= _qRawBitsMask;        
			            delta |= i << _qRawBits;
			            delta = -delta;
		            }
		            else if(delta > 0)
		            {
			            tEduinc = (delta & _qTblIdxBitsMask) >> 7;  
			            if(tEduinc > 0) tEduinc--;
			            i = _compressTable[tEduinc];
			            delta &= _qRawBitsMask;
			            delta |= i << _qRawBits;
		            }
                }
                // The delta is doubled and stored as 24 bits, high byte first. The later shift
                // right by 6 multiplies it by 4 again, so a delta of 5 adds 40.
                delta <<= 1;
                tmp[m++] = (byte)(delta >> 16);
                tmp[m++] = (byte)(delta >> 8);
                tmp[m++] = (byte)delta;
                // The second delta is the high nibble of the middle byte plus the third byte
                // shifted up by 4.
                b >>= 4;
                delta = b;
                b = data[n++];
                delta |= b << 4;
                delta <<= _qUnusedBits;
                delta >>= _qUnusedBits;
	            // получение приращения
                if(Math.Abs(delta) > 127)
                {
		            // значение не помещается в битовое поле
		            // сжатие данных
		            if(delta < 0)
		            {
			            delta = -delta;
			            tEduinc = (delta & _qTblIdxBitsMask) >> 7;  
			            if(tEduinc > 0) tEduinc--;
			            i = _compressTable[tEduinc];
			            delta &= _qRawBitsMask;
			            delta |= i << _qRawBits;
			            delta = -delta;
		            }
		            else if(delta > 0)
		            {
			            tEduinc = (delta & _qTblIdxBitsMask) >> 7;  
			            if(tEduinc > 0) tEduinc--;
			            i = _compressTable[tEduinc];
			            delta &= _qRawBitsMask;
			            delta |= i << _qRawBits;
		            }
                }

                delta <<= 1;
                tmp[m++] = (byte)(delta >> 16);
                tmp[m++] = (byte)(delta >> 8);
                tmp[m++] = (byte)delta;
            }	
            // перебор сигнальных каналов
            for(int gui16I = 0, n = SIGNALS_64_POS, m = 0, q = SIGNALS_64_POS;gui16I < 64; gui16I++)
            {
		        // восстановление межкадровой разности
		        j = _keyFrame[n++] << 24;
		        j |= _keyFrame[n++] << 16;
		        j |= _keyFrame[n++] << 8;
		        j >>= 8;
		        //получение значения до прибавления разности
		        r = tmp[m++] << 24;
		        r |= tmp[m++] << 16;
		        r |= tmp[m++] << 8;
		        r >>= 6;

		        // The sum is written back in place and truncated to 24 bits; for example, 1000
		        // plus a delta of 5 becomes 1040.
		        j += r;        	
		        _keyFrame[q++] = (byte)((j & 0x00FF0000) >> 16);	
		        _keyFrame[q++] = (byte)((j & 0x0000FF00) >> 8);
		        _keyFrame[q++] = (byte)((j & 0x000000FF));	
            }	
            // The shared buffer itself is returned, so the next call changes what callers already
            // hold.
            return _keyFrame;
        }
        #endregion
    }
}
