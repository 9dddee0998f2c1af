using System;
using System.Collections.Generic;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Bit mask over the physical inputs of an amplifier: bit i of the mask (byte i / 8, bit i % 8)
    /// is the physical channel UID.FP1 + i. The device version gives the number of inputs: eight per
    /// chip, one mask byte per chip.
    /// </summary>
    public class ElectrodeBitArray : ICloneable
    {
        protected byte[] rbytes = null;

        public ElectrodeBitArray() { }

        /// <param name="bitslow">Bits for the first 32 inputs.</param>
        /// <param name="bitshigh">Bits for the second 32 inputs.</param>
        public ElectrodeBitArray(uint bitslow, uint bitshigh)
        {
            rbytes = new byte[8];
            for (int i = 0; i < 4; i++)
            {
                rbytes[i] = (byte)(bitslow >> (8 * i));
                rbytes[i + 4] = (byte)(bitshigh >> (8 * i));
            }
        }

        /// <param name="bits">Bits for the first 24 (Mode24BitEnabled) or 32 inputs.</param>
        public ElectrodeBitArray(uint bits, bool Mode24BitEnabled)
        {
            rbytes = new byte[Mode24BitEnabled ? 3 : 4];
            for (int i = 0; i < rbytes.Length; i++) rbytes[i] = (byte)(bits >> (8 * i));
        }

        public bool Valid { get { return rbytes != null && rbytes.Length > 0; } }

        /// <summary>
        /// Mask bytes (8-input chips) for a device version: 64 inputs for 98, 32 for 94 and 96,
        /// otherwise 24.
        /// </summary>
        public int GetByteCount(int Version)
        {
            switch (Version)
            {
                case 98:
                    return 8;
                case 94:
                case 96:
                    return 4;
                default:
                    return 3;
            }
        }

        public static byte[] GetBytesForChannels(UID[] uidList, int Version)
        {
            byte[] ret = new byte[new ElectrodeBitArray().GetByteCount(Version)];
            if (uidList != null)
            {
                foreach (UID uid in uidList)
                {
                    int bit = uid - UID.FP1;
                    if (bit >= 0 && bit < ret.Length * 8) ret[bit / 8] |= (byte)(1 << (bit % 8));
                }
            }
            return ret;
        }

        public static List<UID> GetChannelsForBytes(byte[] bytes, int Version)
        {
            List<UID> ret = new List<UID>();
            if (bytes == null) return ret;
            int count = Math.Min(bytes.Length, new ElectrodeBitArray().GetByteCount(Version)) * 8;
            for (int bit = 0; bit < count; bit++)
            {
                if ((bytes[bit / 8] & (1 << (bit % 8))) != 0) ret.Add(UID.FP1 + bit);
            }
            return ret;
        }

        /// <summary>
        /// Same bits set; a missing byte counts as zero.
        /// </summary>
        public bool TheSameAs(ElectrodeBitArray other)
        {
            if (other == null) return false;
            int length = Math.Max(rbytes == null ? 0 : rbytes.Length, other.rbytes == null ? 0 : other.rbytes.Length);
            for (int i = 0; i < length; i++)
            {
                if (GetByte(i) != other.GetByte(i)) return false;
            }
            return true;
        }

        byte GetByte(int Index)
        {
            return (rbytes != null && Index < rbytes.Length) ? rbytes[Index] : (byte)0;
        }

        public void Invert()
        {
            if (rbytes == null) return;
            for (int i = 0; i < rbytes.Length; i++) rbytes[i] = (byte)~rbytes[i];
        }

        public object Clone()
        {
            ElectrodeBitArray ret = (ElectrodeBitArray)MemberwiseClone();
            if (rbytes != null) ret.rbytes = (byte[])rbytes.Clone();
            return ret;
        }
    }
}
