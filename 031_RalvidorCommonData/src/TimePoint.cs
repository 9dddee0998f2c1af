using System;

namespace Ralvidor.CommonData
{
    /// <summary>A marked point of the time line: a left-out interval or a time origin, at a collapsed and an expanded offset.</summary>
    public class TimePoint : System.ICloneable
    {
        public TimePointType Type;
        public long CollapsedOffset;
        public long ExpandedOffset;
        /// <summary>Unrecorded ticks before the point.</summary>
        public long Gap_;

        public TimePoint(TimePointType Type, long CollapsedOffset, long ExpandedOffset)
        {
            this.Type = Type;
            this.CollapsedOffset = CollapsedOffset;
            this.ExpandedOffset = ExpandedOffset;
        }

        public override bool Equals(object obj)
        {
            var other = obj as TimePoint;
            return other != null && Type == other.Type && CollapsedOffset == other.CollapsedOffset &&
                ExpandedOffset == other.ExpandedOffset && Gap_ == other.Gap_;
        }

        public override int GetHashCode()
        {
            return CollapsedOffset.GetHashCode() ^ ExpandedOffset.GetHashCode();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
