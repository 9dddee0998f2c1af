// Stand-in for an IP camera's RTSP server: Digest authentication, OPTIONS/DESCRIBE/SETUP/PLAY/TEARDOWN, and a H.264 file sent as RTP (RFC 6184) over UDP to 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace OnvifCamera
{
    /// <summary>
    /// One listener thread gives each TCP connection its own session thread, and PLAY starts one
    /// RTP sender thread per session, which TEARDOWN or a closed connection stops. A request
    /// without a valid Digest Authorization gets 401, the Session header is never checked, and RTP
    /// goes only over UDP, never interleaved in the RTSP connection.
    /// </summary>
    public class RtspServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<byte[]> nals;
        private readonly int frameRate;
        private readonly string userName, password;
        /// <summary>
        /// The nonce is fixed for the server's lifetime, so a client is never told its nonce is
        /// stale.
        /// </summary>
        private readonly string nonce = Guid.NewGuid().ToString("N");
        private const string Realm = "StandInCamera";
        private volatile bool closed;

        public RtspServer(string videoFile, int frameRate, string userName, string password)
        {
            this.frameRate = frameRate;
            this.userName = userName;
            this.password = password;
            nals = SplitAnnexB(File.ReadAllBytes(videoFile));
            listener = new TcpListener(IPAddress.Loopback, StandInCamera.FreePort());
            listener.Start();
            Uri = "rtsp://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/stream1";
            new Thread(Accept) { IsBackground = true, Name = "StandInRtsp" }.Start();
        }

        public string Uri { get; private set; }

        /// <summary>RTP packets sent so far, over all sessions.</summary>
        public int PacketsSent;

        public void Dispose()
        {
            closed = true;
            listener.Stop();
        }

        private static List<byte[]> SplitAnnexB(byte[] data)
        {
            var starts = new List<int>();
            for (int i = 0; i + 3 <= data.Length; i++)
                if (data[i] == 0 && data[i + 1] == 0 && data[i + 2] == 1)
                {
                    starts.Add(i + 3);
                    i += 2;
                }
            var list = new List<byte[]>();
            for (int k = 0; k < starts.Count; k++)
            {
                int end = k + 1 < starts.Count ? starts[k + 1] - 3 : data.Length;
                while (end > starts[k] && data[end - 1] == 0)
                    end--;
                list.Add(data.Skip(starts[k]).Take(end - starts[k]).ToArray());
            }
            return list;
        }

        private void Accept()
        {
            while (!closed)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "StandInRtspSession" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            Thread sender = null;
            var stop = new ManualResetEvent(false);
            int clientPort = 0;
            string session = new Random().Next(0x10000000, 0x7fffffff).ToString("X8");
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            {
                try
                {
                    while (!closed)
                    {
                        string line = reader.ReadLine();
                        if (line == null)
                            break;
                        if (line.Length == 0)
                            continue;
                        var parts = line.Split(' ');
                        string method = parts[0], url = parts[1];
                        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        {
                            int colon = line.IndexOf(':');
                            headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                        }
                        string length;
                        if (headers.TryGetValue("Content-Length", out length))
                            for (int n = int.Parse(length); n > 0; n--)
                                reader.Read();

                        var reply = new StringBuilder("RTSP/1.0 200 OK\r\nCSeq: " + headers["CSeq"] + "\r\n");
                        string body = null;
                        string authorization;
                        if (!headers.TryGetValue("Authorization", out authorization) || !Authorized(method, authorization))
                            method = "401";
                        switch (method)
                        {
                            case "OPTIONS":
                                reply.Append("Public: OPTIONS, DESCRIBE, SETUP, PLAY, TEARDOWN, GET_PARAMETER\r\n");
                                break;
                            case "DESCRIBE":
                                body = Sdp();
                                reply.Append("Content-Base: " + Uri + "/\r\nContent-Type: application/sdp\r\n");
                                break;
                            case "SETUP":
                                string transport = headers["Transport"];
                                // Only UDP with a client_port is served. Any other transport
                                // throws here and the connection closes with no 461 reply.
                                var ports = transport.Split(';').First(p => p.StartsWith("client_port=")).Substring(12).Split('-');
                                clientPort = int.Parse(ports[0]);
                                // Server ports 6970-6971 are advertised, but RTP actually leaves
                                // from a system-chosen loopback port, and no RTCP is sent or read.
                                reply.Append("Transport: RTP/AVP;unicast;client_port=" + ports[0] + "-" + ports[1] + ";server_port=6970-6971;ssrc=1234ABCD\r\n");
                                reply.Append("Session: " + session + ";timeout=60\r\n");
                                break;
                            case "PLAY":
                                reply.Append("Session: " + session + "\r\nRange: npt=0.000-\r\n");
                                if (sender == null)
                                {
                                    int port = clientPort;
                                    sender = new Thread(() => Send(port, stop)) { IsBackground = true, Name = "StandInRtp" };
                                    sender.Start();
                                }
                                break;
                            case "TEARDOWN":
                                stop.Set();
                                reply.Append("Session: " + session + "\r\n");
                                break;
                            case "GET_PARAMETER":
                            case "SET_PARAMETER":
                                reply.Append("Session: " + session + "\r\n");
                                break;
                            case "401":
                                reply = new StringBuilder("RTSP/1.0 401 Unauthorized\r\nCSeq: " + headers["CSeq"] + "\r\n");
                                reply.Append("WWW-Authenticate: Digest realm=\"" + Realm + "\", nonce=\"" + nonce + "\"\r\n");
                                break;
                            default:
                                reply = new StringBuilder("RTSP/1.0 405 Method Not Allowed\r\nCSeq: " + headers["CSeq"] + "\r\n");
                                break;
                        }
                        if (body != null)
                            reply.Append("Content-Length: " + body.Length + "\r\n");
                        reply.Append("\r\n");
                        if (body != null)
                            reply.Append(body);
                        var bytes = Encoding.ASCII.GetBytes(reply.ToString());
                        stream.Write(bytes, 0, bytes.Length);
                        if (method == "TEARDOWN")
                            break;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    stop.Set();
                }
            }
        }

        /// <summary>
        /// RFC 2069 digest: response = MD5(MD5(user:realm:password):nonce:MD5(method:uri)).
        /// </summary>
        private bool Authorized(string method, string authorization)
        {
            if (!authorization.StartsWith("Digest "))
                return false;
            var fields = authorization.Substring(7).Split(',')
                .Select(f => f.Trim().Split(new[] { '=' }, 2))
                .Where(f => f.Length == 2)
                .ToDictionary(f => f[0], f => f[1].Trim('"'));
            string user, uri, response, n;
            if (!fields.TryGetValue("username", out user) || !fields.TryGetValue("uri", out uri) ||
                !fields.TryGetValue("response", out response) || !fields.TryGetValue("nonce", out n))
                return false;
            string ha1 = Md5(user + ":" + Realm + ":" + password);
            string ha2 = Md5(method + ":" + uri);
            return user == userName && n == nonce && response == Md5(ha1 + ":" + nonce + ":" + ha2);
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.ASCII.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }

        private string Sdp()
        {
            var sps = nals.First(n => (n[0] & 0x1f) == 7);
            var pps = nals.First(n => (n[0] & 0x1f) == 8);
            return "v=0\r\n" +
                   "o=- 1 1 IN IP4 127.0.0.1\r\n" +
                   "s=StandInCamera\r\n" +
                   "c=IN IP4 0.0.0.0\r\n" +
                   "t=0 0\r\n" +
                   "a=control:*\r\n" +
                   "m=video 0 RTP/AVP 96\r\n" +
                   "a=rtpmap:96 H264/90000\r\n" +
                   "a=fmtp:96 packetization-mode=1;profile-level-id=" + BitConverter.ToString(sps, 1, 3).Replace("-", "") +
                   ";sprop-parameter-sets=" + Convert.ToBase64String(sps) + "," + Convert.ToBase64String(pps) + "\r\n" +
                   "a=control:trackID=1\r\n";
        }

        /// <summary>
        /// Sends the file's NAL units in a loop, one frame a 1/frameRate second; a picture's last
        /// packet carries the marker bit.
        /// </summary>
        private void Send(int port, ManualResetEvent stop)
        {
            const int mtu = 1400;
            ushort seq = 0;
            uint timestamp = 0;
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var target = new IPEndPoint(IPAddress.Loopback, port);
                while (!closed)
                {
                    foreach (var nal in nals)
                    {
                        int type = nal[0] & 0x1f;
                        bool picture = type >= 1 && type <= 5;
                        if (nal.Length <= mtu)
                            udp.Send(Packet(nal, 0, nal.Length, null, picture, seq++, timestamp), 12 + nal.Length, target);
                        else
                        {
                            byte indicator = (byte)((nal[0] & 0xe0) | 28);
                            for (int offset = 1; offset < nal.Length; offset += mtu)
                            {
                                int size = Math.Min(mtu, nal.Length - offset);
                                bool first = offset == 1, last = offset + size >= nal.Length;
                                byte header = (byte)((first ? 0x80 : 0) | (last ? 0x40 : 0) | type);
                                udp.Send(Packet(nal, offset, size, new[] { indicator, header }, picture && last, seq++, timestamp), 14 + size, target);
                            }
                        }
                        Interlocked.Increment(ref PacketsSent);
                        if (picture)
                        {
                            timestamp += (uint)(90000 / frameRate);
                            if (stop.WaitOne(1000 / frameRate))
                                return;
                        }
                    }
                }
            }
        }

        private static byte[] Packet(byte[] nal, int offset, int size, byte[] prefix, bool marker, ushort seq, uint timestamp)
        {
            int pre = prefix == null ? 0 : prefix.Length;
            var p = new byte[12 + pre + size];
            p[0] = 0x80;
            p[1] = (byte)((marker ? 0x80 : 0) | 96);
            p[2] = (byte)(seq >> 8); p[3] = (byte)seq;
            p[4] = (byte)(timestamp >> 24); p[5] = (byte)(timestamp >> 16); p[6] = (byte)(timestamp >> 8); p[7] = (byte)timestamp;
            p[8] = 0x12; p[9] = 0x34; p[10] = 0xAB; p[11] = 0xCD;
            if (prefix != null)
                Array.Copy(prefix, 0, p, 12, pre);
            Array.Copy(nal, offset, p, 12 + pre, size);
            return p;
        }
    }
}
