/*
 * Holds the settings of one video stream and converts them into forms FFmpeg uses. The codec
 * becomes an AVCodecID. The codec data, stored as comma-separated base64 text, becomes a byte
 * buffer of start-code-prefixed blocks. op_Assign copies every field from another instance, and
 * the IDisposable members hold no resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FFmpegWrapper
{
    public class VideoCodecParams : IDisposable
    {
        private VideoCodecType codec;
        private int width;
        private int height;
        private int frameRate;
        private int bitrate;
        private int interval;
        private int govlength;
        private int clock;
        private string extradata;

        public VideoCodecParams()
        {
        }
        /// <summary>
        /// ExtraData is not a constructor argument and stays null until it is set.
        /// </summary>
        public VideoCodecParams(VideoCodecType codec, int width, int height, int framerate, int bitrate, int interval, int govlength, int clock)
        {
            this.codec = codec;
            this.width = width;
            this.height = height;
            this.frameRate = framerate;
            this.bitrate = bitrate;
            this.interval = interval;
            this.govlength = govlength;
            this.clock = clock;
        }

        private void Finalize()
        {
        }
        public VideoCodecType Codec
        {
            get { return this.codec; }
            set { this.codec= value; }
        }

        public int Width
        {
            get { return this.width; }
            set { this.width= value; }
        }

        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public int FrameRate
        {
            get { return this.frameRate; }
            set { this.frameRate= value; }
        }

        public int Bitrate
        {
            get { return this.bitrate; }
            set { this.bitrate= value; }
        }

        public int Interval
        {
            get { return this.interval; }
            set { this.interval = value; }
        }

        public int GovLength
        {
            get { return this.govlength; }
            set { this.govlength = value; }
        }

        public int ClockRate
        {
            get { return this.clock; }
            set { this.clock = value; }
        }

        public string ExtraData
        {
            get { return this.extradata; }
            set { this.extradata = value; }
        }

        /// <summary>
        /// Copies all nine fields, extradata included, and returns this for chaining. Strings are
        /// immutable, so the shared reference cannot change through either instance; a null v
        /// throws NullReferenceException.
        /// </summary>
        public VideoCodecParams op_Assign(VideoCodecParams v)
        {
            this.codec = v.codec;
            this.width = v.width;
            this.height = v.height;
            this.frameRate = v.frameRate;
            this.bitrate = v.bitrate;
            this.interval = v.interval;
            this.govlength = v.govlength;
            this.clock = v.clock;
            this.extradata = v.extradata;
            return this;
        }

        /// <summary>
        /// Each comma-separated part is base64-decoded and prefixed with the three-byte start code
        /// 00 00 01, and the pieces are joined in order. For text "A,B" the result is 00 00 01, the
        /// bytes of A, 00 00 01, the bytes of B. Null or empty text gives an empty array. An empty
        /// part, as after a trailing comma, adds just the start code, and invalid base64 throws
        /// FormatException.
        /// </summary>
        public byte[] GetExtraData()
        {
            List<byte> result = new List<byte>();
            if (!string.IsNullOrEmpty(extradata))
            {
                byte[] startcode = new byte[3] { 0, 0, 1 };
                foreach (string extra in extradata.Split(','))
                {
                    result.AddRange(startcode);
                    result.AddRange(System.Convert.FromBase64String(extra));
                }
            }
            return result.ToArray();
        }

        public static AVCodecID VideoCodecTypeToAVCodecID(VideoCodecType CodecType)
        {
            AVCodecID result = AVCodecID.AV_CODEC_ID_NONE;
            // Underlying values 1 to 4 map to MJPEG, MPEG4, H264 and raw video. A value of 0 wraps
            // to uint.MaxValue and, like values above 4, yields AV_CODEC_ID_NONE. Value 4 here
            // means raw video, unlike CodecId in FFUtils.
            switch ((uint)CodecType - 1)
            {
                case 0u:
                    result = AVCodecID.AV_CODEC_ID_MJPEG;
                    break;
                case 1u:
                    result = AVCodecID.AV_CODEC_ID_MPEG4;
                    break;
                case 2u:
                    result = AVCodecID.AV_CODEC_ID_H264;
                    break;
                case 3u:
                    result = AVCodecID.AV_CODEC_ID_RAWVIDEO;
                    break;
            }
            return result;
        }

        public AVCodecID GetAVCodecID()
        {
            AVCodecID result = AVCodecID.AV_CODEC_ID_NONE;
            // Same mapping as VideoCodecTypeToAVCodecID, applied to this instance's Codec.
            switch ((uint)(this.codec - 1))
            {
                case 0u:
                    result = AVCodecID.AV_CODEC_ID_MJPEG;
                    break;
                case 1u:
                    result = AVCodecID.AV_CODEC_ID_MPEG4;
                    break;
                case 2u:
                    result = AVCodecID.AV_CODEC_ID_H264;
                    break;
                case 3u:
                    result = AVCodecID.AV_CODEC_ID_RAWVIDEO;
                    break;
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
