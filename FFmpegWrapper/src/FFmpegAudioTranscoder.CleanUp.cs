namespace FFmpegWrapper
{
    public unsafe partial class FFmpegAudioTranscoder
    {
        /// <summary>
        /// Releases the sample queue, the resampler, the streams' codec contexts and both files;
        /// safe to call twice.
        /// </summary>
        private void CleanUp()
        {
            if (fifo != null)
            {
                NativeMethods.av_audio_fifo_free(fifo);
                fifo = null;
            }
            if (resampler_ctx != null)
                fixed (SwrContext** p = &resampler_ctx)
                    NativeMethods.swr_free(p);
            FFUtils.CloseStreamCodec(ref dec_stream);
            FFUtils.CloseStreamCodec(ref enc_stream);
            if (input_fmt_ctx != null)
                fixed (AVFormatContext** p = &input_fmt_ctx)
                    NativeMethods.avformat_close_input(p);
            FFUtils.FreeOutput(ref output_fmt_ctx);
        }
    }
}
