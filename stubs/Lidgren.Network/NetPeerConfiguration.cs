// Stand-in for Lidgren.Network.NetPeerConfiguration: application name and the UDP address to bind.
using System.Net;

namespace Lidgren.Network
{
    public class NetPeerConfiguration
    {
        public NetPeerConfiguration(string appIdentifier)
        {
            AppIdentifier = appIdentifier;
        }

        // Peers of another application name are refused.
        public string AppIdentifier { get; private set; }

        // 0 lets the system choose a free port.
        public int Port { get; set; }

        public IPAddress LocalAddress { get; set; } = IPAddress.Any;
    }
}
