namespace FFmpegWrapper
{
    /// <summary>
    /// FFmpeg's opaque AVAudioFifo, only handled through pointers.
    /// </summary>
    public struct AVAudioFifo
    {
    }
}
