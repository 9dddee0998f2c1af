namespace FFmpegWrapper
{
    /// <summary>
    /// FFmpeg's pixel formats (libavutil 57 numbering), those this library maps.
    /// </summary>
    public enum AVPixelFormat
    {
        AV_PIX_FMT_NONE = -1,
        AV_PIX_FMT_YUV420P = 0,
        AV_PIX_FMT_RGB24 = 2,
        AV_PIX_FMT_BGR24 = 3,
        AV_PIX_FMT_RGBA = 26,
        AV_PIX_FMT_BGRA = 28,
    }
}
