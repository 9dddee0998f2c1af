using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Information from the USB/Bluetooth processor: firmware major and minor (2 bytes each).
    /// </summary>
    public class InfoBoxInfo2 : InfoBox, IInfoBoxFirmwareVersions
    {
        public InfoBoxInfo2(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }

        public short GetFirmwareMajor() { return GetInt16(0); }

        public short GetFirmwareMinor() { return GetInt16(2); }
    }
}
