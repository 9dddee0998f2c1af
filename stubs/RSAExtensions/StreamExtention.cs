// Stand-in for RSAExtensions.StreamExtention: it never decrypts; every call refuses with a CryptographicException.
using System.IO;
using System.Security.Cryptography;

namespace RSAExtensions
{
    public static class StreamExtention
    {
        public static MemoryStream PublicDecryption(RSACryptoServiceProvider rsa, Stream stream)
        {
            throw new CryptographicException("RSAExtensions stand-in: decryption is not available.");
        }
    }
}
