// FFmpeg 5.1 (Debian 12 libav*) layout: only the fields this library reads, at their offsets in the native struct.
using System.Runtime.InteropServices;

namespace FFmpegWrapper
{
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct AVCodecParameters
    {
        [FieldOffset(0)] public int codec_type;
        [FieldOffset(4)] public AVCodecID codec_id;
        [FieldOffset(8)] public uint codec_tag;
        [FieldOffset(16)] public byte* extradata;
        [FieldOffset(24)] public int extradata_size;
        [FieldOffset(28)] public int format;
        [FieldOffset(32)] public long bit_rate;
        [FieldOffset(56)] public int width;
        [FieldOffset(60)] public int height;
        [FieldOffset(112)] public int channels;
        [FieldOffset(116)] public int sample_rate;
    }
}
