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

        /// <summary>The time line's running total of gaps up to the point, and the point's number.</summary>
        public long ComplexGap;
        public int Index;

        public TimePointType PointType { get { return Type; } }

        /// <summary>The point's place on the view axis.</summary>
        public long ViewOffset { get { return CollapsedOffset; } }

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
