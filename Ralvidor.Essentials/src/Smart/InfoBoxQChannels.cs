using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// The channel count in the first byte.
    /// </summary>
    public class InfoBoxQChannels : InfoBox, IInfoBoxChannelCount
    {
        public InfoBoxQChannels(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }

        public int GetNumberOfChannels() { return GetByte(0); }
    }
}
