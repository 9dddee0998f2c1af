/*
 * Receives one RTP stream on a pair of UDP ports and turns its datagrams into media packets. Setup
 * picks a payload handler from the MIME type, builds the media context, opens the sockets and
 * moves to Ready. Start launches a receive thread that parses each datagram into a header with
 * payload pointers into one pinned buffer, passes it to the handler and raises DataReceived. Each
 * receive also polls the RTCP socket for sender reports, which are forwarded to the owner and
 * answered. Close shuts the sockets to unblock the thread, and when the thread exits it runs
 * Finish, which reports Closed or Faulted.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using MediaLibraryContracts;

namespace MediaLibrary
{
    /// <summary>
    /// Receives one RTP stream over UDP (the RTP port and the RTCP port after it), turns its
    /// packets into media packets through the payload handler of the stream's encoding, and reports
    /// state changes, sender reports and errors to the RTSP session.
    /// </summary>
    class RtpSession<TContext> : IRtpSession<TContext> where TContext : MediaContext
    {
        /// <summary>
        /// Five seconds without an RTP datagram ends the loop with ReceiveTimeout, which makes the
        /// final state Faulted.
        /// </summary>
        private const int ReceiveTimeoutMs = 5000;
        /// <summary>
        /// 65536 bytes holds any UDP datagram, so a Receive is never truncated.
        /// </summary>
        private const int MaxDatagram = 65536;

        private readonly IRtspSession owner;
        private RtpPayloadHandler handler;
        private UdpClient rtpSocket, rtcpSocket;
        private IPEndPoint serverRtcp;
        private Thread thread;
        /// <summary>
        /// Volatile because caller threads set these flags and the receive thread reads them.
        /// </summary>
        private volatile bool closing, paused, throwTest;
        private uint ssrc;

        public RtpSession(IRtspSession owner)
        {
            this.owner = owner;
        }

        public IRtspSession RtspSession { get { return owner; } }
        public TContext Context { get; private set; }
        public RtpError ErrorCode { get; private set; }
        public RtpState State { get; private set; }

        public event DataRecieveHandler<MediaPacket> DataReceived;

        public void Setup(RtpSessionArgs args)
        {
            handler = CreateHandler(args.MediaDescr.GetMimeType());
            Context = (TContext)handler.CreateContext(args.MediaDescr);

            // The regex takes the first number, so client_port=5000-5001 opens RTP on 5000 and
            // RTCP on 5001.
            int rtpPort = GetPort(args.TransportResp, "client_port");
            // With server_port=6000-6001 this gives 6000 + 1 = 6001 as the server's RTCP port.
            int serverRtcpPort = GetPort(args.TransportResp, "server_port") + 1;
            rtpSocket = new UdpClient(rtpPort);
            rtcpSocket = new UdpClient(rtpPort + 1);
            rtpSocket.Client.ReceiveTimeout = ReceiveTimeoutMs;
            // The short RTCP timeout limits how long a receive on that socket can block.
            rtcpSocket.Client.ReceiveTimeout = 200;
            if (args.ServerIp != null && serverRtcpPort > 0)
                serverRtcp = new IPEndPoint(args.ServerIp, serverRtcpPort);
            SetState(RtpState.Ready);
        }

        public void Start(string StartInfo)
        {
            if (State != RtpState.Ready)
                throw new InvalidOperationException("Invalid rtp session state " + State);
            // Start leaves State at Ready; the thread sets Running itself, and that is the event
            // the RTSP session counts.
            thread = new Thread(ReceiveProc) { IsBackground = true, Name = "RTP " + Context.MediaType };
            thread.Start();
        }

        /// <summary>
        /// Toggles between Running and Paused; packets that arrive while paused are dropped.
        /// </summary>
        public void Pause()
        {
            // While paused, the receive thread still reads datagrams and answers RTCP and only
            // skips the handler.
            paused = !paused;
            SetState(paused ? RtpState.Paused : RtpState.Running);
        }

        public void Stop()
        {
            Close();
        }

        public void Close()
        {
            if (closing)
                return;
            closing = true;
            SetState(RtpState.Closing);
            // Closing the sockets makes a blocked Receive throw, and because closing is already
            // set the loop exits without recording an error.
            if (rtpSocket != null)
                rtpSocket.Close();
            if (rtcpSocket != null)
                rtcpSocket.Close();
            // With no receive thread there is no other caller of Finish, so it runs here.
            if (thread == null)
                Finish();
        }

        /// <summary>
        /// Makes the receive loop fail as a broken stream would, to try the fault handling.
        /// </summary>
        public void ThrowTest()
        {
            throwTest = true;
        }

        private static RtpPayloadHandler CreateHandler(string mime)
        {
            switch ((mime ?? string.Empty).ToUpperInvariant())
            {
                case "H264": return new RFC3984PayloadHandler();
                case "H265":
                case "HEVC": return new H265PayloadHandler();
                case "MP4V-ES": return new RFC3016PayloadHandler();
                case "PCMA-WB":
                case "PCMU-WB": return new RFC5391PayloadHandler();
                case "PCMA":
                case "PCMU":
                case "G726-16":
                case "G726-24":
                case "G726-32":
                case "G726-40": return new RFC3551PayloadHandler();
                default: return new DefaultPayloadHandler();
            }
        }

        private static int GetPort(string transport, string name)
        {
            // e.g. "RTP/AVP;unicast;client_port=5000-5001" with name client_port yields 5000, and
            // no match yields 0.
            Match m = Regex.Match(transport ?? string.Empty, name + @"=(\d+)");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }

        private void ReceiveProc()
        {
            byte[] buffer = new byte[MaxDatagram];
            // The buffer is pinned because parsed packets carry raw pointers into it; they stay
            // valid only until the next Receive overwrites it or Free runs.
            GCHandle pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            IntPtr basePtr = pin.AddrOfPinnedObject();
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            SetState(RtpState.Running);
            try
            {
                while (!closing)
                {
                    if (throwTest)
                        throw new InvalidOperationException("Rtp session test exception");
                    int length;
                    try
                    {
                        length = rtpSocket.Client.Receive(buffer);
                    }
                    catch (SocketException e)
                    {
                        if (closing)
                            break;
                        // Any socket error that is not part of closing ends the loop; OR keeps
                        // earlier flags, so Finish reports Faulted.
                        ErrorCode |= e.SocketErrorCode == SocketError.TimedOut ? RtpError.ReceiveTimeout : RtpError.SocketError;
                        break;
                    }
                    // RTCP is polled only after an RTP datagram arrives, so no reports are read
                    // while the stream is silent.
                    ReadRtcp();
                    RtpPacket packet = Parse(buffer, length, basePtr);
                    if (packet == null)
                    {
                        owner.RaiseEvent(new RtpEvent { ChannelId = ssrc, EventCode = RtpEventCode.InvalidPacket }, false);
                        continue;
                    }
                    ssrc = packet.SSRC;
                    if (paused)
                        continue;
                    MediaPacket media = handler.Process(packet, stopwatch.Elapsed.TotalMilliseconds);
                    if (media != null)
                    {
                        var received = DataReceived;
                        if (received != null)
                            received(this, media);
                        // DataReceived handlers must finish with the packet before returning,
                        // because it is disposed right afterwards.
                        media.Dispose();
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception)
            {
                ErrorCode |= RtpError.SessionAborted;
            }
            finally
            {
                pin.Free();
                // Finish runs on this thread however the loop ends, so the owner gets a Closed or
                // Faulted state.
                Finish();
            }
        }

        private void Finish()
        {
            if (rtpSocket != null)
                rtpSocket.Close();
            if (rtcpSocket != null)
                rtcpSocket.Close();
            handler.Dispose();
            // ErrorCode stays None after a clean Close, which gives Closed; any set flag gives
            // Faulted.
            SetState(ErrorCode == RtpError.None ? RtpState.Closed : RtpState.Faulted);
        }

        // RTP header: V(2) P X CC(4) | M PT(7) | sequence | timestamp | SSRC | CSRCs | extension.
        private static RtpPacket Parse(byte[] b, int length, IntPtr basePtr)
        {
            // A datagram needs at least the 12 fixed header bytes and version 2; anything else
            // counts as an invalid packet.
            if (length < 12 || (b[0] >> 6) != 2)
                return null;
            var p = new RtpPacket
            {
                Version = (byte)(b[0] >> 6),
                Padding = (b[0] & 0x20) != 0,
                HasExtension = (b[0] & 0x10) != 0,
                CSRCCount = (byte)(b[0] & 0x0F),
                IsMarker = (b[1] & 0x80) != 0,
                PayloadType = (byte)(b[1] & 0x7F),
                Sequence = BigEndian.ReadUInt16(b, 2),
                Timestamp = BigEndian.ReadUInt32(b, 4),
                SSRC = BigEndian.ReadUInt32(b, 8)
            };
            int offset = 12 + 4 * p.CSRCCount;
            if (p.HasExtension)
            {
                if (offset + 4 > length)
                    return null;
                p.HeaderExtensionProfile = BigEndian.ReadUInt16(b, offset);
                p.HeaderExtensionLength = BigEndian.ReadUInt16(b, offset + 2);
                p.HeaderExtension = basePtr + offset + 4;
                // The extension length counts 32-bit words; e.g. length 2 with no CSRCs puts the
                // payload at 12 + 4 + 8 = 24.
                offset += 4 + 4 * p.HeaderExtensionLength;
            }
            // The last byte of a padded packet holds the padding count; e.g. 200 bytes ending in 4
            // give an end of 196.
            int end = p.Padding ? length - b[length - 1] : length;
            if (offset > end)
                return null;
            p.Payload = basePtr + offset;
            p.PayloadLength = end - offset;
            return p;
        }

        // Sender reports give the server's wall clock for an RTP time; each is reported with the
        // local time it came in at and answered with a receiver report.
        private void ReadRtcp()
        {
            if (rtcpSocket.Available == 0)
                return;
            IPEndPoint from = null;
            byte[] b = rtcpSocket.Receive(ref from);
            if (b.Length < 28 || (b[0] >> 6) != 2 || b[1] != 200)
                return;
            uint msw = BigEndian.ReadUInt32(b, 8), lsw = BigEndian.ReadUInt32(b, 12);
            // NTP time counts seconds from 1900 with a 32-bit fraction; e.g. lsw 2147483648 adds
            // half a second.
            DateTime remote = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(msw + lsw / 4294967296.0);
            owner.RaiseEvent(new RtpEvent
            {
                ChannelId = BigEndian.ReadUInt32(b, 4),
                EventCode = RtpEventCode.SenderReport,
                Params = new object[] { remote, DateTime.UtcNow }
            }, false);

            var report = new RtcpRecieverReportPacket
            {
                Version = 2,
                SSRC = ssrc + 1,
                Source_SSRC = BigEndian.ReadUInt32(b, 4),
                LastSRTimestamp = (msw << 16) | (lsw >> 16)
            };
            byte[] rr = report.GetBytes();
            // The reply goes to the server's RTCP port from Setup when one is known, and otherwise
            // to the sender of the report.
            rtcpSocket.Send(rr, rr.Length, serverRtcp ?? from);
        }

        private void SetState(RtpState state)
        {
            State = state;
            // The current ErrorCode travels with the event so the RTSP session can log why a
            // channel faulted.
            owner.RaiseEvent(new RtpEvent { ChannelId = ssrc, EventCode = RtpEventCode.StateChanged, State = state, Error = ErrorCode }, false);
        }
    }
}
