// Stand-in for the Dicom library: a block of bytes held in memory.
namespace Dicom.IO.Buffer
{
    public class MemoryByteBuffer : IByteBuffer
    {
        public MemoryByteBuffer(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }

        public long Size
        {
            get { return Data.Length; }
        }
    }
}
