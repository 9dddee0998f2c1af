using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Ralvidor.CommonData.BinarySerialization
{
    /// <summary>
    /// Reads and writes structures (and sequential classes) byte for byte as their marshalled layout.
    /// </summary>
    public static class BinarySerializer
    {
        public static T ReadStruct<T>(Stream stream)
        {
            byte[] buffer = new byte[Marshal.SizeOf(typeof(T))];
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return ReadStruct<T>(buffer, 0);
        }

        public static T ReadStruct<T>(byte[] buffer, int position)
        {
            int size = Marshal.SizeOf(typeof(T));
            if (position < 0 || position + size > buffer.Length)
                throw new EndOfStreamException();
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject() + position, typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        public static T ReadClass<T>(Stream stream) where T : class
        {
            return ReadStruct<T>(stream);
        }

        public static T[] ReadClasses<T>(Stream stream, int count) where T : class
        {
            T[] result = new T[count];
            for (int i = 0; i < count; i++)
                result[i] = ReadStruct<T>(stream);
            return result;
        }

        public static void WriteStruct<T>(Stream stream, T value)
        {
            byte[] buffer = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            stream.Write(buffer, 0, buffer.Length);
        }

        public static void WriteStructs<T>(Stream stream, T[] values)
        {
            foreach (T value in values)
                WriteStruct(stream, value);
        }
    }
}
