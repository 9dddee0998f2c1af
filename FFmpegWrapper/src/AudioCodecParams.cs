/*
 * Holds the settings of one audio stream as plain get/set fields: codec, sample format, channel
 * count, sample rate, bitrate and clock rate. It also maps the codec to an FFmpeg AVCodecID. Both
 * mapping methods return AV_CODEC_ID_PCM_MULAW for a narrow band of codec values and
 * AV_CODEC_ID_NONE for all others. The IDisposable members hold no resources, and disposing
 * reaches only an empty method.
 */
using System;

namespace FFmpegWrapper
{
    public class AudioCodecParams : IDisposable
    {
        private AudioCodecType codec;
        private AudioSampleFormat format;
        private int channels;
        private int sampleRate;
        private int bitrate;
        private int clock;

        public AudioCodecParams()
        {
        }
        /// <summary>
        /// Format is not a constructor argument, so it keeps its default until the Format setter
        /// runs.
        /// </summary>
        public AudioCodecParams(AudioCodecType codec, int channels, int samplerate, int bitrate, int clock)
        {
            this.codec = codec;
            this.channels = channels;
            this.sampleRate = samplerate;
            this.bitrate = bitrate;
            this.clock = clock;
        }

        private void Finalize()
        {
        }
        public AudioCodecType Codec
        {
            get { return this.codec; }
            set { this.codec = value; }
        }

        public AudioSampleFormat Format
        {
            get { return this.format; }
            set { this.format = value; }
        }

        public int Channels
        {
            get { return this.channels; }
            set { this.channels = value; }
        }

        public int SampleRate
        {
            get { return this.sampleRate; }
            set { this.sampleRate = value; }
        }

        public int Bitrate
        {
            get { return this.bitrate; }
            set { this.bitrate = value; }
        }

        public int ClockRate
        {
            get { return this.clock; }
            set { this.clock= value; }
        }

        /// <summary>
        /// Copies codec, channels, sample rate, bitrate and clock from v into this instance and
        /// returns this for chaining. Format keeps its current value, and a null v throws
        /// NullReferenceException.
        /// </summary>
        public AudioCodecParams op_Assign(AudioCodecParams v)
        {
            this.codec = v.codec;
            this.channels = v.channels;
            this.sampleRate = v.sampleRate;
            this.bitrate = v.bitrate;
            this.clock = v.clock;
            return this;
        }

        public static AVCodecID AudioCodecTypeToAVCodecID(AudioCodecType CodecType)
        {
            AVCodecID result = AVCodecID.AV_CODEC_ID_NONE;
            // The lower bound is exclusive and the upper bound inclusive, so AUDIO_AAC itself maps
            // to NONE while AUDIO_MP3 maps to PCM mu-law.
            if (CodecType > AudioCodecType.AUDIO_AAC && CodecType <= AudioCodecType.AUDIO_MP3)
            {
                result = AVCodecID.AV_CODEC_ID_PCM_MULAW;
            }
            return result;
        }

        public AVCodecID GetAVCodecID()
        {
            AVCodecID result = AVCodecID.AV_CODEC_ID_NONE;
            // Subtracting 1 as unsigned folds the range test into one compare. Underlying values 1
            // and 2 become 0 and 1 and pass, while 0 wraps to uint.MaxValue and fails.
            if ((uint)(this.codec - 1) <= 1u)
            {
                result = AVCodecID.AV_CODEC_ID_PCM_MULAW;
            }
            return result;
        }
        protected virtual  void Dispose( bool disposing)
        {
            if (!disposing)
            {
                this.Finalize();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
