/*
 * Builds the value of an HTTP Authorization header from a server's WWW-Authenticate challenge.
 * InitFromServerAuth must run first, either through the constructor that takes the header or
 * directly. It sets the scheme, realm and nonce, and GetAuthorizationHeader then answers with
 * Basic credentials or with an MD5 digest response built from them.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Security.Cryptography;

namespace MediaLibrary
{
    public class Authenticator
    {
        const string BASIC = "Basic";
        const string DIGEST = "Digest";
        const string USERNAME = "username";
        const string REALM = "realm";
        const string NONCE = "nonce";

        #region Mutator

        public string Nonce
        {
            get;
            private set;

        }

        public string Realm
        {
            get;
            private set;
        }

        public AuthType Type {

            get;
            private set;
        }

        #endregion

        public enum AuthType
        {
            None,
            Basic,
            Digest
        }

        public Authenticator()
        {
        
        }

        public Authenticator(string WWAuthenticate)
        {
            InitFromServerAuth(WWAuthenticate);
        }

        public void InitFromServerAuth(string WWAuthenticate)
        {
            // So far we only care about WWW-Authenticate header
            // WWW-Authenticate = "WWW-Authenticate" ":" 1#challenge
            // the challenge is (scheme #auth-param)

            WWAuthenticate.Trim().Split(',').ToList().ForEach(Parameter =>
                {
                    Parameter = Parameter.Trim();

                    // The scheme shares its comma-separated piece with the first parameter, as in
                    // Digest realm="x". Cutting the scheme name plus one space leaves realm="x"
                    // for the checks below.
                    if (Parameter.StartsWith(Authenticator.DIGEST))
                    {
                        var fieldLength = Authenticator.DIGEST.Length + 1;
                        Parameter = Parameter.Substring(fieldLength, Parameter.Length - fieldLength).Trim();
                        this.Type = AuthType.Digest;
                    }

                    if (Parameter.StartsWith(Authenticator.BASIC))
                    {
                        var fieldLength = Authenticator.BASIC.Length + 1;
                        Parameter = Parameter.Substring(fieldLength, Parameter.Length - fieldLength).Trim();
                        this.Type = AuthType.Basic;
                    }

                    if (Parameter.StartsWith(Authenticator.REALM))
                    {
                        // plus 1 for '='
                        var fieldLength = Authenticator.REALM.Length + 1;
                        // Quotes are trimmed from both ends, so realm="a b" yields a b. A piece
                        // that matches neither name, such as an opaque value, is ignored.
                        Realm = Parameter.Substring(fieldLength, Parameter.Length - fieldLength).Trim(new char[]{'"'});
                    }
                    else if (Parameter.StartsWith(Authenticator.NONCE))
                    {
                        // plus 1 for '='
                        var fieldLength = Authenticator.NONCE.Length + 1;
                        Nonce = Parameter.Substring(fieldLength, Parameter.Length - fieldLength).Trim(new char[] { '"' });
                    }

                }
            );
        }

        /// <summary>
        /// Returns null when no scheme was parsed and Type is still None.
        /// </summary>
        public string GetAuthorizationHeader(string Method, string Uri, NetworkCredential Credential)
        {
            string authorization = null;

            if (this.Type == AuthType.Digest)
            {
                // RFC 2069 (H=MD5 hash function, KD=Key Derivation function, x:y = concat(x, ':', y))
                // A1		  = unq(username-value) ":" unq(realm-value) ":" passwd
                // A2		  = Method ":" digest-uri-value
                // response = H(H(A1) ":" unq(nonce-value) ":" H(A2))
                string responce = GetResponce(Method, Uri, Credential);
                // The uri sent here must be the same string that was hashed into the response,
                // because the server recomputes the second hash from it.
                authorization = string.Format("Digest username=\"{0}\", realm=\"{1}\", nonce=\"{2}\", uri=\"{3}\", response=\"{4}\"",
                    Credential.UserName, Realm, Nonce, Uri, responce);
            }
            else if (this.Type == AuthType.Basic)
            {
                // Basic sends user:password as UTF-8 Base64, so user a with password b gives Basic
                // YTpi.
                string hash = Base64Encode(string.Format("{0}:{1}", Credential.UserName, Credential.Password));
                authorization = string.Format("Basic {0}", hash);
            }

            return authorization;
        }

        private string GetResponce(string Method, string Uri, NetworkCredential Credential)
        {
            // HA1=MD5(username:realm:password)
            string _A1 = CalculateMd5Hash(string.Format("{0}:{1}:{2}", Credential.UserName, Realm, Credential.Password));
            // HA2=MD5(method:digestURI)
            string _A2 = CalculateMd5Hash(string.Format("{0}:{1}", Method, Uri));
            // response=MD5(HA1:nonce:HA2)
            return CalculateMd5Hash(string.Format("{0}:{1}:{2}", _A1, Nonce, _A2));
        }

        public string Base64Encode(string text)
        { 
            var data = Encoding.UTF8.GetBytes(text); 
            return Convert.ToBase64String(data); 
        }  

        string CalculateMd5Hash(string input)
        {
            // ASCII encoding turns each non-ASCII character into '?', so the hash matches the
            // server's only for ASCII credentials and URIs.
            var inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash;
            using (var md5 = MD5.Create())
            {
                hash = md5.ComputeHash(inputBytes);
            }

            var builder = new StringBuilder();

            foreach (var value in hash)
            {
                //one hex string representation of the hex value
                builder.Append(value.ToString("x2"));
            }
            // The result is lowercase hex, 32 characters for the 16-byte hash, which is the form a
            // digest response is written in.
            return builder.ToString();
        }
    }
}
