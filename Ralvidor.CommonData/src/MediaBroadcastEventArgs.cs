using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A plot view's or media player's position (collapsed sample offset) passed to the others.
    /// </summary>
    public class MediaBroadcastEventArgs : EventArgs
    {
        public MediaBroadcastMode BroadcastMode;
        public long CollapsedOffset;

        public MediaBroadcastEventArgs(MediaBroadcastMode BroadcastMode, long CollapsedOffset)
        {
            this.BroadcastMode = BroadcastMode;
            this.CollapsedOffset = CollapsedOffset;
        }
    }
}
