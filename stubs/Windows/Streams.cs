// Stand-in for Windows.Storage.Streams buffers and readers, and the buffer helpers of Windows.Security.Cryptography and System.Runtime.InteropServices.WindowsRuntime.
using System;

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
        uint Capacity { get; }
        uint Length { get; set; }
    }

    internal class Buffer : IBuffer
    {
        internal readonly byte[] Bytes;

        public Buffer(byte[] bytes)
        {
            Bytes = (byte[])bytes.Clone();
            Length = (uint)bytes.Length;
        }

        public uint Capacity { get { return (uint)Bytes.Length; } }
        public uint Length { get; set; }

        internal byte[] ToArray()
        {
            byte[] bytes = new byte[Length];
            Array.Copy(Bytes, bytes, (int)Length);
            return bytes;
        }
    }

    public sealed class DataReader : IDisposable
    {
        private readonly byte[] bytes;
        private int position;

        private DataReader(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static DataReader FromBuffer(IBuffer buffer)
        {
            // Only this stub's Buffer is accepted, and any other IBuffer fails the cast. Windows'
            // reader takes any IBuffer.
            return new DataReader(((Buffer)buffer).ToArray());
        }

        public uint UnconsumedBufferLength { get { return (uint)(bytes.Length - position); } }

        public void ReadBytes(byte[] value)
        {
            if (value.Length > UnconsumedBufferLength)
                throw new ArgumentOutOfRangeException("value");
            Array.Copy(bytes, position, value, 0, value.Length);
            position += value.Length;
        }

        public void Dispose()
        {
        }
    }
}

namespace Windows.Security.Cryptography
{
    public static class CryptographicBuffer
    {
        public static Windows.Storage.Streams.IBuffer CreateFromByteArray(byte[] value)
        {
            return new Windows.Storage.Streams.Buffer(value ?? new byte[0]);
        }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public static class WindowsRuntimeBufferExtensions
    {
        public static byte[] ToArray(this global::Windows.Storage.Streams.IBuffer source)
        {
            return ((global::Windows.Storage.Streams.Buffer)source).ToArray();
        }

        public static global::Windows.Storage.Streams.IBuffer AsBuffer(this byte[] source)
        {
            // The array is copied here. The library's AsBuffer wraps the array itself, so later
            // changes to it show through.
            return new global::Windows.Storage.Streams.Buffer(source);
        }
    }
}
