// Stand-in for the Dicom library: a set of data elements, each kept as the bytes it is written with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Dicom
{
    /// <summary>Data elements by tag; values are encoded as their VR asks, padded to an even length.</summary>
    public class DicomDataset
    {
        private readonly SortedDictionary<uint, KeyValuePair<DicomTag, byte[]>> items = new SortedDictionary<uint, KeyValuePair<DicomTag, byte[]>>();

        public void Add(DicomTag tag, string value)
        {
            Add(tag, Encoding.ASCII, value);
        }

        public void Add(DicomTag tag, Encoding encoding, string value)
        {
            Set(tag, Pad(encoding.GetBytes(value ?? ""), tag.VR == "UI" ? (byte)0 : (byte)' '));
        }

        public void Add(DicomTag tag, DicomUID uid)
        {
            Add(tag, uid.UID);
        }

        /// <summary>A date (DA: yyyyMMdd) or a time (TM: HHmmss) of value.</summary>
        public void Add(DicomTag tag, DateTime value)
        {
            Add(tag, value.ToString(tag.VR == "TM" ? "HHmmss" : "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
        }

        public void Add(DicomTag tag, ushort value)
        {
            Set(tag, BitConverter.GetBytes(value));
        }

        public void AddOrUpdate(DicomTag tag, string value)
        {
            Add(tag, value);
        }

        public bool Contains(DicomTag tag)
        {
            return items.ContainsKey(tag.Key);
        }

        internal void Set(DicomTag tag, byte[] value)
        {
            items[tag.Key] = new KeyValuePair<DicomTag, byte[]>(tag, value);
        }

        internal byte[] GetBytes(DicomTag tag)
        {
            KeyValuePair<DicomTag, byte[]> item;
            return items.TryGetValue(tag.Key, out item) ? item.Value : null;
        }

        internal ushort GetUShort(DicomTag tag)
        {
            byte[] bytes = GetBytes(tag);
            return bytes == null ? (ushort)0 : BitConverter.ToUInt16(bytes, 0);
        }

        /// <summary>The text of an element, without its padding.</summary>
        internal string GetString(DicomTag tag)
        {
            byte[] bytes = GetBytes(tag);
            return bytes == null ? null : Encoding.ASCII.GetString(bytes).TrimEnd('\0', ' ');
        }

        internal static byte[] Pad(byte[] value, byte pad)
        {
            if (value.Length % 2 == 0)
                return value;
            byte[] padded = new byte[value.Length + 1];
            Buffer.BlockCopy(value, 0, padded, 0, value.Length);
            padded[value.Length] = pad;
            return padded;
        }

        /// <summary>Writes every element in tag order, explicit VR little endian.</summary>
        internal void Write(BinaryWriter writer)
        {
            foreach (KeyValuePair<DicomTag, byte[]> item in items.Values)
            {
                DicomTag tag = item.Key;
                writer.Write(tag.Group);
                writer.Write(tag.Element);
                writer.Write(Encoding.ASCII.GetBytes(tag.VR));
                if (LongLengthVRs.Contains(tag.VR))
                {
                    writer.Write((ushort)0);
                    writer.Write((uint)item.Value.Length);
                }
                else
                    writer.Write((ushort)item.Value.Length);
                writer.Write(item.Value);
            }
        }

        /// <summary>The size Write takes, in bytes.</summary>
        internal int WrittenLength
        {
            get { return items.Values.Sum(i => (LongLengthVRs.Contains(i.Key.VR) ? 12 : 8) + i.Value.Length); }
        }

        private static readonly string[] LongLengthVRs = { "OB", "OD", "OF", "OL", "OW", "SQ", "UC", "UN", "UR", "UT" };
    }
}
