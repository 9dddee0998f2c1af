// FFmpeg 5.1 (Debian 12 libav*) layout: only the fields this library reads, at their offsets in the native struct.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct AVStream
    {
        [FieldOffset(0)] public int index;
        [FieldOffset(16)] public AvRational time_base;
        [FieldOffset(24)] public long start_time;
        [FieldOffset(32)] public long duration;
        [FieldOffset(40)] public long nb_frames;
        [FieldOffset(72)] public AvRational avg_frame_rate;
        [FieldOffset(208)] public AVCodecParameters* codecpar;

        private static readonly Dictionary<long, long> codecs = new Dictionary<long, long>();

        /// <summary>
        /// FFmpeg 5 dropped the stream's own codec context; the context opened for a stream is
        /// kept here by Attach and handed out as before.
        /// </summary>
        public AVCodecContext* codec
        {
            get
            {
                fixed (AVStream* self = &this)
                {
                    long ctx;
                    lock (codecs)
                        codecs.TryGetValue((long)self, out ctx);
                    return (AVCodecContext*)ctx;
                }
            }
        }

        public static void Attach(AVStream* stream, AVCodecContext* ctx)
        {
            lock (codecs)
            {
                if (ctx == null)
                    codecs.Remove((long)stream);
                else
                    codecs[(long)stream] = (long)ctx;
            }
        }
    }
}
