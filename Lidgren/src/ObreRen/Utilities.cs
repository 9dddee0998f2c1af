using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObreRen
{
    public static class Utilities
    {
        /// <summary>
        /// Reads back an object a client wrote with the binary formatter.
        /// </summary>
        public static object ByteArrayToObject(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
                return new BinaryFormatter().Deserialize(stream);
        }
    }
}
