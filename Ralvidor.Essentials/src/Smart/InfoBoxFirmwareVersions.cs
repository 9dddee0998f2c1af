using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// All firmware versions: major, minor, base major and base minor (2 bytes each).
    /// </summary>
    public class InfoBoxFirmwareVersions : InfoBox, IInfoBoxFirmwareVersions, IInfoBoxFirmwareBaseVersions
    {
        public InfoBoxFirmwareVersions(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }

        public short GetFirmwareMajor() { return GetInt16(0); }

        public short GetFirmwareMinor() { return GetInt16(2); }

        public short GetFirmwareBaseMajor() { return GetInt16(4); }

        public short GetFirmwareBaseMinor() { return GetInt16(6); }
    }
}
