namespace FFmpegWrapper
{
    /// <summary>
    /// FFmpeg's opaque SwrContext, only handled through pointers.
    /// </summary>
    public struct SwrContext
    {
    }
}
