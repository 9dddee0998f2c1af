namespace FFmpegWrapper
{
    /// <summary>
    /// The eight plane pointers of a frame, as FFmpeg lays them out.
    /// </summary>
    public unsafe struct byte_ptrArray8
    {
        public byte* _0, _1, _2, _3, _4, _5, _6, _7;

        public byte* this[int i]
        {
            get { fixed (byte** p = &_0) return p[i]; }
            set { fixed (byte** p = &_0) p[i] = value; }
        }
    }
}
