using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// The battery charge in percent in the first byte.
    /// </summary>
    public class InfoBoxInfoBattery : InfoBox, IInfoBoxBatteryState
    {
        public InfoBoxInfoBattery(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }

        public int GetBatteryPercent() { return GetByte(0); }
    }
}
