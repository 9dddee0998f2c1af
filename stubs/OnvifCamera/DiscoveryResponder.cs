// The stand-in camera's WS-Discovery side: answers probes sent to 239.255.255.250:3702 with a ProbeMatch, unicast to the sender, as an ONVIF camera does.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace OnvifCamera
{
    /// <summary>
    /// Answers only Probe, with fixed types and scopes and an endpoint address that is new on each
    /// run. It sends no Hello or Bye, ignores Resolve and filters on Types alone, never on Scopes,
    /// all of which a real ONVIF camera handles.
    /// </summary>
    public class DiscoveryResponder : IDisposable
    {
        public const int Port = 3702;
        public static readonly IPAddress Group = IPAddress.Parse("239.255.255.250");
        static readonly XNamespace S = "http://www.w3.org/2003/05/soap-envelope";
        static readonly XNamespace Dn = "http://www.onvif.org/ver10/network/wsdl";
        static readonly XNamespace Tds = "http://www.onvif.org/ver10/device/wsdl";
        // WS-Discovery April 2005 (ONVIF) and 1.1, each with its own addressing namespace.
        static readonly XNamespace[] Versions = { "http://schemas.xmlsoap.org/ws/2005/04/discovery", "http://docs.oasis-open.org/ws-dd/ns/discovery/2009/01" };
        static readonly XNamespace[] Addressings = { "http://schemas.xmlsoap.org/ws/2004/08/addressing", "http://www.w3.org/2005/08/addressing" };

        private readonly UdpClient socket = new UdpClient();
        private readonly Uri deviceUri;
        private readonly string endpoint = "urn:uuid:" + Guid.NewGuid();
        private int messageNumber;

        public DiscoveryResponder(Uri deviceUri)
        {
            this.deviceUri = deviceUri;
            socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
            socket.JoinMulticastGroup(Group);
            new Thread(Serve) { IsBackground = true, Name = "DiscoveryResponder" }.Start();
        }

        /// <summary>The last probe that asked for this camera's types, and how many were answered.</summary>
        public XElement LastProbe { get; private set; }
        public int ProbesAnswered { get; private set; }

        public void Dispose()
        {
            socket.Close();
        }

        private void Serve()
        {
            while (true)
            {
                IPEndPoint sender = null;
                byte[] data;
                try { data = socket.Receive(ref sender); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { return; }
                try
                {
                    byte[] reply = Answer(XDocument.Load(new MemoryStream(data)).Root);
                    if (reply != null)
                        socket.Send(reply, reply.Length, sender);
                }
                catch (Exception) { }
            }
        }

        private byte[] Answer(XElement envelope)
        {
            var probe = envelope.Element(S + "Body")?.Elements().FirstOrDefault();
            int version = probe == null || probe.Name.LocalName != "Probe" ? -1 : Array.IndexOf(Versions, probe.Name.Namespace);
            if (version < 0)
                return null;
            XNamespace d = Versions[version], a = Addressings[version];
            string messageId = (string)envelope.Element(S + "Header")?.Element(a + "MessageID");
            if (messageId == null || !Matches(probe.Element(d + "Types")))
                return null;
            LastProbe = probe;
            ProbesAnswered++;

            var reply = new XElement(S + "Envelope",
                new XAttribute(XNamespace.Xmlns + "s", S.NamespaceName), new XAttribute(XNamespace.Xmlns + "a", a.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "d", d.NamespaceName), new XAttribute(XNamespace.Xmlns + "dn", Dn.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "tds", Tds.NamespaceName),
                new XElement(S + "Header",
                    new XElement(a + "MessageID", "urn:uuid:" + Guid.NewGuid()),
                    new XElement(a + "RelatesTo", messageId),
                    new XElement(a + "To", a.NamespaceName + "/role/anonymous"),
                    new XElement(a + "Action", d.NamespaceName + "/ProbeMatches"),
                    new XElement(d + "AppSequence", new XAttribute("InstanceId", 1), new XAttribute("MessageNumber", ++messageNumber))),
                new XElement(S + "Body",
                    new XElement(d + "ProbeMatches",
                        new XElement(d + "ProbeMatch",
                            new XElement(a + "EndpointReference", new XElement(a + "Address", endpoint)),
                            new XElement(d + "Types", "dn:NetworkVideoTransmitter tds:Device"),
                            new XElement(d + "Scopes", "onvif://www.onvif.org/type/video_encoder onvif://www.onvif.org/Profile/Streaming " +
                                "onvif://www.onvif.org/name/StandIn onvif://www.onvif.org/hardware/Camera onvif://www.onvif.org/location/country/here"),
                            new XElement(d + "XAddrs", deviceUri.AbsoluteUri),
                            new XElement(d + "MetadataVersion", 1)))));
            return new UTF8Encoding(false).GetBytes(reply.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// No Types asks for every device; else one of them must be the camera's. Names come as
        /// prefix:name, or as {namespace}name as Mono's client writes them.
        /// </summary>
        private static bool Matches(XElement types)
        {
            if (types == null || string.IsNullOrWhiteSpace(types.Value))
                return true;
            foreach (string type in types.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                XName name;
                int colon = type.IndexOf(':');
                if (type.StartsWith("{"))
                    name = XName.Get(type);
                else if (colon > 0)
                    name = (types.GetNamespaceOfPrefix(type.Substring(0, colon)) ?? XNamespace.None) + type.Substring(colon + 1);
                else
                    name = types.GetDefaultNamespace() + type;
                if (name == Dn + "NetworkVideoTransmitter" || name == Tds + "Device")
                    return true;
            }
            return false;
        }
    }
}
