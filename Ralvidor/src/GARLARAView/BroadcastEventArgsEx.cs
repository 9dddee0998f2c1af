using System;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// A plot view's position passed to the other views: the move since the last broadcast and
    /// the position, both in milliseconds.
    /// </summary>
    public class BroadcastEventArgsEx : EventArgs
    {
        public long DeltaMillisecond;
        public long MillisecondOffset;
        public BroadcastMode Mode;
        public int Tag;

        /// <summary>The position itself, which the dependent windows are aligned to.</summary>
        public long MillisecondExact
        {
            get { return MillisecondOffset; }
        }

        public BroadcastEventArgsEx(long DeltaMillisecond, long MillisecondOffset, BroadcastMode Mode, int Tag)
        {
            this.DeltaMillisecond = DeltaMillisecond;
            this.MillisecondOffset = MillisecondOffset;
            this.Mode = Mode;
            this.Tag = Tag;
        }
    }
}
