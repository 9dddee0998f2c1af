// Stand-in for Lidgren.Network.NetPeer: connections and messages over one UDP socket, each message one datagram.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Lidgren.Network
{
    /// <summary>
    /// Keeps connections, incoming messages and callbacks over one UDP socket, with none of
    /// Lidgren's acks, resends, timeouts or heartbeats, so a lost datagram is simply gone and a
    /// silent peer stays connected.
    /// </summary>
    public class NetPeer
    {
        // First byte of every datagram.
        protected const byte KindConnect = 1, KindConnectAck = 2, KindData = 3, KindDisconnect = 4;

        private readonly ConcurrentQueue<NetIncomingMessage> received = new ConcurrentQueue<NetIncomingMessage>();
        private readonly List<KeyValuePair<SendOrPostCallback, SynchronizationContext>> callbacks = new List<KeyValuePair<SendOrPostCallback, SynchronizationContext>>();
        private readonly List<NetConnection> connections = new List<NetConnection>();
        private UdpClient socket;
        private Thread receiveThread;

        public NetPeer(NetPeerConfiguration config)
        {
            Configuration = config;
        }

        public NetPeerConfiguration Configuration { get; private set; }

        public int Port
        {
            get { return socket == null ? 0 : ((IPEndPoint)socket.Client.LocalEndPoint).Port; }
        }

        public List<NetConnection> Connections
        {
            get { lock (connections) return new List<NetConnection>(connections); }
        }

        public int ConnectionsCount
        {
            get { lock (connections) return connections.Count; }
        }

        public void Start()
        {
            socket = new UdpClient(new IPEndPoint(Configuration.LocalAddress, Configuration.Port));
            receiveThread = new Thread(ReceiveLoop) { IsBackground = true, Name = Configuration.AppIdentifier };
            receiveThread.Start();
        }

        public void Shutdown(string bye)
        {
            foreach (NetConnection connection in Connections)
                Disconnect(connection, bye);
            UdpClient s = socket;
            socket = null;
            if (s != null)
                s.Close();
            if (receiveThread != null && receiveThread != Thread.CurrentThread)
                receiveThread.Join(1000);
        }

        public NetOutgoingMessage CreateMessage()
        {
            return new NetOutgoingMessage();
        }

        public NetIncomingMessage ReadMessage()
        {
            NetIncomingMessage msg;
            return received.TryDequeue(out msg) ? msg : null;
        }

        /// <summary>
        /// The callback is posted on the synchronization context current at registration, once for
        /// every message received, with this peer as its argument.
        /// </summary>
        public void RegisterReceivedCallback(SendOrPostCallback callback)
        {
            // Without a current synchronization context this falls back to a default one, which
            // posts on the thread pool, where Lidgren throws instead.
            lock (callbacks)
                callbacks.Add(new KeyValuePair<SendOrPostCallback, SynchronizationContext>(callback, SynchronizationContext.Current ?? new SynchronizationContext()));
        }

        public void UnregisterReceivedCallback(SendOrPostCallback callback)
        {
            lock (callbacks)
                callbacks.RemoveAll(c => c.Key == callback);
        }

        public void SendMessage(NetOutgoingMessage msg, IList<NetConnection> recipients, NetDeliveryMethod method, int sequenceChannel)
        {
            // Method and channel are ignored: each recipient gets one unreliable datagram, unlike
            // Lidgren's reliable and ordered channels.
            foreach (NetConnection connection in recipients)
                Send(connection.RemoteEndPoint, KindData, msg.Data);
        }

        protected void Send(IPEndPoint to, byte kind, byte[] body)
        {
            byte[] datagram = new byte[body.Length + 1];
            datagram[0] = kind;
            body.CopyTo(datagram, 1);
            UdpClient s = socket;
            if (s != null)
                s.Send(datagram, datagram.Length, to);
        }

        protected static byte[] StringBody(string text)
        {
            NetBuffer buffer = new NetBuffer();
            buffer.Write(text);
            return buffer.Data;
        }

        protected NetConnection FindConnection(IPEndPoint remote)
        {
            lock (connections)
                return connections.Find(c => c.RemoteEndPoint.Equals(remote));
        }

        protected NetConnection AddConnection(IPEndPoint remote)
        {
            NetConnection connection = new NetConnection(this, remote);
            lock (connections)
                connections.Add(connection);
            return connection;
        }

        protected void SetConnected(NetConnection connection, NetConnectionStatus status, string reason)
        {
            connection.Status = status;
            if (status != NetConnectionStatus.Connected)
                lock (connections)
                    connections.Remove(connection);
            NetBuffer body = new NetBuffer();
            body.Write((byte)status);
            body.Write(reason);
            Enqueue(new NetIncomingMessage(NetIncomingMessageType.StatusChanged, connection, body.Data));
        }

        protected void Disconnect(NetConnection connection, string reason)
        {
            Send(connection.RemoteEndPoint, KindDisconnect, StringBody(reason));
            SetConnected(connection, NetConnectionStatus.Disconnected, reason);
        }

        /// <summary>
        /// Handles a connection datagram; the server and the client answer them differently.
        /// </summary>
        protected virtual void OnConnectDatagram(IPEndPoint remote, byte kind, NetBuffer body)
        {
        }

        private void Enqueue(NetIncomingMessage msg)
        {
            received.Enqueue(msg);
            lock (callbacks)
                foreach (var c in callbacks)
                    c.Value.Post(c.Key, this);
        }

        private void ReceiveLoop()
        {
            while (socket != null)
            {
                IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                byte[] datagram;
                try
                {
                    datagram = socket.Receive(ref remote);
                }
                catch (SocketException)
                {
                    // A datagram refused by a closed port (or the socket closing) lands here.
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                catch (NullReferenceException)
                {
                    break;
                }
                if (datagram.Length == 0)
                    continue;
                byte[] data = new byte[datagram.Length - 1];
                Array.Copy(datagram, 1, data, 0, data.Length);
                NetConnection connection = FindConnection(remote);
                switch (datagram[0])
                {
                    case KindData:
                        if (connection != null)
                            Enqueue(new NetIncomingMessage(NetIncomingMessageType.Data, connection, data));
                        break;
                    case KindDisconnect:
                        if (connection != null)
                            SetConnected(connection, NetConnectionStatus.Disconnected, new NetBuffer(data).ReadString());
                        break;
                    default:
                        OnConnectDatagram(remote, datagram[0], new NetBuffer(data));
                        break;
                }
            }
        }
    }

    public class NetServer : NetPeer
    {
        public NetServer(NetPeerConfiguration config) : base(config)
        {
        }

        protected override void OnConnectDatagram(IPEndPoint remote, byte kind, NetBuffer body)
        {
            // A client of another application name gets no answer.
            if (kind != KindConnect || body.ReadString() != Configuration.AppIdentifier)
                return;
            Send(remote, KindConnectAck, new byte[0]);
            if (FindConnection(remote) == null)
                SetConnected(AddConnection(remote), NetConnectionStatus.Connected, "Connected");
        }
    }

    public class NetClient : NetPeer
    {
        public NetClient(NetPeerConfiguration config) : base(config)
        {
        }

        public NetConnection ServerConnection
        {
            get { List<NetConnection> c = Connections; return c.Count > 0 ? c[0] : null; }
        }

        public void Connect(string host, int port)
        {
            IPAddress address;
            if (!IPAddress.TryParse(host, out address))
                address = Dns.GetHostAddresses(host)[0];
            // Sends one request and returns nothing, and before Start the request is dropped
            // unsent. Lidgren returns the new connection at once, resends the request, and throws
            // if Start was not called.
            Send(new IPEndPoint(address, port), KindConnect, StringBody(Configuration.AppIdentifier));
        }

        public void SendMessage(NetOutgoingMessage msg, NetDeliveryMethod method)
        {
            // Returns nothing and silently drops the message when there is no server connection,
            // where Lidgren's NetClient returns a NetSendResult.
            NetConnection server = ServerConnection;
            if (server != null)
                SendMessage(msg, new[] { server }, method, 0);
        }

        protected override void OnConnectDatagram(IPEndPoint remote, byte kind, NetBuffer body)
        {
            if (kind == KindConnectAck && FindConnection(remote) == null)
                SetConnected(AddConnection(remote), NetConnectionStatus.Connected, "Connected");
        }
    }
}
