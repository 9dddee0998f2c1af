using System;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// One info value a device sends in its info channel: impedance, DC level and the like, for
    /// one contact. A code word holds the value type in bits 28-31, the contact in bits 16-27 and
    /// the value in bits 0-15; value 0xffff is the special (out of range) value.
    /// </summary>
    public class InfoChannelElement
    {
        public const int SpecialCode = 0xffff;

        /// <summary>The value type of the stream this element decodes.</summary>
        public InfoChannelElementType MasterDataType;
        public InfoChannelElementType DataType;
        public UID LogicalUID;
        public int DeviceIndex;
        public bool Active;
        public bool SpecialValue;
        public double ResultValue;

        public InfoChannelElement()
        {
        }

        public InfoChannelElement(InfoChannelElementType MasterDataType)
        {
            this.MasterDataType = MasterDataType;
        }

        public string ValueStr
        {
            get { return SpecialValue ? "---" : ResultValue.ToString("0.##"); }
        }

        public InfoChannelElementType GetDataType(int Code)
        {
            return (InfoChannelElementType)((Code >> 28) & 0xf);
        }

        /// <summary>The element a code word carries, or null when the word is empty or of no known type.</summary>
        public InfoChannelElement Decode(int Code, int DeviceIndex)
        {
            if (Code == 0) return null;
            var type = GetDataType(Code);
            if (type == InfoChannelElementType.Undetermined || !Enum.IsDefined(typeof(InfoChannelElementType), type)) return null;
            int value = Code & 0xffff;
            return new InfoChannelElement(MasterDataType)
            {
                DataType = type,
                LogicalUID = (UID)((Code >> 16) & 0xfff),
                DeviceIndex = DeviceIndex,
                Active = true,
                SpecialValue = value == SpecialCode,
                ResultValue = value == SpecialCode ? 0 : value,
            };
        }

        /// <summary>The code word that carries this element: type, UID and value, as Decode reads it.</summary>
        public uint GetData()
        {
            int value = SpecialValue ? SpecialCode : (int)Math.Max(0, Math.Min(SpecialCode - 1, Math.Round(ResultValue)));
            return ((uint)DataType << 28) | (((uint)LogicalUID & 0xfff) << 16) | (uint)value;
        }

        /// <summary>The value as written to an export, or "---" when none was measured.</summary>
        public string ToExportString()
        {
            return SpecialValue || !Active ? "---" : ResultValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool Valid()
        {
            return Active && !SpecialValue;
        }

        public bool IsHardwareReferent()
        {
            return LogicalUID == UID.RF || LogicalUID == UID.N_REF;
        }
    }
}
