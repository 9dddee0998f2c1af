using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// The ADS gains, one byte per input signal.
    /// </summary>
    public class InfoBoxGains : InfoBox, IInfoBoxGains
    {
        public InfoBoxGains(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }

        public byte[] GetGains() { return GetBytes(0, data.Length); }
    }
}
