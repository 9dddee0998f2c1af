using System;

namespace Ralvidor.Essentials
{
    /// <summary>
    /// A filter setting: cut or notch frequency in Hz, notch width and flags (order, origin).
    /// Two settings are equal when all three are.
    /// </summary>
    [Serializable]
    public struct SoftFilter
    {
        public double Freq;
        public double Delta;
        public FilterFlags Flags;

        public SoftFilter(double Freq, double Delta = 0, FilterFlags Flags = FilterFlags.Order_Default)
        {
            this.Freq = Freq;
            this.Delta = Delta;
            this.Flags = Flags;
        }

        /// <summary>
        /// A frequency is set.
        /// </summary>
        public bool Defined { get { return Freq > 0; } }

        /// <summary>
        /// The setting packed in four bytes (frequency in hundredths of Hz in the low word, width in
        /// tenths of Hz, the low byte of the flags), so that a FilterCheckCode of it changes with it.
        /// </summary>
        public uint CheckCode
        {
            get { return ((uint)Math.Round(Freq * 100) & 0xFFFF) | (((uint)Math.Round(Delta * 10) & 0xFF) << 16) | (((uint)Flags & 0xFF) << 24); }
        }

        public void SetValues(double Freq, double Delta, FilterFlags Flags)
        {
            this.Freq = Freq;
            this.Delta = Delta;
            this.Flags = Flags;
        }

        /// <summary>
        /// Flags of a notch setting, tested on its Flags: StrictMask covers the component bits.
        /// </summary>
        public static class NotchFlags
        {
            public const FilterFlags StrictMask = FilterFlags.ComponentMask;
        }

        public static bool operator ==(SoftFilter a, SoftFilter b)
        {
            return a.Freq == b.Freq && a.Delta == b.Delta && a.Flags == b.Flags;
        }

        public static bool operator !=(SoftFilter a, SoftFilter b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is SoftFilter && this == (SoftFilter)obj;
        }

        public override int GetHashCode()
        {
            return Freq.GetHashCode() ^ Delta.GetHashCode() ^ (int)Flags;
        }

        public override string ToString()
        {
            return Delta != 0 ? Freq + "±" + Delta : Freq.ToString();
        }
    }
}
