/*
 * Builds RTSP/1.0 client requests and turns them into wire text. The static factories set the
 * method, URL and CSeq, fill only the headers that method uses and set the rest to null, so
 * ToString leaves them out. CreateAuthRequest and AddAuthorizationHeader get the Authorization
 * value from an Authenticator for the request's method and URL. ToString writes the request line,
 * the non-empty headers and the blank line that ends the request.
 */
using System;
using System.Net;

namespace MediaLibrary
{
    public class RtspRequest
    {
        private class Field
        {
            public const string ApplicationSdp = "application/sdp";
            public const string RTP_AVP_UDP = "RTP/AVP/UDP";
            public const string Unicast = "unicast";
            public const string ServerPort = "server_port";
            public const string ClientPort = "client_port";
            public const string Ntp0 = "npt=0.000-";
        }

        public object Tag;
        public string URL = string.Empty;
        public string Method = string.Empty;
        /// <summary>
        /// ToString writes CSeq unconditionally, so a request built without a sequence number sends
        /// -1.
        /// </summary>
        public int CSeq = -1;
        public string Accept = string.Empty;
        public string Session = string.Empty;
        public string Transport = string.Empty;
        public string Range = string.Empty;
        
        // Authorization parameter 
        public string Authorization = string.Empty;
        // User agent
        public string UserAgent = "EEG9";

        public RtspRequest()
        {
        
        }

        /// <summary>
        /// Builds a copy carrying a freshly computed Authorization value; Tag is not copied and
        /// UserAgent falls back to the field's default.
        /// </summary>
        public static RtspRequest CreateAuthRequest(RtspRequest Request, Authenticator Auth, NetworkCredential Credential)
        {
            var authHeader = Auth.GetAuthorizationHeader(Request.Method, Request.URL, Credential);
            return new RtspRequest()
            {
                Method = Request.Method,
                URL = Request.URL,
                CSeq = Request.CSeq,
                Authorization = authHeader,
                Accept = Request.Accept,
                Transport = Request.Transport,
                Session = Request.Session,
                Range = Request.Range
            };
        }

        /// <summary>
        /// With a null Auth or Credential the header becomes null, and ToString then omits it.
        /// </summary>
        public void AddAuthorizationHeader(Authenticator Auth, NetworkCredential Credential)
        {
            if (Auth != null && Credential != null)
                this.Authorization = Auth.GetAuthorizationHeader(this.Method, this.URL, Credential);
            else
                this.Authorization = null;
        }

        public static RtspRequest CreateOptions(string Url, int CSeq, string Authorization = "")
        {
            return new RtspRequest()
            {
                Method = "OPTIONS",
                URL = Url,
                CSeq = CSeq,
                Authorization = Authorization,
                Accept = null,
                Transport = null,
                Session = null,
                Range = null
            };
        }

        public static RtspRequest CreateDescribe(string Url, int CSeq, string Authorization="")
        {
            return new RtspRequest()
            {
                Method = "DESCRIBE",
                URL = Url,
                CSeq = CSeq,
                Accept = "application/sdp",
                Authorization = Authorization,
                Transport = null,
                Session = null,
                Range = null
            };
        }

        public static RtspRequest CreateSetup(string Url, int CSeq, string Transport, string Session, 
            string Authorization="")
        {
            return new RtspRequest()
            {
                Method = "SETUP",
                URL = Url,
                CSeq = CSeq,
                Accept = null,
                Transport = Transport,
                Session = Session,
                Authorization = Authorization,
                Range = null
            };
        }

        /// <summary>
        /// The Transport header is built from the two ports; RtpPort 5000 and RtcpPort 5001 give
        /// "RTP/AVP/UDP;unicast;client_port=5000-5001".
        /// </summary>
        public static RtspRequest CreateSetup(string Url, int CSeq,  int RtpPort, int RtcpPort, string Session, string Authorization = "")
        {
            return new RtspRequest()
            {
                Method = "SETUP",
                URL = Url,
                CSeq = CSeq,
                Accept = null,
                Transport = string.Format("RTP/AVP/UDP;unicast;client_port={0}-{1}", RtpPort, RtcpPort),
                Session = Session,
                Authorization = Authorization,
                Range = null
            };
        }

        /// <summary>
        /// The Range value asks the server to play from time 0 with no end.
        /// </summary>
        public static RtspRequest CreatePlay(string Url, int CSeq, string session, string Authorization = "")
        {
            return new RtspRequest()
            {
                Method = "PLAY",
                URL = Url,
                CSeq = CSeq,
                Accept = null,
                Transport = null,
                Session = session,
                Range = "npt=0.000-",
                Authorization = Authorization
            };
        }

        public static RtspRequest CreateTeardown(string url, int CSeq, string session, string Authorization = "")
        {
            return new RtspRequest()
            {
                Method = "TEARDOWN",
                URL = url,
                CSeq = CSeq,
                Accept = null,
                Transport = null,
                Session = session,
                Range = null,
                Authorization = Authorization
            };
        }


        /// <summary>
        /// Headers appear in a fixed order, and null or empty ones are skipped except CSeq; for
        /// example CreateOptions with CSeq 2 gives the OPTIONS line, User-Agent, "CSeq: 2" and a
        /// blank line.
        /// </summary>
        public override string ToString()
        {
            string strRequest = string.Format("{0} {1} RTSP/1.0\r\n", this.Method, this.URL);

            if (!string.IsNullOrEmpty(Accept))
                strRequest += string.Format("Accept: {0}\r\n", this.Accept);
            if (!string.IsNullOrEmpty(Transport))
                strRequest += string.Format("Transport: {0}\r\n", this.Transport);
            if (!string.IsNullOrEmpty(Session))
                strRequest += string.Format("Session: {0}\r\n", this.Session);
            if (!string.IsNullOrEmpty(Range))
                strRequest += string.Format("Range: {0}\r\n", this.Range);

            // UserAgent is not set by any factory, so each request carries its default unless a
            // caller changes it.
            if (!string.IsNullOrEmpty(UserAgent))
                strRequest += string.Format("User-Agent: {0}\r\n", this.UserAgent);

            strRequest += string.Format("CSeq: {0}\r\n", this.CSeq);
            
            if (!string.IsNullOrEmpty(Authorization))
                strRequest += string.Format("Authorization: {0}\r\n", this.Authorization);

            // The extra CRLF produces the empty line that marks the end of the headers.
            strRequest += "\r\n";
            return strRequest;
        }
    }
}
