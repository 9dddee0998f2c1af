// FFmpeg 5.1 (Debian 12 libav*) layout: only the fields this library reads, at their offsets in the native struct.
using System.Runtime.InteropServices;

namespace FFmpegWrapper
{
    [StructLayout(LayoutKind.Explicit)]
    public struct AVOutputFormat
    {
        [FieldOffset(44)] public int flags;
    }
}
