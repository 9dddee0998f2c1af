using System;
using System.Security.Cryptography;

namespace MediaLibrary.Common
{
    public class RngProvider
    {
        private static RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();

        /// <summary>
        /// Return uint value of random number. Returns only non-zero value.
        /// </summary>
        /// <returns></returns>
        public static uint GetRandomNumber()
        {
            byte[] rngBuff = new byte[sizeof(uint)];
            // Every byte is non-zero, so the result is never zero; its smallest possible value is
            // 0x01010101.
            provider.GetNonZeroBytes(rngBuff);
            return BitConverter.ToUInt32(rngBuff, 0);
        }
    }
}
