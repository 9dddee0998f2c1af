/*
 * Holds the native FFmpeg frame, codec and codec-context pointers of an audio decoder. Its
 * volatile Closing and CleanedUp flags start false, and their changes are seen across threads.
 * Both disposal paths run CleanUp.
 */
using System;

namespace FFmpegWrapper
{
    public partial class FFmpegAudioDecoder : IDisposable
    {
        private bool isInitilized = false;
        private MediaLibraryContracts.AudioContext OutputContext;
        private volatile bool Closing;
        private volatile bool CleanedUp;

        unsafe private AVFrame* frame;
        unsafe private AVCodec* codec;
        unsafe private AVCodecContext* codec_context;

        public FFmpegAudioDecoder()
        {
            Closing = false;
            CleanedUp = false;
        }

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
