namespace FFmpegWrapper
{
    /// <summary>
    /// The eight line sizes of a frame, as FFmpeg lays them out.
    /// </summary>
    public unsafe struct int_array8
    {
        public fixed int values[8];

        public int this[int i]
        {
            get { return values[i]; }
            set { values[i] = value; }
        }
    }
}
