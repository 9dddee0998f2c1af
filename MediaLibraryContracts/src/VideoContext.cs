namespace MediaLibraryContracts
{
    public class VideoContext : MediaContext
    {
        public VideoContext() : base(MediaSourceType.Video)
        {
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public PixelFmt Format { get; set; }
        public int FrameRate { get; set; }
        public int Interval { get; set; }
        public int GovLength { get; set; }
        /// <summary>
        /// The codec's extra data (parameter sets) as the stream announced it.
        /// </summary>
        public byte[] PrivData { get; set; }
    }
}
