// Stand-in for SlimDX's DataStream and DataRectangle: a stream over a block of memory, and its row pitch.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX
{
    public class DataStream : UnmanagedMemoryStream
    {
        public unsafe DataStream(IntPtr pointer, long length)
            : base((byte*)pointer, length, length, FileAccess.ReadWrite)
        {
            DataPointer = pointer;
        }

        public IntPtr DataPointer { get; private set; }

        public void WriteRange(IntPtr source, long count)
        {
            if (Position + count > Length)
                throw new ArgumentOutOfRangeException("count");
            byte[] bytes = new byte[count];
            Marshal.Copy(source, bytes, 0, (int)count);
            Marshal.Copy(bytes, 0, DataPointer + (int)Position, (int)count);
            Position += count;
        }
    }

    public class DataRectangle
    {
        public DataRectangle(int pitch, DataStream data)
        {
            Pitch = pitch;
            Data = data;
        }

        public int Pitch { get; private set; }
        public DataStream Data { get; private set; }
    }
}
