using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// A Smart frame: start delimiter, packet type, data type, length byte, checksum, the data, and
    /// the end delimiter. Data holds every byte between the checksum and the end delimiter.
    /// </summary>
    public abstract class PacketData : IThreadablePacket
    {
        public SmartConst.PacketType packetType { get; protected set; } = SmartConst.PacketType.PACK_UNKNOWN;

        // тело пакета включая заголовок и конечный признак
        public Byte[] Contents { get; protected set; }

        // данные пакета после заголовка
        public Byte[] Data { get; protected set; }

        public int ContentsLength { get { return Contents != null ? Contents.Length : 0; } }

        public int DataType { get { return ContentsLength > SmartConst.PacketDataTypePosition ? Contents[SmartConst.PacketDataTypePosition] : 0; } }

        protected PacketData(Byte[] contents)
        {
            if (contents == null) return;
            Contents = (Byte[])contents.Clone();
            if (Contents.Length > SmartConst.PacketTypePosition)
                packetType = (SmartConst.PacketType)Contents[SmartConst.PacketTypePosition];
            int length = Math.Max(0, Contents.Length - SmartConst.DataPosition - 1);
            Data = new Byte[length];
            Array.Copy(Contents, SmartConst.DataPosition, Data, 0, length);
        }

        public int GetDataLength()
        {
            return Data != null ? Data.Length : 0;
        }

        public int GetPacketTypeCode()
        {
            return (int)packetType;
        }

        public virtual int GetPacketSubTypeCode()
        {
            return DataType;
        }

        /// <summary>
        /// The checksum byte equals the low byte of the sum of the type, data type and length bytes.
        /// </summary>
        public bool CheckSumValid()
        {
            if (ContentsLength <= SmartConst.PacketCheckSumPosition) return false;
            byte sum = (byte)(Contents[SmartConst.PacketTypePosition] + Contents[SmartConst.PacketDataTypePosition] + Contents[SmartConst.PacketStatusPosition]);
            return Contents[SmartConst.PacketCheckSumPosition] == sum;
        }

        public bool DelimitersValid()
        {
            return ContentsLength > SmartConst.DataPosition
                && Contents[0] == SmartConst.START_DELIMITER
                && Contents[Contents.Length - 1] == SmartConst.END_DELIMITER;
        }
    }
}
