/*
 * Holds a colour as one unsigned ARGB number and converts it to and from System.Drawing.Color and
 * an eight-digit hex string, which XML serialization writes as the Value attribute. Zero doubles
 * as no colour, so fully transparent black reads the same as unset. Copies, equality and hashing
 * go by that number alone.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A colour kept as its 32-bit ARGB value, so settings store it as one hex attribute.
    /// </summary>
    [Serializable]
    public class ColorStorage : ICloneable
    {
        private uint argb;

        public ColorStorage()
        {
        }

        public ColorStorage(uint Argb)
        {
            argb = Argb;
        }

        public ColorStorage(Color color)
        {
            Set(color);
        }

        /// <summary>
        /// "X8" writes eight upper-case hex digits, so opaque red is "FFFF0000"; reading accepts no
        /// "0x" prefix, and malformed text throws.
        /// </summary>
        [XmlAttribute("Value")]
        public string ValueHex
        {
            get { return argb.ToString("X8"); }
            set { argb = string.IsNullOrEmpty(value) ? 0 : uint.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture); }
        }

        public void Set(uint Argb)
        {
            argb = Argb;
        }

        public void Set(Color color)
        {
            // The unchecked cast keeps the bit pattern, so any colour with alpha 0x80 or more,
            // negative as an int, stays whole.
            argb = unchecked((uint)color.ToArgb());
        }

        /// <summary>A colour is set (an empty value reads as 0, no colour).</summary>
        public bool IsDefined()
        {
            return argb != 0;
        }

        public uint ToUint()
        {
            return argb;
        }

        public Color ToColor()
        {
            return Color.FromArgb(unchecked((int)argb));
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            ColorStorage other = obj as ColorStorage;
            return other != null && other.argb == argb;
        }

        public override int GetHashCode()
        {
            return argb.GetHashCode();
        }
    }
}
