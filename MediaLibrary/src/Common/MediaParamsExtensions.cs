/*
 * Extension methods that give the SDP name of a video or audio codec from the StreamCodec
 * constants. Any codec without a mapping gives an empty string.
 */
using FFmpegWrapper;

namespace MediaLibrary.Common
{
    /// <summary>
    /// 
    /// Some extenssions for encoding parameters
    /// 
    /// </summary>
    public static class MediaParamsExtensions
    {
        /// <summary>
        /// MJPEG maps to JPEG, H264 to H264 and MPEG4 to MP4V-ES. Any other codec falls to the
        /// default branch and gives an empty string.
        /// </summary>
        public static string GetSdpCodecName(this VideoCodecParams VideoParams)
        {
            string sCodecName = "";
            switch (VideoParams.Codec)
            {
                case VideoCodecType.MJPEG:
                    sCodecName = StreamCodec.JPEG;
                    break;
                case VideoCodecType.H264:
                    sCodecName = StreamCodec.H264;
                    break;
                case VideoCodecType.MPEG4:
                    sCodecName = StreamCodec.MPEG4;
                    break;
                default:
                    sCodecName = "";
                    break;
            }
            return sCodecName;
        }

        /// <summary>
        /// A-law gives PCMA and mu-law gives PCMU; every other audio codec gives an empty string.
        /// </summary>
        public static string GetSdpCodecName(this AudioCodecParams AudioParams)
        {
            string sCodecName = "";
            AudioCodecType CodecId = AudioParams.Codec;

            if (CodecId == AudioCodecType.A_PCM_ALAW)
                sCodecName = StreamCodec.PCMA;
            else if (CodecId == AudioCodecType.A_PCM_MULAW)
                sCodecName = StreamCodec.PCMU;
            else
                sCodecName = "";

            return sCodecName;
        }
    }
}
