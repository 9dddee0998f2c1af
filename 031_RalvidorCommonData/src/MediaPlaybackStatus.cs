using System;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>Where media playback stands: its start time and the intervals it skips.</summary>
    public class MediaPlaybackStatus
    {
        public DateTime StartDateTime;

        /// <summary>Media is playing and its position can be followed.</summary>
        public bool Valid;

        /// <summary>The stopwatch tick the media position was last taken at.</summary>
        public long MediaSyncStopWatchTicks;

        /// <summary>Intervals left out of playback; null when nothing is left out.</summary>
        public TickIntervalList ExcludeIntervalList;

        /// <summary>The collapsed offset of an expanded offset, the left-out intervals taken away.</summary>
        public long GetRelativeCollapsedOffset(long ExpandedOffset)
        {
            if (ExcludeIntervalList == null) return ExpandedOffset;
            return ExcludeIntervalList.GetCollapsedOffset(ExpandedOffset);
        }
    }
}
