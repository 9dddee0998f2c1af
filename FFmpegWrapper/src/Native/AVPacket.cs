// FFmpeg 5.1 (Debian 12 libav*) layout: only the fields this library reads, at their offsets in the native struct.
using System.Runtime.InteropServices;

namespace FFmpegWrapper
{
    [StructLayout(LayoutKind.Explicit, Size = 104)]
    public unsafe struct AVPacket
    {
        [FieldOffset(8)] public long pts;
        [FieldOffset(16)] public long dts;
        [FieldOffset(24)] public byte* data;
        [FieldOffset(32)] public int size;
        [FieldOffset(36)] public int stream_index;
        [FieldOffset(40)] public int flags;
        [FieldOffset(64)] public long duration;
        [FieldOffset(72)] public long pos;
    }
}
