/*
 * Static helpers that run FFmpeg's global registration and translate the program's codec and
 * pixel-format enums into FFmpeg's enums. A further helper reads a timestamp out of a native
 * AVFrame. Enum values with no matching case map to FFmpeg's NONE member.
 */
using System;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public partial class FFUtils
    {
        /// <summary>
        /// av_register_all registers FFmpeg's formats and codecs; it needs to run before media is
        /// opened or a codec is looked up by id.
        /// </summary>
        public static void Init()
        {
            av_register_all();
        }

        public static AVCodecID GetAVCodecID(CodecId  CodecType)
        {
            AVCodecID result = AVCodecID.AV_CODEC_ID_NONE;
            // Cases match the underlying value minus one: 1 MJPEG, 2 MPEG4, 3 H264, 4 mu-law PCM,
            // 5 A-law PCM, 8 G.726 ADPCM, 10 raw video, 11 HEVC. Values 6, 7 and 9 have no case,
            // and 0 wraps to uint.MaxValue, so all of them give AV_CODEC_ID_NONE.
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
                    result = AVCodecID.AV_CODEC_ID_PCM_MULAW;
                    break;
                case 4u:
                    result = AVCodecID.AV_CODEC_ID_PCM_ALAW;
                    break;
                case 7u:
                    result = AVCodecID.AV_CODEC_ID_ADPCM_G726;
                    break;
                case 9u:
                    result = AVCodecID.AV_CODEC_ID_RAWVIDEO;
                    break;
                case 10u:
                    result = AVCodecID.AV_CODEC_ID_HEVC;
                    break;
            }
            return result;
        }

        public static AVPixelFormat GetAVPixelFormat(PixelFmt PixFmt)
        {
            AVPixelFormat result = AVPixelFormat.AV_PIX_FMT_NONE;
            // Underlying values 1 to 5 map to YUV420P, BGR24, RGB24, BGRA and RGBA. A value of 0
            // wraps, and that value or anything above 5 falls through to AV_PIX_FMT_NONE.
            switch ((uint)PixFmt - 1)
            {
                case 0u:
                    result = AVPixelFormat.AV_PIX_FMT_YUV420P;
                    break;
                case 1u:
                    result = AVPixelFormat.AV_PIX_FMT_BGR24;
                    break;
                case 2u:
                    result = AVPixelFormat.AV_PIX_FMT_RGB24;
                    break;
                case 3u:
                    result = AVPixelFormat.AV_PIX_FMT_BGRA;
                    break;
                case 4u:
                    result = AVPixelFormat.AV_PIX_FMT_RGBA;
                    break;
            }
            return result;
        }

        unsafe public static double GetFrameTimestamp(IntPtr ptr)
        {
            double result;
            AVFrame* frame = (AVFrame*)((ptr).ToPointer());
            result = 0.0;
            if (frame != null)
            {
                // The frame's decode timestamp is read first.
                result = frame->pkt_dts;
                // This double equals long.MinValue, the library's "no timestamp" marker, so the
                // presentation timestamp is tried next, then 0.
                if (result == -9.223372036854776E+18)
                {
                    result = frame->pkt_pts;
                    if (result == -9.223372036854776E+18)
                    {
                        result = 0.0;
                    }
                }
                // Scaling by 1e-6 turns 2,500,000 into 2.5. A null pointer skips all of this and
                // returns 0.0.
                result *= 1E-06;
            }
            return result;
        }
    }
}
