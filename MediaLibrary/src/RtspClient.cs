/*
 * Drives one RTSP control conversation over a single TCP connection. Open parses the URI, takes
 * any credentials from it, connects, resets CSeq to 1 and picks a random base for client UDP
 * ports. The command methods build an RtspRequest and pass it to Send, which adds authorization
 * and retries once on a 401. SendRequest stamps CSeq, writes ASCII text and reads until a whole
 * response has arrived. Open must succeed before any command. SETUP needs a media description from
 * DESCRIBE, and the session id it returns is what PLAY, PAUSE and TEARDOWN expect. CSeq, the
 * cached challenge and the credential are shared by all requests.
 */
using MediaLibrary.Common;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace MediaLibrary
{
    internal class RtspClient : IDisposable
    {
        /// <summary>
        /// Milliseconds. Open applies it as both the read and write timeout of the stream, so a
        /// silent server makes Read throw after 10 s.
        /// </summary>
        private int NetworkTimeout = 10000;
        /// <summary>
        /// Used only by Open to draw the port base.
        /// </summary>
        private Random rnd = new Random();
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Applied by Open when the parsed URI carries no port, i.e. when UriBuilder reports a
        /// negative Port.
        /// </summary>
        public const int DefaultPort = 554;
        // CCTV와 VLC에 포트 충돌로 오류 발생.. 오프셋 적용
        private int portNumOffset = 49152;

        public RtspClient()
        {
        }

        public Uri RtspUri { get; private set; }

        /// <summary>
        /// Challenge from the last 401 response. It stays null until the first challenge, then is
        /// reused on every later request so they carry authorization on the first attempt.
        /// </summary>
        private Authenticator auth;
        private TcpClient tcpClient;
        private NetworkStream rtspStream;
        private System.Net.NetworkCredential credential;

        /// <summary>
        /// Starts at 1 on each Open and goes up once per request sent, including one-way and
        /// retried requests.
        /// </summary>
        public int CSeq { get; private set; }

        public IPAddress ServerIp
        {
            get {
                IPAddress result = IPAddress.None;

                if (tcpClient != null)
                {
                    result = ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address;
                }
                return result;
            }
        }

        public bool IsConnected
        {
            get
            {
                // TcpClient.Connected reflects the socket state as of its last I/O, so this can
                // stay true after the peer closes until a read or write fails.
                return tcpClient != null && tcpClient.Connected;
            }
        }

        public void SetCredential(string user, string pass)
        {
            // User info in the URI passed to Open replaces these values when it has both a name
            // and a password.
            credential = new System.Net.NetworkCredential(user, pass);
        }

        public bool Open(string uri)
        {
            logger.Trace("Open(...) BEGIN");

            // When already connected, the call does nothing, a different uri is ignored and the
            // result is true.
            if (!IsConnected)
            {
                #region URI Parsing
                UriBuilder builder = new UriBuilder(uri);
                if (builder.Port < 0)
                {
                    builder.Port = DefaultPort;
                }
                if (!string.IsNullOrEmpty(builder.UserName)
                    && !string.IsNullOrEmpty(builder.Password))
                {
                    if (credential == null)
                    {
                        credential = new System.Net.NetworkCredential(builder.UserName, builder.Password);
                    }
                    else
                    {
                        credential.UserName = builder.UserName;
                        credential.Password = builder.Password;
                    }
                }
                RtspUri = builder.Uri;
                #endregion

                #region Make Tcp client

                // Releases a client left over from an earlier connection that is no longer
                // connected before replacing it.
                if (tcpClient != null)
                {
                    tcpClient.Close();
                }
                tcpClient = new TcpClient();
                // A failed connect throws out of Open, leaving the new client unconnected.
                tcpClient.Connect(RtspUri.DnsSafeHost, RtspUri.Port);
                rtspStream = tcpClient.GetStream();

                rtspStream.ReadTimeout = NetworkTimeout;
                rtspStream.WriteTimeout = NetworkTimeout;
                #endregion

                CSeq = 1;

                // The upper bound of Next is exclusive, so the first Open picks from 49152 to
                // 50175. Each later reconnect draws again from the same range.
                portNumOffset = rnd.Next(49152, 49152 + 1024);
            }

            logger.Trace("Open(...) END");

            return IsConnected;
        }

        public RtspOptions SendOptionsCmd()
        {
            logger.Trace("SendOptionsCmd() BEGIN");

            RtspRequest request = new RtspRequest
            {
                Method = "OPTIONS"
            };

            RtspResponse response = Send(request);
            if(response.StatusCode != RtspStatusCode.Ok)
            {
                throw new Exception("RTSPResponse " + response.StatusCode);
            }

            RtspOptions result = RtspOptions.None;

            // Each Public token that matches an RtspOptions member name in any case is OR-ed into
            // the result; tokens that match nothing are dropped.
            foreach (string option in response.Public)
            {
                RtspOptions value;
                if (Enum.TryParse(option, true, out value))
                {
                    result |= value;
                }
            }

            logger.Trace("SendOptionsCmd() END");

            return result;
        }

        public SessionDescription SendDescribeCmd()
        {
            logger.Trace("SendDescribeCmd() BEGIN");

            // No URL is set, so Send fills in RtspUri.AbsoluteUri.
            RtspRequest request = new RtspRequest
            {
                Method = "DESCRIBE",
                Accept = "application/sdp"
            };

            RtspResponse response = Send(request);
            if(response.StatusCode != RtspStatusCode.Ok)
            {
                throw new Exception("RTSPResponse " + response.StatusCode );
            }

            string contentBase = response.ContentBase;
            if (string.IsNullOrEmpty(contentBase))
            {
                // This falls back on the URL that Send wrote into the request, so it must come
                // after Send.
                contentBase = request.URL;
            }

            logger.Trace("SendDescribeCmd() END");

            return new SessionDescription(contentBase, response.Body);
        }

        public RtpSessionArgs SendSetupCmd(string baseUrl, string sessionId, MediaDescription mediaDescription, string sessionHost = "eeg9", TransportProtocol Protocol = TransportProtocol.Udp, StreamType TransportType = StreamType.Unicast)
        {
            logger.Trace("SendSetupCmd() BEGIN");

            string control = mediaDescription.GetControlAttr();

            if (string.IsNullOrEmpty(control))
            {
                throw new System.ArgumentNullException("Control");
            }

            // The control attribute is resolved against baseUrl and must give an absolute URI, or
            // FormatException is thrown.
            string setupUrl = NetUtil.CombineUri(baseUrl, control);

            if (!Uri.IsWellFormedUriString(setupUrl, UriKind.Absolute))
            {
                throw new FormatException();
            }

            string transport = string.Empty;
            int[] portRange = null;

            if (Protocol == TransportProtocol.Udp)
            {
                transport = "RTP/AVP/UDP";

                // prevent port conflict
                portRange = NetUtil.GetFreePortRange(ProtocolType.Udp, 2, portNumOffset, 65535, null);
            }
            else if (Protocol == TransportProtocol.Tcp)
            {
                throw new NotImplementedException("TransportProtocol.Tcp");
            }

            // Any protocol other than Udp leaves portRange null, so that case ends here.
            if (portRange == null)
                throw new System.InvalidOperationException("Network port can not be allocated");

            if (string.IsNullOrEmpty(transport))
            {
                throw new FormatException("Transport protocol not supported");
            }

            string streamType = string.Empty;

            if (TransportType == StreamType.Unicast)
            {
                streamType = "unicast";
            }

            if (string.IsNullOrEmpty(streamType))
            {
                throw new FormatException("Stream type not supported");
            }

            string clientPort = string.Empty;
            int rtpPort = portRange[0];
            int rtcpPort = portRange[1];

            // Example: with ports {49500, 49501} the Transport header becomes
            // RTP/AVP/UDP;unicast;client_port=49500-49501.
            clientPort = string.Format("client_port={0}-{1}", rtpPort, rtcpPort);

            RtspRequest request = new RtspRequest
            {
                Method = "SETUP",
                URL = setupUrl,
                // Session string must be null on first time SetupCmd
                Session = sessionId,

                Transport = string.Format("{0};{1};{2}", transport, streamType, clientPort)
            };

            RtspResponse response = Send(request);
            if(response.StatusCode != RtspStatusCode.Ok)
            {
                throw new Exception("RTSPResponse " + response.StatusCode);
            }

            logger.Trace("SendSetupCmd() END");

            // RtspId carries the server's Session header; callers pass it as sessionId to later
            // SETUP, PLAY, PAUSE and TEARDOWN calls.
            return new RtpSessionArgs
            {
                Hostname = sessionHost,
                RtspId = response.Session,
                Url = setupUrl,
                ControlAttr = control,
                ServerIp = ServerIp,
                TransportResp = response.Transport,
                MediaDescr = mediaDescription
            };
        }

        /// <summary>
        /// The default range asks for normal play time from 0 with no end. The returned string is
        /// the RTP-Info header of the reply.
        /// </summary>
        public string SendPlayCmd(string url, string sessionId, string ntpRange = "npt=0.000-")
        {
            logger.Trace("SendPlayCmd() BEGIN");

            RtspRequest request = new RtspRequest
            {
                Method = "PLAY",
                URL = url,
                Session = sessionId,
                Range = ntpRange
            };

            RtspResponse response = Send(request);
            if(response.StatusCode != RtspStatusCode.Ok)
            {
                throw new Exception("RTSPResponse " + response.StatusCode);
            }

            logger.Trace("SendPlayCmd() END");

            return response.RTPInfo;
        }

        public bool SendPauseCmd(string url, string sessionId)
        {
            logger.Trace("SendPauseCmd() BEGIN");

            RtspRequest request = new RtspRequest
            {
                Method = "PAUSE",
                URL = url,
                Session = sessionId
            };
            RtspResponse response = Send(request);

            logger.Trace("SendPauseCmd() END");

            // Unlike the other commands, a non-OK status is returned as false, not thrown.
            return response.StatusCode == RtspStatusCode.Ok;
        }

        public void SendGetParameterCmd(string url, string sessionId)
        {
            logger.Trace("SendGetParameterCmd(...) BEGIN");

            RtspRequest request = new RtspRequest
            {
                Method = "GET_PARAMETER",
                URL = url,
                Session = sessionId
            };

            logger.Trace("SendGetParameterCmd() END");

            // The response and its status are discarded, but Send can still throw when not
            // connected or on I/O errors.
            Send(request);
        }

        public void SendTeardownCmd(string url, string session)
        {
            logger.Trace("SendTeardownCmd(...) BEGIN");

            RtspRequest request = new RtspRequest
            {
                Method = "TEARDOWN",
                URL = url,
                Session = session
            };

            // No response is read; any reply the server sends is left in the stream.
            SendOneWay(request);

            logger.Trace("SendTeardownCmd() END");
        }

        public IPAddress GetRtspServerIpAdress()
        {
            IPAddress result = IPAddress.None;

            if (tcpClient != null)
            {
                result = ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address;
            }

            return result;
        }

        /// <summary>
        /// Example: OPTIONS goes out with CSeq 1 and gets 401 with a challenge. The challenge is
        /// cached, authorization is added and the request is resent with CSeq 2. A second 401, or a
        /// 401 without a challenge, is returned as is.
        /// </summary>
        public RtspResponse Send(RtspRequest request)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("IsConnected == false");
            }
            if (string.IsNullOrEmpty(request.URL))
            {
                request.URL = RtspUri.AbsoluteUri;
            }

            request.AddAuthorizationHeader(auth, credential);
            RtspResponse response = SendRequest(request);

            if(response.StatusCode == RtspStatusCode.Unauthorized)
            {
                if (response.Authenticate != null)
                {
                    auth = response.Authenticate;
                    request.AddAuthorizationHeader(auth, credential);
                    response = SendRequest(request);
                }
            }

            return response;
        }

        private RtspResponse SendRequest(RtspRequest req)
        {
            req.CSeq = CSeq;

            RtspResponse response = RtspResponse.Parse(SendRequest(req.ToString()));

            // A mismatch is only logged and the response is still used.
            if(response.CSeq != CSeq)
            {
                logger.Warn("resp.CSeq " + response.CSeq + " != CSeq " + CSeq);
            }

            // Incremented even on mismatch, so the next request always gets a new number.
            CSeq++;

            return response;
        }

        public void SendOneWay(RtspRequest request)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("IsConnected == false");
            }
            if (string.IsNullOrEmpty(request.URL))
            {
                request.URL = RtspUri.AbsoluteUri;
            }

            request.AddAuthorizationHeader(auth, credential);
            // Gets the same CSeq and authorization handling as Send but no retry, because no
            // response is awaited.
            request.CSeq = CSeq;
            
            byte[] buffer = Encoding.ASCII.GetBytes(request.ToString());
            rtspStream.Write(buffer, 0, buffer.Length);

            CSeq++;
        }

        private string SendRequest(string request)
        {
            // The request is logged with Authorization values masked.
            logger.Debug(MaskAuthorization(request));

            if (tcpClient == null)
                throw new NullReferenceException("tcpClient");

            string recvData = string.Empty;

            try
            {
                byte[] buffer;
                buffer = Encoding.ASCII.GetBytes(request);

                rtspStream.Write(buffer, 0, buffer.Length);

                StringBuilder sb = new StringBuilder();

                if (rtspStream.CanRead)
                {
                    buffer = new byte[1024];
                    int len = 0;
                    // The first Read blocks for up to the read timeout. After that, looping stops
                    // once no more bytes are buffered and the headers and Content-Length body are in.
                    do
                    {
                        len = rtspStream.Read(buffer, 0, buffer.Length);
                        // ASCII decoding turns each byte into one character, with non-ASCII bytes
                        // becoming '?'. That keeps the character count equal to the byte count
                        // that IsMessageComplete compares with Content-Length.
                        sb.Append(Encoding.ASCII.GetString(buffer, 0, len));
                    }
                    while (len > 0 && (rtspStream.DataAvailable || !IsMessageComplete(sb.ToString())));
                }

                recvData = sb.ToString();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // Read timeouts and socket errors are logged, then passed on to the caller.
                throw;
            }

            logger.Debug(recvData);

            return recvData;
        }

        private void BeginSend(RtspRequest request)
        {
            logger.Debug(MaskAuthorization(request.ToString()));

            byte[] buffer = Encoding.ASCII.GetBytes(request.ToString());

            try
            {
                if (rtspStream.CanWrite)
                {
                    // Fire-and-forget write with no callback. CSeq goes up when the write starts,
                    // and errors are only logged, not thrown.
                    rtspStream.BeginWrite(buffer, 0, buffer.Length, null, rtspStream);
                    CSeq++;
                }
            } catch (Exception ex) {
                logger.Error(ex);
            }
        }

        private static bool IsMessageComplete(string message)
        {
            // Example: the blank line at index 100 with Content-Length: 50 means complete once the
            // text is at least 154 characters long. With no Content-Length header the body is
            // taken as empty.
            int headerEnd = message.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (headerEnd < 0)
                return false;
            Match m = Regex.Match(message.Substring(0, headerEnd), @"(?im)^Content-Length:[ \t]*(\d+)");
            int bodyLength = m.Success ? int.Parse(m.Groups[1].Value) : 0;
            return message.Length - (headerEnd + 4) >= bodyLength;
        }

        private static string MaskAuthorization(string message)
        {
            if (string.IsNullOrEmpty(message))
                return message;

            // Keeps the header name and replaces the rest of each Authorization line. For example,
            // Authorization: Basic abc becomes Authorization: ***.
            return Regex.Replace(message, @"(?im)^(Authorization:)[^\r\n]*", "$1 ***");
        }

        /// <summary>
        /// Uses the same case-insensitive flag parsing as the loop in SendOptionsCmd.
        /// </summary>
        private RtspOptions ParseOptionsResponse(string[] publics)
        {
            RtspOptions result = RtspOptions.None;

            foreach (string option in publics)
            {
                RtspOptions value;
                if (Enum.TryParse(option, true, out value))
                {
                    result |= value;
                }
            }

            return result;
        }

        public void Abort()
        {
            logger.Trace("Abort");

            if (tcpClient != null)
            {
                // Closes but keeps the reference, so IsConnected turns false and a later Open
                // builds a new client.
                tcpClient.Close();
            }
        }

        public void Close()
        {
            logger.Trace("Close");
            Dispose();
        }

        public void Dispose()
        {
            logger.Trace("Dispose");
            if(tcpClient != null)
            {
                tcpClient.Close();
                // Clearing the field makes ServerIp return IPAddress.None and lets Open start
                // over.
                tcpClient = null;
            }
        }
    }
}
