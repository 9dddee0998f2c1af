using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a plot view passes on to the media players bound to it.
    /// </summary>
    [Flags]
    public enum MediaBroadcastMode : uint
    {
        None = 0,
        Advance = 1u << 0,
        ContinuousTimeChanged = 1u << 1,
        ForwardSegmentBoundIntercepted = 1u << 2,
        FrameFast = 1u << 3,
        FrameFastSlow = 1u << 4,
        FrameSlow = 1u << 5,
        LazyArchivePositioning = 1u << 6,
        Play = 1u << 7,
        Seek = 1u << 8,
        Set = 1u << 9,
        Stop = 1u << 10,
        Sync = 1u << 11,
        SyncTimeChanged = 1u << 12,
        TimeChanged = 1u << 13,
        VideoOnly = 1u << 14,
    }
}
