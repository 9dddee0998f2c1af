namespace FFmpegWrapper
{
    public partial class FFUtils
    {
        /// <summary>
        /// FFmpeg 4 and later register their formats and codecs by themselves; nothing is left to
        /// do here.
        /// </summary>
        private static void av_register_all()
        {
        }
    }
}
