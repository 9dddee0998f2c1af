/*
 * Decodes a device status block: byte 0 packs the SD-card state and a battery code, and the
 * referent and shorts bytes follow it.
 */
using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Status byte, then three referent bytes and three shorts bytes.
    /// </summary>
    public class InfoBoxInfo : InfoBox, IInfoBoxSDState, IInfoBoxBatteryState, IInfoBoxReferents, IInfoBoxShorts
    {
        public InfoBoxInfo(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }

        /// <summary>
        /// Bits 3-5 of byte 0. For example, 0x2A masks to 0x28, and 0x28 &gt;&gt; 3 gives state 5.
        /// </summary>
        public SDCardState GetSDState() { return (SDCardState)((GetByte(0) & 0b00111000) >> 3); }

        /// <summary>
        /// Bits 0-2 of the same byte, a code from 0 to 7, are passed to HealthToPercent.
        /// </summary>
        public int GetBatteryPercent() { return HealthToPercent(GetByte(0) & 0b00000111); }

        public byte[] GetReferentBytes() { return GetBytes(1, 3); }

        public byte[] GetShortsBytes() { return GetBytes(4, 3); }
    }
}
