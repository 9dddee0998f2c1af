namespace Ralvidor.CommonData
{
    /// <summary>Splits the segments of a processing run into chunks of RequiredSegmentCount segments and tells which chunk is current.</summary>
    public class IntervalChunking
    {
        public ChunkingModeList ModeList = new ChunkingModeList();
        public bool NavigationEnabled;
        public bool ModeSwitchEnabled;
        /// <summary>Text the chunk navigator shows, e.g. the length of a chunk.</summary>
        public string BannerText;
        /// <summary>When set, a run processes only the current chunk.</summary>
        public bool Isolated;
        public bool EntireCoverMode;
        public int RequiredSegmentCount;
        public int AlignedTotalSegmentCount;
        public int TotalChunkCount;
        public int ChunkIndex;
        public int SegmentStartIndex;
        public int SegmentStopIndex;
        public long StartTickExpandedOffset;
        public long StopTickExpandedOffset;
        public long TickExpandedLength;
    }
}
