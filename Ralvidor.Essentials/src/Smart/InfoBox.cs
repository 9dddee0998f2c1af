namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Base of the decoded info packet variants. Bytes past the data length read as 0.
    /// </summary>
    public abstract class InfoBox
    {
        protected byte[] data;

        protected InfoBox() { }

        protected InfoBox(byte[] contents_, long DataLength)
        {
            int length = contents_ == null ? 0 : (int)System.Math.Min(DataLength, contents_.Length);
            data = new byte[System.Math.Max(length, 0)];
            if (length > 0) System.Array.Copy(contents_, data, length);
        }

        protected byte GetByte(int Index)
        {
            return (data != null && Index >= 0 && Index < data.Length) ? data[Index] : (byte)0;
        }

        /// <summary>Little-endian 16-bit value.</summary>
        protected short GetInt16(int Index)
        {
            return (short)(GetByte(Index) | (GetByte(Index + 1) << 8));
        }

        /// <summary>Little-endian 32-bit value.</summary>
        protected uint GetUInt32(int Index)
        {
            return (uint)(GetByte(Index) | (GetByte(Index + 1) << 8) | (GetByte(Index + 2) << 16) | (GetByte(Index + 3) << 24));
        }

        protected byte[] GetBytes(int Index, int Count)
        {
            byte[] ret = new byte[Count];
            for (int i = 0; i < Count; i++) ret[i] = GetByte(Index + i);
            return ret;
        }

        /// <summary>
        /// Battery health 0..7 from the status byte, in percent: 7 or more is full, 0 is empty.
        /// </summary>
        public static int HealthToPercent(int Health)
        {
            if (Health <= 0) return 0;
            if (Health >= 7) return 100;
            return Health * 100 / 7;
        }
    }
}
