// Stand-in for Lidgren.Network.NetConnection: the far end of a connection.
using System.Net;

namespace Lidgren.Network
{
    /// <summary>
    /// Holds only peer, endpoint and status; Lidgren's real connection also sends, disconnects and
    /// keeps statistics.
    /// </summary>
    public class NetConnection
    {
        internal NetConnection(NetPeer peer, IPEndPoint remoteEndPoint)
        {
            Peer = peer;
            RemoteEndPoint = remoteEndPoint;
        }

        public NetPeer Peer { get; private set; }

        public IPEndPoint RemoteEndPoint { get; private set; }

        public NetConnectionStatus Status { get; internal set; }
    }
}
