namespace FFmpegWrapper
{
    /// <summary>
    /// FFmpeg's codec ids (libavcodec 59 numbering), those this library maps.
    /// </summary>
    public enum AVCodecID
    {
        AV_CODEC_ID_NONE = 0,
        AV_CODEC_ID_MJPEG = 7,
        AV_CODEC_ID_MPEG4 = 12,
        AV_CODEC_ID_RAWVIDEO = 13,
        AV_CODEC_ID_H264 = 27,
        AV_CODEC_ID_HEVC = 173,
        AV_CODEC_ID_PCM_MULAW = 65542,
        AV_CODEC_ID_PCM_ALAW = 65543,
        AV_CODEC_ID_ADPCM_G726 = 69643,
        AV_CODEC_ID_AAC = 86018,
    }
}
