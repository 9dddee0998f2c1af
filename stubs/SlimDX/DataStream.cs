// Stand-in for SlimDX's DataStream and DataRectangle: a block of memory and its row pitch.
using System;

namespace SlimDX
{
    public class DataStream
    {
        public DataStream(IntPtr pointer, long length)
        {
            DataPointer = pointer;
            Length = length;
        }

        public IntPtr DataPointer { get; private set; }
        public long Length { get; private set; }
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
