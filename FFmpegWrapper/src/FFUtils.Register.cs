namespace FFmpegWrapper
{
    public partial class FFUtils
    {
        /// <summary>
        /// FFmpeg 4 and later register their formats and codecs by themselves; nothing is left to
        /// do here.
        /// </summary>
        private static void av_register_all()
        {
        }

        /// <summary>
        /// Frees the codec context opened for a stream and forgets the stream.
        /// </summary>
        internal static unsafe void CloseStreamCodec(ref AVStream* stream)
        {
            if (stream == null)
                return;
            AVCodecContext* ctx = stream->codec;
            AVStream.Attach(stream, null);
            if (ctx != null)
                NativeMethods.avcodec_free_context(&ctx);
            stream = null;
        }

        /// <summary>
        /// Closes the output file of a muxer context and frees the context.
        /// </summary>
        internal static unsafe void FreeOutput(ref AVFormatContext* ctx)
        {
            if (ctx == null)
                return;
            if (ctx->pb != null)
                NativeMethods.avio_closep(&ctx->pb);
            NativeMethods.avformat_free_context(ctx);
            ctx = null;
        }
    }
}
