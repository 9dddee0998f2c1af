// FFmpeg 5.1 (Debian 12 libav*) layout: only the fields this library reads, at their offsets in the native struct.
using System.Runtime.InteropServices;

namespace FFmpegWrapper
{
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct AVFormatContext
    {
        [FieldOffset(16)] public AVOutputFormat* oformat;
        [FieldOffset(32)] public void* pb;
        [FieldOffset(44)] public uint nb_streams;
        [FieldOffset(48)] public AVStream** streams;
        [FieldOffset(56)] public byte* url;
        [FieldOffset(64)] public long start_time;
        [FieldOffset(72)] public long duration;

        /// <summary>
        /// FFmpeg 5 keeps the file name in url only.
        /// </summary>
        public byte* filename
        {
            get { return url; }
        }
    }
}
