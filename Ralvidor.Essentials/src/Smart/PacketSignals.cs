using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// A Smart frame that carries signal samples.
    /// </summary>
    public class PacketSignals : PacketData
    {
        public PacketSignals(Byte[] contents) : base(contents)
        {
        }
    }
}
