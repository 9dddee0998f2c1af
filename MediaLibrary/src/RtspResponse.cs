/*
 * Turns the text of one RTSP reply into a response object. The head is split from the body at the
 * first blank line. The status line gives the code and reason, and a fixed set of headers is
 * picked out by case-insensitive name; every other header is ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MediaLibrary
{
    /// <summary>
    /// An RTSP reply: status line, the headers the client reads, and the body.
    /// </summary>
    public class RtspResponse
    {
        public int StatusCode { get; private set; }
        public string ReasonPhrase { get; private set; }
        public int CSeq { get; private set; }
        public string Session { get; private set; }
        public string Transport { get; private set; }
        public string ContentBase { get; private set; }
        public string RTPInfo { get; private set; }
        public string[] Public { get; private set; }
        public Authenticator Authenticate { get; private set; }
        public string Body { get; private set; }

        /// <summary>
        /// Parses "RTSP/1.0 200 OK", the header lines up to the blank line, then the body. The
        /// Session header loses its ";timeout=" part.
        /// </summary>
        public static RtspResponse Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
                throw new FormatException("Empty RTSP response");

            // A CSeq of -1 and an empty Public list mean those headers were absent; the other
            // header strings stay null.
            var response = new RtspResponse { Public = new string[0], CSeq = -1 };
            int bodyStart = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            string head = bodyStart < 0 ? text : text.Substring(0, bodyStart);
            response.Body = bodyStart < 0 ? string.Empty : text.Substring(bodyStart + 4);

            // Bare LF line ends are split as well, while finding the body needs a CRLF CRLF pair.
            string[] lines = head.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            // Splitting into at most three parts keeps a reason with spaces, such as "Not Found",
            // whole.
            string[] status = lines[0].Split(new[] { ' ' }, 3);
            if (status.Length < 2 || !status[0].StartsWith("RTSP/", StringComparison.Ordinal))
                throw new FormatException("Invalid RTSP status line: " + lines[0]);
            // A non-numeric status code makes int.Parse throw FormatException.
            response.StatusCode = int.Parse(status[1], CultureInfo.InvariantCulture);
            response.ReasonPhrase = status.Length > 2 ? status[2] : string.Empty;

            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                // Lines with no colon, or with the colon first, are skipped.
                if (colon <= 0)
                    continue;
                string name = line.Substring(0, colon).Trim().ToLowerInvariant();
                string value = line.Substring(colon + 1).Trim();
                // A repeated header overwrites the value taken from the earlier one.
                switch (name)
                {
                    case "cseq":
                        int cseq;
                        // An unparsable CSeq keeps the default of -1.
                        if (int.TryParse(value, out cseq))
                            response.CSeq = cseq;
                        break;
                    case "session":
                        // Everything after the first semicolon is dropped, not only the timeout.
                        response.Session = value.Split(';')[0].Trim();
                        break;
                    case "transport":
                        response.Transport = value;
                        break;
                    case "content-base":
                        response.ContentBase = value;
                        break;
                    case "rtp-info":
                        response.RTPInfo = value;
                        break;
                    case "public":
                        // e.g. "OPTIONS, DESCRIBE, , SETUP" gives three methods, because empty
                        // entries are removed.
                        response.Public = value.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                        break;
                    case "www-authenticate":
                        response.Authenticate = new Authenticator(value);
                        break;
                }
            }
            return response;
        }
    }
}
