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

        /// <summary>Where playback stands now, in expanded (all data) and collapsed (left-out intervals taken away) ticks.</summary>
        public long CurrentMediaExpandedOffset { get; private set; }
        public long CurrentMediaCollapsedOffset { get; private set; }

        /// <summary>Where the current run of playback stops.</summary>
        public long TargetExpandedOffset { get; private set; }
        public long TargetCollapsedOffset { get; private set; }

        /// <summary>Milliseconds from StartDateTime at which the current run of playback stops.</summary>
        public long TargetMilliseconds { get; private set; }

        public void SetStartTime(DateTime StartDateTime)
        {
            this.StartDateTime = StartDateTime;
        }

        public void SetCurrentMediaOffsets(long ExpandedOffset, long CollapsedOffset)
        {
            CurrentMediaExpandedOffset = ExpandedOffset;
            CurrentMediaCollapsedOffset = CollapsedOffset;
        }

        /// <summary>A run of playback: from where it starts to where it stops, the stop also in milliseconds from StartDateTime.</summary>
        public void SetParameters(long ExpandedFrom, long CollapsedFrom, long ExpandedTo, long CollapsedTo, long TargetMilliseconds)
        {
            SetCurrentMediaOffsets(ExpandedFrom, CollapsedFrom);
            TargetExpandedOffset = ExpandedTo;
            TargetCollapsedOffset = CollapsedTo;
            this.TargetMilliseconds = TargetMilliseconds;
        }

        /// <summary>The media time taken at a stopwatch tick; the views follow the tick.</summary>
        public void SetMediaStopWatchTicks(long TimeMilliseconds, long StopWatchTicks)
        {
            MediaSyncStopWatchTicks = StopWatchTicks;
        }

        /// <summary>The collapsed offset of an expanded offset, the left-out intervals taken away.</summary>
        public long GetRelativeCollapsedOffset(long ExpandedOffset)
        {
            if (ExcludeIntervalList == null) return ExpandedOffset;
            return ExcludeIntervalList.GetCollapsedOffset(ExpandedOffset);
        }
    }
}
