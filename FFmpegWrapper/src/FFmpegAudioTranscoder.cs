/*
 * Keeps the native state of an audio transcode: input and output format contexts, the decoding and
 * encoding streams, an audio sample FIFO and a libswresample context. Disposal by either path runs
 * CleanUp.
 */
using System;

namespace FFmpegWrapper
{
    public partial class FFmpegAudioTranscoder : IDisposable
    {
        unsafe private AVFormatContext* input_fmt_ctx;
        unsafe private AVFormatContext* output_fmt_ctx;
        unsafe private AVStream* enc_stream;
        unsafe private AVStream* dec_stream;
        unsafe private AVAudioFifo* fifo;
        unsafe private SwrContext* resampler_ctx;

        private void Finalize()
        {
            CleanUp();
        }
        protected virtual void Dispose( bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
            else
            {
                Finalize();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
