namespace FFmpegWrapper
{
    /// <summary>
    /// FFmpeg's opaque SwsContext, only handled through pointers.
    /// </summary>
    public struct SwsContext
    {
    }
}
