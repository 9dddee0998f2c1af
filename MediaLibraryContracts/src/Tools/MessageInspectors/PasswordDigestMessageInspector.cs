/*
 * Adds a WS-Security UsernameToken to each outgoing client request. BeforeSendRequest makes a
 * fresh nonce and a creation time shifted by the offset, hashes them with the password through
 * Digest, and builds the token's elements with Append. It then adds the token as a Security
 * header; replies pass through untouched.
 */
using System;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Xml;

namespace MediaLibrary.Tools.MessageInspectors
{
    /// <summary>
    /// Adds the Security header: digest = Base64(SHA1(nonce + created + password)).
    /// </summary>
    public class PasswordDigestMessageInspector : IClientMessageInspector
    {
        private const string WsseNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string WsuNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private const string DigestType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest";
        private const string NonceEncoding = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary";

        private readonly string username, password;
        private readonly TimeSpan offset;

        public PasswordDigestMessageInspector(string username, string password, TimeSpan offset)
        {
            this.username = username;
            this.password = password;
            this.offset = offset;
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // A new random 16-byte nonce per request gives every message a different digest, even
            // when the created time repeats.
            byte[] nonce = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(nonce);
            // The offset moves UTC to the device's clock. This exact string is both hashed and
            // sent, so the two must match.
            string created = (DateTime.UtcNow + offset).ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

            var doc = new XmlDocument();
            XmlElement token = doc.CreateElement("wsse", "UsernameToken", WsseNs);
            Append(doc, token, "Username", WsseNs, username);
            // The digest hashes the raw nonce bytes, not the Base64 text sent in Nonce.
            Append(doc, token, "Password", WsseNs, Digest(nonce, created, password)).SetAttribute("Type", DigestType);
            Append(doc, token, "Nonce", WsseNs, Convert.ToBase64String(nonce)).SetAttribute("EncodingType", NonceEncoding);
            Append(doc, token, "Created", WsuNs, created);
            // The last argument marks the header mustUnderstand, so the receiver must process it.
            request.Headers.Add(MessageHeader.CreateHeader("Security", WsseNs, token, true));
            // No correlation state is needed, because AfterReceiveReply does nothing.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        /// <summary>
        /// Concatenates the nonce bytes with the UTF-8 bytes of created + password and hashes the
        /// whole with SHA-1. For example, 16 nonce bytes plus 30 text bytes give 46 input bytes,
        /// and the 20-byte hash becomes 28 Base64 characters.
        /// </summary>
        public static string Digest(byte[] nonce, string created, string password)
        {
            byte[] text = Encoding.UTF8.GetBytes(created + password);
            byte[] all = new byte[nonce.Length + text.Length];
            Buffer.BlockCopy(nonce, 0, all, 0, nonce.Length);
            Buffer.BlockCopy(text, 0, all, nonce.Length, text.Length);
            using (var sha = SHA1.Create())
                return Convert.ToBase64String(sha.ComputeHash(all));
        }

        private static XmlElement Append(XmlDocument doc, XmlElement parent, string name, string ns, string value)
        {
            // The prefix follows the namespace: wsse for WsseNs, otherwise wsu, which only Created
            // uses.
            XmlElement e = doc.CreateElement(ns == WsseNs ? "wsse" : "wsu", name, ns);
            e.InnerText = value;
            parent.AppendChild(e);
            return e;
        }
    }
}
