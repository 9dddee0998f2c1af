using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// The 16-channel board: status byte, then two referent bytes and two shorts bytes.
    /// </summary>
    public class InfoBoxInfo16 : InfoBox, IInfoBoxSDState, IInfoBoxBatteryState, IInfoBoxReferents, IInfoBoxShorts
    {
        public InfoBoxInfo16(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }

        public SDCardState GetSDState() { return (SDCardState)((GetByte(0) & 0b00111000) >> 3); }

        public int GetBatteryPercent() { return HealthToPercent(GetByte(0) & 0b00000111); }

        public byte[] GetReferentBytes() { return GetBytes(1, 2); }

        public byte[] GetShortsBytes() { return GetBytes(3, 2); }
    }
}
