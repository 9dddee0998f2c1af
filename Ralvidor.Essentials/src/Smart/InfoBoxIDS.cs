using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Device identification: the device ID (2 bytes) and the serial number (4 bytes), little-endian.
    /// </summary>
    public class InfoBoxIDS : InfoBox, IInfoBoxDeviceIdentification
    {
        public InfoBoxIDS(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }

        public short GetID() { return GetInt16(0); }

        public uint GetSerialNumber() { return GetUInt32(2); }
    }
}
