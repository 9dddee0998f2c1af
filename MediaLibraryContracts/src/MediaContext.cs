namespace MediaLibraryContracts
{
    /// <summary>
    /// Describes one media stream: its kind, codec, clock rate and bitrate.
    /// </summary>
    public abstract class MediaContext
    {
        protected MediaContext(MediaSourceType mediaType)
        {
            MediaType = mediaType;
        }

        public MediaSourceType MediaType { get; private set; }
        public string Name { get; set; }
        public CodecId CodecId { get; set; }
        public int ClockRate { get; set; }
        public int Bitrate { get; set; }
    }
}
