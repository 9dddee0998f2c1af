/*
 * Groups a track's intervals and looks them up by position on either the collapsed or the expanded
 * offset axis. Each MediaTrackInterval pairs a TailCluster, whose offsets drive every lookup, with
 * an optional MediaSegment and a percent span. The forward and backward searches skip deleted
 * clusters and depend on intervallist being ordered by ascending collapsed offset. The direct
 * lookups use half-open ranges. MediaTrackInterval also converts linearly between a collapsed
 * offset and a percent within its own span.
 */
namespace Ralvidor.ObsaNor
{    
    using System;
    using System.Collections.Generic;

    using Ralvidor.CommonData;
    using Ralvidor.Essentials;
    using Ralvidor.ObsaNor.Depository;

    /// <summary>
    /// Tracks order by ID through CompareTo.
    /// </summary>
    public class MediaTrack : IComparable
    {
        public int ID;        
        public MediaSegmentType MediaType;

        /// <summary>
        /// Because it is int.MaxValue, a track with this ID sorts after every other track under
        /// CompareTo.
        /// </summary>
        public const int MergedTrackID = int.MaxValue;

        public long ExpandedOffsetStart;
        public long ExpandedOffsetStop;

        /// <summary>
        /// The searches below scan this list in its stored order; they do not sort it.
        /// </summary>
        public List<MediaTrackInterval> intervallist = new List<MediaTrackInterval>();

        public MediaTrack()
        {
        }

        public MediaTrack(int ID)
        {
            this.ID = ID;
        }

        /// <summary>
        /// Returns the first non-deleted interval whose collapsed stop lies beyond the offset.
        /// Within is set to true when that interval's start is at or before the offset. With
        /// intervals [0,100) and [200,300): offset 150 returns the second interval with Within
        /// false, offset 250 returns the second with Within true, and offset 350 returns null.
        /// </summary>
        public MediaTrackInterval GetForwardInterval(long CollapsedOffset, ref bool Within)
        {
            Within = false;

            MediaTrackInterval interval = null;
            foreach (MediaTrackInterval mti in this.intervallist)
            {
                if (mti.Cluster.CollapsedState == (int)TailClusterState.Deleted) continue;

                if (mti.Cluster.CollapsedOffsetStop > CollapsedOffset)
                {
                    interval = mti;
                    {
                        if (mti.Cluster.CollapsedOffsetStart > CollapsedOffset)
                            break;
                        else
                        {
                            Within = true;
                            break;
                        }
                    }
                }
            }

            return interval;
        }

        /// <summary>
        /// Returns the last non-deleted interval ending before the offset, or the interval that
        /// strictly contains it, in which case Within is true. With intervals [0,100) and
        /// [200,300): offset 150 returns the first interval with Within false, offset 250 returns
        /// the second with Within true, and offset 200 returns the first with Within false. Null
        /// means no interval lies before the offset.
        /// </summary>
        public MediaTrackInterval GetBackwardInterval(long CollapsedOffset, ref bool Within)
        {
            Within = false;

            MediaTrackInterval interval = null;
            foreach (MediaTrackInterval mti in this.intervallist)
            {
                if (mti.Cluster.CollapsedState == (int)TailClusterState.Deleted) continue;

                if (mti.Cluster.CollapsedOffsetStop < CollapsedOffset)
                {
                    interval = mti;
                }
                else
                {
                    // The comparison is strict, so an offset equal to a stop also counts as
                    // within. With [0,100), offset 100 returns that interval with Within true.
                    if (mti.Cluster.CollapsedOffsetStart < CollapsedOffset)
                    {
                        interval = mti;
                        Within = true;
                        break;
                    }

                    break;
                }
            }

            return interval;
        }

        /// <summary>
        /// Half-open match, start ≤ offset &lt; stop, on collapsed offsets. Deleted clusters are
        /// not skipped here. Returns null when nothing matches.
        /// </summary>
        public MediaTrackInterval GetIntervalForCollapsed(long CollapsedOffset)
        {
            foreach (MediaTrackInterval mti in this.intervallist)
            {
                if (CollapsedOffset >= mti.Cluster.CollapsedOffsetStart && CollapsedOffset < mti.Cluster.CollapsedOffsetStop)
                {
                    return mti;
                }
            }

            return null;
        }

        /// <summary>
        /// The same half-open test as the collapsed lookup, applied to the cluster's expanded
        /// offsets.
        /// </summary>
        public MediaTrackInterval GetIntervalForExpanded(long ExpandedOffset)
        {
            MediaTrackInterval interval = null;

            foreach (MediaTrackInterval mti in this.intervallist)
            {
                if (ExpandedOffset >= mti.Cluster.ExpandedOffsetStart && ExpandedOffset < mti.Cluster.ExpandedOffsetStop)
                {
                    return mti;
                }
            }

            return interval;
        }

        public long PercentToOffset(double percent)
        {
            return 0;
        }

        public long PercentToOffset(double percent, ref MediaTrackInterval Interval)
        {
            return 0;
        }

        public double OffsetToPercent(long Offset, ref int Index)
        {
            return 0;
        }

        public override string ToString()
        {
            return ID.ToString();
        }

        /// <summary>
        /// obj must be a MediaTrack; any other object makes mt null, and reading mt.ID then throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            MediaTrack mt = obj as MediaTrack;
            if (this.ID < mt.ID) return -1; else if (this.ID > mt.ID) return 1; else return 0;
        }
    }

    /// <summary>
    /// Links a cluster with a segment and, when built from a cluster, a percent span used for
    /// offset/percent conversion.
    /// </summary>
    public class MediaTrackInterval : IComparable
    {
        public TailCluster Cluster;
        public MediaSegment Segment;
        public double PercentStart { get; private set; }     // Percent equivalent start of collapsed interval, not valid for multiple tracks
        public double PercentStop { get; private set; }      // Percent equivalent stop of collapsed interval, not valid for multiple tracks

        public MediaTrackInterval()
        {

        }

        public MediaTrackInterval(MediaSegment Segment)
        {
            this.Segment = Segment;
        }
        
        /// <summary>
        /// The only constructor that sets the percent span. The other constructors leave Cluster or
        /// Segment null.
        /// </summary>
        public MediaTrackInterval(TailCluster Cluster, double ProjectionStart, double ProjectionStop)
        {
            this.Cluster = Cluster;
            this.PercentStart = ProjectionStart;
            this.PercentStop = ProjectionStop;
        }

        /// <summary>
        /// Linear map from the cluster's collapsed range onto the percent span. For a cluster
        /// [1000,2000) with span 10..20, offset 1500 gives 500*10/1000+10 = 15. Offsets outside the
        /// range extrapolate beyond the span.
        /// </summary>
        public double ToPercent(long Offset)
        {
            long InterCollapsedLength = this.Cluster.CollapsedOffsetStop - this.Cluster.CollapsedOffsetStart;

            // An empty or inverted cluster range yields 0 rather than dividing by zero.
            if (InterCollapsedLength <= 0) return 0;

            return (Offset - this.Cluster.CollapsedOffsetStart) * (this.PercentStop - this.PercentStart) / InterCollapsedLength + this.PercentStart;
        }

        /// <summary>
        /// Inverse of ToPercent: with the same cluster, percent 15 gives 1000*5/10 = 500, floored
        /// through CommonProc.FloorDown, plus 1000, which is 1500. A zero or negative span returns
        /// 0.
        /// </summary>
        public long ToOffset(double Percent)
        {
            double InterLength = this.PercentStop - this.PercentStart;

            if (InterLength <= 0) return 0;

            return CommonProc.FloorDown((this.Cluster.CollapsedOffsetStop - this.Cluster.CollapsedOffsetStart) * (Percent - this.PercentStart) / InterLength) + this.Cluster.CollapsedOffsetStart;
        }

        public override string ToString()
        {
            return this.Cluster.ToString();
        }

        /// <summary>
        /// Orders by the segment's expanded start, so both intervals need a non-null Segment. The
        /// cluster-based constructor does not set one.
        /// </summary>
        public int CompareTo(object obj)
        {
            MediaTrackInterval mt = obj as MediaTrackInterval;
            if (this.Segment.ExpandedOffsetStart < mt.Segment.ExpandedOffsetStart) return -1;
            else
                if (this.Segment.ExpandedOffsetStart > mt.Segment.ExpandedOffsetStart) return 1;
            else return 0;
        }
    }
}
