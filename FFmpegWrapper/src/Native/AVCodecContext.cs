// FFmpeg 5.1 (Debian 12 libav*) layout: only the fields this library reads, at their offsets in the native struct.
using System.Runtime.InteropServices;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    /// <summary>
    /// Each offset must match the native struct, or a field reads bytes that belong to another
    /// member.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct AVCodecContext
    {
        [FieldOffset(12)] public int codec_type;
        [FieldOffset(24)] public AVCodecID codec_id;
        [FieldOffset(56)] public long bit_rate;
        [FieldOffset(76)] public int flags;
        [FieldOffset(88)] public byte* extradata;
        [FieldOffset(96)] public int extradata_size;
        [FieldOffset(100)] public AvRational time_base;
        [FieldOffset(116)] public int width;
        [FieldOffset(120)] public int height;
        [FieldOffset(132)] public int gop_size;
        [FieldOffset(136)] public AVPixelFormat pix_fmt;
        [FieldOffset(160)] public int max_b_frames;
        /// <summary>
        /// Open reads the sample rate, channel count and sample format here to set up the
        /// resampler's input.
        /// </summary>
        [FieldOffset(352)] public int sample_rate;
        [FieldOffset(356)] public int channels;
        /// <summary>
        /// This is an int rather than an enum, and Open passes it to the resampler unchanged as the
        /// input format.
        /// </summary>
        [FieldOffset(360)] public int sample_fmt;
        [FieldOffset(712)] public AvRational framerate;
    }
}
