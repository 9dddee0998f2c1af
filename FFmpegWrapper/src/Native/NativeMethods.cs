/*
 * Binds the FFmpeg 5.1 functions used for demuxing, decoding, encoding, muxing, scaling and
 * resampling as Cdecl P/Invoke entry points, together with constants that mirror FFmpeg macros and
 * two helpers rebuilt in managed code. Native objects pass by pointer into explicit-layout structs
 * such as AVFrame and AVPacket, which declare only the fields read here, so these signatures rely
 * on those offsets matching the loaded libraries. The functions that take a pointer to a pointer
 * free the object and clear the caller's pointer, so callers pass the address of their own field,
 * pinned with fixed. av_q2d and av_frame_get_best_effort_timestamp make no native call.
 */
using System;
using System.Runtime.InteropServices;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    /// <summary>
    /// The FFmpeg functions this library calls, bound to the libav* libraries of FFmpeg 5.1.
    /// </summary>
    public static unsafe class NativeMethods
    {
        /// <summary>
        /// These are bare library names, so the runtime's native loader maps each one to the
        /// platform's file name, and the library it finds must have the FFmpeg 5.1 struct layouts
        /// declared here.
        /// </summary>
        private const string AvCodec = "avcodec";
        private const string AvFormat = "avformat";
        private const string AvUtil = "avutil";
        private const string SwScale = "swscale";

        /// <summary>
        /// The results of avcodec_receive_frame and avcodec_receive_packet are compared with these
        /// two constants. EAGAIN means the codec wants more input before it can give output, and
        /// EOF means it has been drained after a null packet or frame was sent.
        /// </summary>
        public const int AVERROR_EAGAIN = -11;
        public const int AVERROR_EOF = -541478725;
        /// <summary>
        /// FFmpeg marks an unset timestamp with the smallest 64-bit value, so check a pts or dts
        /// against this before doing arithmetic or rescaling with it.
        /// </summary>
        public const long AV_NOPTS_VALUE = long.MinValue;
        public const int AV_PKT_FLAG_KEY = 1;
        /// <summary>
        /// When an AVOutputFormat's flags contain AVFMT_GLOBALHEADER, set
        /// AV_CODEC_FLAG_GLOBAL_HEADER on the encoder context before avcodec_open2. The codec
        /// headers then go into extradata for the muxer instead of into each key frame.
        /// </summary>
        public const int AVFMT_GLOBALHEADER = 0x0040;
        public const int AV_CODEC_FLAG_GLOBAL_HEADER = 1 << 22;
        public const int AVMEDIA_TYPE_VIDEO = 0;
        public const int AVMEDIA_TYPE_AUDIO = 1;

        /// <summary>
        /// Converts by plain division, so a 25/1 frame rate gives 25.0 and a 1/90000 time base
        /// gives about 0.0000111. A zero denominator gives infinity, or NaN for 0/0, and a &gt; 0
        /// test rejects both.
        /// </summary>
        public static double av_q2d(AvRational a)
        {
            return a.num / (double)a.den;
        }

        /// <summary>
        /// Removed in FFmpeg 5; the frame's best effort timestamp field holds it.
        /// </summary>
        public static long av_frame_get_best_effort_timestamp(AVFrame* frame)
        {
            // Reads the field straight from the native frame without a call. The value can be
            // AV_NOPTS_VALUE when the decoder had no estimate.
            return frame->best_effort_timestamp;
        }

        /// <summary>
        /// The two struct arguments arrive as copies on this method's stack, and their addresses
        /// are passed as the plane-pointer and stride arrays the native call expects. This works
        /// because byte_ptrArray8 holds eight sequential pointers and int_array8 holds a fixed
        /// buffer of eight ints. The copies live only for the call, which is all sws_scale needs,
        /// and output is written through the copied plane pointers, never into dst itself.
        /// </summary>
        public static int sws_scale(SwsContext* c, byte_ptrArray8 src, int_array8 srcStride, int srcSliceY, int srcSliceH, byte_ptrArray8 dst, int_array8 dstStride)
        {
            return sws_scale(c, (byte**)&src, (int*)&srcStride, srcSliceY, srcSliceH, (byte**)&dst, (int*)&dstStride);
        }

        [DllImport(SwScale, CallingConvention = CallingConvention.Cdecl)]
        public static extern int sws_scale(SwsContext* c, byte** srcSlice, int* srcStride, int srcSliceY, int srcSliceH, byte** dst, int* dstStride);

        /// <summary>
        /// Returns context unchanged when the parameters match; otherwise it frees it and allocates
        /// a new one. The result must therefore replace the caller's stored pointer. Pass null on
        /// first use, and expect null on failure.
        /// </summary>
        [DllImport(SwScale, CallingConvention = CallingConvention.Cdecl)]
        public static extern SwsContext* sws_getCachedContext(SwsContext* context, int srcW, int srcH, AVPixelFormat srcFormat, int dstW, int dstH, AVPixelFormat dstFormat, int flags, void* srcFilter, void* dstFilter, double* param);

        [DllImport(SwScale, CallingConvention = CallingConvention.Cdecl)]
        public static extern void sws_freeContext(SwsContext* context);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_audio_fifo_free(AVAudioFifo* fifo);

        /// <summary>
        /// Frees *s and sets it to null, so pass the address of the stored pointer.
        /// </summary>
        [DllImport("swresample", CallingConvention = CallingConvention.Cdecl)]
        public static extern void swr_free(SwrContext** s);

        /// <summary>
        /// The channel layouts are legacy 64-bit masks, for example
        /// av_get_default_channel_layout(2) for stereo. The returned context still needs swr_init
        /// before swr_convert.
        /// </summary>
        [DllImport("swresample", CallingConvention = CallingConvention.Cdecl)]
        public static extern SwrContext* swr_alloc_set_opts(SwrContext* s, long outChLayout, int outSampleFmt, int outSampleRate, long inChLayout, int inSampleFmt, int inSampleRate, int logOffset, void* logCtx);

        [DllImport("swresample", CallingConvention = CallingConvention.Cdecl)]
        public static extern int swr_init(SwrContext* s);

        /// <summary>
        /// Counts are samples per channel. The return value is the number of samples written per
        /// channel, or a negative error. Null input with a count of zero flushes the buffered
        /// samples.
        /// </summary>
        [DllImport("swresample", CallingConvention = CallingConvention.Cdecl)]
        public static extern int swr_convert(SwrContext* s, byte** output, int outCount, byte** input, int inCount);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern long av_get_default_channel_layout(int nbChannels);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_packet_move_ref(AVPacket* dst, AVPacket* src);

        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avio_close(void* s);

        /// <summary>
        /// Allocates only the frame struct. The data buffers come from a decoder, or from
        /// av_frame_get_buffer once width, height and format are set.
        /// </summary>
        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVFrame* av_frame_alloc();

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_frame_free(AVFrame** frame);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_frame_unref(AVFrame* frame);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_frame_get_buffer(AVFrame* frame, int align);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_frame_copy_props(AVFrame* dst, AVFrame* src);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_frame_make_writable(AVFrame* frame);

        /// <summary>
        /// Computes a * bq / cq with rounding and no intermediate overflow, so 90000 in a 1/90000
        /// base becomes 1000 in a 1/1000 base.
        /// </summary>
        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern long av_rescale_q(long a, AvRational bq, AvRational cq);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern long av_gettime();

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_free(void* ptr);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern void* av_malloc(ulong size);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_log_set_level(int level);

        /// <summary>
        /// Takes a native function pointer, such as one from Marshal.GetFunctionPointerForDelegate.
        /// The delegate behind it must stay referenced for as long as FFmpeg may call it.
        /// </summary>
        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_log_set_callback(IntPtr callback);

        /// <summary>
        /// vl is the va_list handed to the log callback and is passed straight through. line must
        /// point to lineSize bytes, and printPrefix carries state between successive calls.
        /// </summary>
        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_log_format_line(void* ptr, int level, byte* fmt, void* vl, byte* line, int lineSize, int* printPrefix);

        /// <summary>
        /// pm is the address of a dictionary pointer, null for a new dictionary. The dictionary is
        /// allocated on demand and must be released with av_dict_free.
        /// </summary>
        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_dict_set(void** pm, string key, string value, int flags);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_dict_free(void** m);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVCodec* avcodec_find_decoder(AVCodecID id);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVCodec* avcodec_find_encoder(AVCodecID id);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVCodecContext* avcodec_alloc_context3(AVCodec* codec);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avcodec_free_context(AVCodecContext** ctx);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_parameters_to_context(AVCodecContext* codec, AVCodecParameters* par);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_parameters_from_context(AVCodecParameters* par, AVCodecContext* codec);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_parameters_copy(AVCodecParameters* dst, AVCodecParameters* src);

        /// <summary>
        /// options is an AVDictionary**, and the entries the codec consumes are removed from it.
        /// </summary>
        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_open2(AVCodecContext* ctx, AVCodec* codec, void** options);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_close(AVCodecContext* ctx);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avcodec_flush_buffers(AVCodecContext* ctx);

        /// <summary>
        /// A null packet starts draining, and later receive calls return AVERROR_EOF once every
        /// frame is out.
        /// </summary>
        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_send_packet(AVCodecContext* ctx, AVPacket* pkt);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_receive_frame(AVCodecContext* ctx, AVFrame* frame);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_send_frame(AVCodecContext* ctx, AVFrame* frame);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_receive_packet(AVCodecContext* ctx, AVPacket* pkt);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVPacket* av_packet_alloc();

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_packet_free(AVPacket** pkt);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_packet_unref(AVPacket* pkt);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_new_packet(AVPacket* pkt, int size);

        [DllImport(AvCodec, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_packet_rescale_ts(AVPacket* pkt, AvRational src, AvRational dst);

        /// <summary>
        /// Allocates *ps when it is null and frees it on failure, so a failed open leaves nothing
        /// to close.
        /// </summary>
        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avformat_open_input(AVFormatContext** ps, string url, void* fmt, void** options);

        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avformat_find_stream_info(AVFormatContext* ic, void** options);

        /// <summary>
        /// Returns the stream index or a negative error. When decoder is not null, it receives the
        /// decoder for that stream.
        /// </summary>
        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_find_best_stream(AVFormatContext* ic, int type, int wanted, int related, AVCodec** decoder, int flags);

        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avformat_close_input(AVFormatContext** s);

        /// <summary>
        /// Each packet read holds a reference that av_packet_unref must drop before the packet is
        /// reused.
        /// </summary>
        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_read_frame(AVFormatContext* s, AVPacket* pkt);

        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_seek_frame(AVFormatContext* s, int streamIndex, long timestamp, int flags);

        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avformat_alloc_output_context2(AVFormatContext** ctx, void* oformat, string formatName, string fileName);

        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVStream* avformat_new_stream(AVFormatContext* s, AVCodec* c);

        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avformat_free_context(AVFormatContext* s);

        /// <summary>
        /// url is a null-terminated byte string, unlike the string parameters elsewhere, so the
        /// caller encodes it.
        /// </summary>
        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avio_open(void** s, byte* url, int flags);

        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avio_closep(void** s);

        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avformat_write_header(AVFormatContext* s, void** options);

        /// <summary>
        /// Takes over the packet's reference and leaves pkt blank; a null packet flushes the
        /// interleaving queue.
        /// </summary>
        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_interleaved_write_frame(AVFormatContext* s, AVPacket* pkt);

        /// <summary>
        /// Call this after the last packet while the I/O context is still open, then close that
        /// context with avio_closep.
        /// </summary>
        [DllImport(AvFormat, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_write_trailer(AVFormatContext* s);
    }
}
