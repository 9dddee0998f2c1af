using System;
using System.Globalization;

namespace Ralvidor.CommonData
{
    /// <summary>Splits the segments of a processing run into chunks of RequiredSegmentCount segments and tells which chunk is current.</summary>
    public class IntervalChunking : ICloneable
    {
        public ChunkingModeList ModeList = new ChunkingModeList();
        public bool NavigationEnabled;
        /// <summary>The chunk length may be switched (a processor that allows none clears it).</summary>
        public bool ModeSwitchEnabled = true;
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

        /// <summary>A chunk length is chosen.</summary>
        public bool Active
        {
            get { return ModeList.Seconds > 0; }
        }

        /// <summary>The interval is processed in more than one chunk.</summary>
        public bool Chunking
        {
            get { return Active && TotalChunkCount > 1; }
        }

        /// <summary>Which chunk is processed: "2/5".</summary>
        public string GetDescription()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", ChunkIndex + 1, TotalChunkCount);
        }

        public object Clone()
        {
            IntervalChunking result = (IntervalChunking)MemberwiseClone();
            result.ModeList = (ChunkingModeList)ModeList.Clone();
            return result;
        }
    }
}
