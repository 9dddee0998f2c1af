/*
 * Enumerates unicast versus multicast delivery and UDP versus TCP transport for a stream.
 */
using System.Net.Sockets;

namespace MediaLibrary
{
    enum StreamType : int { Unicast, Multicast }
    enum TransportProtocol : int { Udp, Tcp }
}
