using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObreRen
{
    public static class Utilities
    {
        /// <summary>
        /// Reads back an object a client wrote with the binary formatter: plain values (numbers,
        /// strings, dates, arrays of them) only, as those the formatter reads without a type name.
        /// </summary>
        public static object ByteArrayToObject(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
                return new BinaryFormatter { Binder = new PlainValuesBinder() }.Deserialize(stream);
        }

        // Asked only for the types written by name (classes, structs, enums): it admits none of them.
        private sealed class PlainValuesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Not a plain value: " + typeName);
            }
        }
    }
}
