/*
 * Holds native FFmpeg decoding and pixel-conversion state for video, and keeps a caller-supplied
 * output VideoContext that the constructor requires. GetAvCodecContext exposes the codec context
 * pointer only while it exists and cleanup has not run. Both disposal paths run CleanUp.
 */
using System;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public partial class FFmpegVideoDecoder : IDisposable
    {
        private volatile bool Closing;
        private volatile bool CleanedUp;


        //Context
        private VideoContext inputContext;
        private VideoContext outputContext;

        //Codec Context
        unsafe private AVFrame* frame;
        unsafe private AVFrame* out_frame;
        unsafe private AVCodec* codec;
        unsafe private AVCodecContext* codec_ctx;
        unsafe private byte* extradata;
        unsafe private SwsContext* convert_ctx;

        /// <summary>
        /// A null OutContext throws NullReferenceException before any field is set.
        /// </summary>
        public FFmpegVideoDecoder(VideoContext OutContext)
        {
            if (OutContext == null)
            {
                throw new NullReferenceException("OutContext");
            }
            Closing = false;
            CleanedUp = false;
            outputContext = OutContext;
        }

        private void Finalize()
        {
            CleanUp();
        }

        /// <summary>
        /// Returns the output context; inputContext is not exposed here.
        /// </summary>
        public VideoContext VideoContext
        {
            get { return this.outputContext;}
            private set { this.outputContext = value; }
        }

        /// <summary>
        /// Returns IntPtr.Zero once CleanedUp is true or while codec_ctx is null; otherwise it
        /// returns the raw pointer still held in codec_ctx.
        /// </summary>
        unsafe public IntPtr GetAvCodecContext()
        {
            AVCodecContext* context;
            IntPtr result = IntPtr.Zero;
            if (!CleanedUp)
            {
                context = codec_ctx;
                if (context != null)
                {
                    result = (IntPtr)context;
                }
            }
            return result;
        }

        protected virtual  void Dispose( bool disposing)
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
