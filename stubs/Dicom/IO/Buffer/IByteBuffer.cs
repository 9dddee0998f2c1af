// Stand-in for the Dicom library: a block of bytes.
namespace Dicom.IO.Buffer
{
    public interface IByteBuffer
    {
        byte[] Data { get; }
        long Size { get; }
    }
}
