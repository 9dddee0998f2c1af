// Stand-in for SlimDX's DataStream and DataRectangle: a stream over a block of memory, and its row pitch.
using System;
using System.IO;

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
