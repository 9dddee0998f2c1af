/*
 * Cuts tick intervals into fixed or variable-length segments and reads data for one segment at a
 * time through one builder per data source. CreateSegmentList stores the cutting parameters in
 * fields. For each interval, it calls BeginSegmentDiscovery to reset the cursor, then
 * DiscoverNewSegment until it returns null, with GetBrokeOffset supplying cut points from an
 * optional breaker list. IncorporateDataSource fills SDBuilderList, and ReadSegment asks every
 * builder for the same tick range. Because the cursor lives in fields, one segment list must be
 * finished before another is started.
 */
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;

namespace Ralvidor.ObsaNor
{
    public class SegmentedReaderEx
    {
        /// <summary>
        /// Cursor state for the interval being cut. firstSegment makes the next segment start at
        /// the interval start, and lastSegment ends discovery. The subInterval fields hold the
        /// previous segment, which places the next one.
        /// </summary>
        private bool firstSegment = true;

        private bool variableLengthEnabled = true;

        private bool variableLengthLastEnabled = true;

        private bool lastSegment;

        private long subIntervalTickStart;

        private long subIntervalTickStop;

        private long subIntervalTickLength;

        /// <summary>
        /// Bounds of the interval currently being cut; no segment may extend past intervalTickStop.
        /// </summary>
        private long intervalTickStart;

        private long intervalTickStop;

        private List<Depository.Occurrence> BreakerList;

        /// <summary>
        /// Nominal segment length and start step; a step of 0 places segments end to end.
        /// </summary>
        private long segmentTickLength;

        private long segmentTickOffset;

        /// <summary>
        /// Segments to be read; SegmentsValid only checks that it is non-null, so an empty list
        /// counts as valid.
        /// </summary>
        public List<TickInterval> SegmentList;

        public bool ShowMessages;

        private Session session;

        public List<SegmentedDataBuilderBase> SDBuilderList;

        /// <summary>
        /// Resets the cursor for a new interval. It returns false for an empty or reversed
        /// interval, which then yields no segments and a DiscardedLength of 0.
        /// </summary>
        private bool BeginSegmentDiscovery(TickInterval SourceInterval, List<Depository.Occurrence> BreakerList)
        {
            this.BreakerList = BreakerList;
            firstSegment = true;
            lastSegment = false;
            subIntervalTickStart = 0L;
            subIntervalTickStop = 0L;
            subIntervalTickLength = 0L;
            intervalTickStart = SourceInterval.Start;
            intervalTickStop = SourceInterval.Stop;
            if (intervalTickStart >= intervalTickStop)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the first collapsed breaker tail that starts strictly after OffsetStart and stops
        /// strictly before OffsetStop, and returns its collapsed start, or -1 when none does. Tails
        /// ending before OffsetStart are skipped. The scan stops at the first tail that starts at
        /// or after OffsetStop. Example: for 0–1000, a tail at 400–450 gives 400, while a tail at
        /// 400–1200 gives nothing.
        /// </summary>
        private long GetBrokeOffset(long OffsetStart, long OffsetStop)
        {
            foreach (Depository.Occurrence breaker in BreakerList)
            {
                if (!breaker.Tail.IsCollapsed())
                {
                    continue;
                }
                if (breaker.Tail.CollapsedOffsetStop >= OffsetStart)
                {
                    if (breaker.Tail.CollapsedOffsetStart >= OffsetStop)
                    {
                        break;
                    }
                    if (breaker.Tail.CollapsedOffsetStart > OffsetStart && breaker.Tail.CollapsedOffsetStop < OffsetStop)
                    {
                        return breaker.Tail.CollapsedOffsetStart;
                    }
                }
            }
            return -1L;
        }

        /// <summary>
        /// Produces the next segment, or null when the interval is used up. Example with length
        /// 1000, step 0 and interval 0–2500: it yields 0–1000, 1000–2000 and 2000–2500, and the
        /// last one is dropped when variableLengthLastEnabled is false. A nonzero step advances
        /// from the previous start, so step 500 gives 0–1000, 500–1500, 1000–2000 and 1500–2500.
        /// </summary>
        private TickInterval DiscoverNewSegment()
        {
            if (ShowMessages)
            {
                Console.WriteLine("READ NEXT");
            }
            if (lastSegment)
            {
                return null;
            }
            if (firstSegment)
            {
                subIntervalTickStart = intervalTickStart;
                firstSegment = false;
            }
            else if (segmentTickOffset == 0L)
            {
                subIntervalTickStart += subIntervalTickLength;
            }
            else
            {
                subIntervalTickStart += segmentTickOffset;
            }
            subIntervalTickStop = subIntervalTickStart + segmentTickLength;
            bool broken = false;
            if (BreakerList != null)
            {
                if (ShowMessages)
                {
                    Console.WriteLine("discover Preliminary segment  = " + subIntervalTickStart + " - " + subIntervalTickStop + " TOTAL: " + intervalTickStop);
                }
                // With variable length on, a break shortens the segment to end at it, so with step
                // 0 the next segment starts there. Otherwise, the segment moves to start at the
                // break with full length and is checked again. The same breaker can't return
                // twice, because its start is no longer strictly after the new start.
                while (true)
                {
                    long brokeOffset = GetBrokeOffset(subIntervalTickStart, subIntervalTickStop);
                    if (brokeOffset == -1)
                    {
                        break;
                    }
                    broken = true;
                    if (variableLengthEnabled)
                    {
                        subIntervalTickStop = brokeOffset;
                        break;
                    }
                    if (ShowMessages)
                    {
                        Console.WriteLine("Broken at " + brokeOffset);
                    }
                    subIntervalTickStart = brokeOffset;
                    subIntervalTickStop = subIntervalTickStart + segmentTickLength;
                    if (ShowMessages)
                    {
                        Console.WriteLine("trying new range " + subIntervalTickStart + " " + subIntervalTickStop + " TOTAL: " + intervalTickStop);
                    }
                }
            }
            // A segment running past the interval end becomes the last one. It is dropped when
            // shortening is disabled or when it starts at or after the end; otherwise it is cut to
            // end at the interval end.
            if (subIntervalTickStop > intervalTickStop)
            {
                if (ShowMessages)
                {
                    Console.WriteLine("Stop is EXCEED total stop. its last segment");
                }
                lastSegment = true;
                if (!variableLengthLastEnabled || subIntervalTickStart >= intervalTickStop)
                {
                    return null;
                }
                subIntervalTickStop = intervalTickStop;
            }
            if (subIntervalTickStop == intervalTickStop)
            {
                if (ShowMessages)
                {
                    Console.WriteLine("Stop is EXACT total stop. its last segment");
                }
                subIntervalTickStop = intervalTickStop;
                lastSegment = true;
            }
            // The length is kept so that a zero step can place the next segment right after this
            // one.
            subIntervalTickLength = subIntervalTickStop - subIntervalTickStart;
            return new TickInterval(subIntervalTickStart, subIntervalTickStop)
            {
                Broken = broken
            };
        }

        /// <summary>
        /// Cuts every interval and returns all segments in order. Each interval's DiscardedLength
        /// is set to the ticks it leaves uncovered: gaps before segments plus the uncovered tail.
        /// Example: interval 0–2500 with length 1000, step 0 and the last segment dropped gives 500
        /// discarded. Overlaps make negative gaps and add nothing. SegmentTickLengthTotal sums
        /// segment lengths, so overlapping ticks are counted twice.
        /// </summary>
        public List<TickInterval> CreateSegmentList(List<TickInterval> IntervalList, long SegmentTickLength, long SegmentTickOffset, bool VariableLengthEnabled, bool VariableLengthLastEnabled, ref long SegmentTickLengthMax, ref long SegmentTickLengthTotal, List<Depository.Occurrence> BreakerList = null)
        {
            segmentTickLength = SegmentTickLength;
            segmentTickOffset = SegmentTickOffset;
            variableLengthEnabled = VariableLengthEnabled;
            variableLengthLastEnabled = VariableLengthLastEnabled;
            List<TickInterval> segments = new List<TickInterval>();
            long totalLength = 0L;
            long maxLength = 0L;
            foreach (TickInterval interval in IntervalList)
            {
                long discarded = 0L;
                long lastStop = interval.Start;
                if (BeginSegmentDiscovery(interval, BreakerList))
                {
                    while (true)
                    {
                        TickInterval tickInterval = DiscoverNewSegment();
                        if (tickInterval == null)
                        {
                            break;
                        }
                        segments.Add(tickInterval);
                        long gap = tickInterval.Start - lastStop;
                        if (ShowMessages)
                        {
                            Console.WriteLine("diff  " + gap);
                        }
                        if (gap > 0)
                        {
                            discarded += gap;
                        }
                        if (tickInterval.Stop > lastStop)
                        {
                            lastStop = tickInterval.Stop;
                        }
                        maxLength = Math.Max(maxLength, tickInterval.Length);
                        totalLength += tickInterval.Length;
                    }
                    long lastGap = interval.Stop - lastStop;
                    if (ShowMessages)
                    {
                        Console.WriteLine("lastdiff  " + lastGap);
                    }
                    if (lastGap > 0)
                    {
                        discarded += lastGap;
                    }
                }
                interval.DiscardedLength = discarded;
                if (ShowMessages)
                {
                    Console.WriteLine("TOTAL discarded per interval  " + discarded);
                }
            }
            SegmentTickLengthMax = maxLength;
            SegmentTickLengthTotal = totalLength;
            return segments;
        }

        public SegmentedReaderEx(Session session)
        {
            this.session = session;
            SDBuilderList = new List<SegmentedDataBuilderBase>();
        }

        /// <summary>
        /// Destroys every builder and drops the session; SDBuilderList and SegmentList are left as
        /// they are.
        /// </summary>
        public void Destroy()
        {
            if (SDBuilderList != null)
            {
                foreach (SegmentedDataBuilderBase sDBuilder in SDBuilderList)
                {
                    sDBuilder.Destroy();
                }
            }
            session = null;
        }

        /// <summary>
        /// A source with ReadViewData set is read through the session's view reader from StartTick
        /// only. Any other source has its input range from StartTick to StopTick ensured.
        /// </summary>
        public void LoadData(DataSource ds, long StartTick, long StopTick)
        {
            if (ds.ReadViewData != null)
            {
                session.ReadView(ds, StartTick, DataReadMode.ProcessForwardDirection);
            }
            else
            {
                session.EnsureInputDataSourceTickRange(ds, StartTick, StopTick, false, false);
            }
        }

        /// <summary>
        /// A null source gets a base builder. A source of a type other than shorts, ints or floats
        /// adds no builder.
        /// </summary>
        public void AddDataSource(DataSource ds)
        {
            if (ds == null)
            {
                SDBuilderList.Add(new SegmentedDataBuilderBase(this, ds));
                return;
            }
            switch (ds.DataType)
            {
                case MatrixDataType.shorts:
                    SDBuilderList.Add(new SegmentedDataBuilder<short>(this, ds));
                    break;
                case MatrixDataType.ints:
                    SDBuilderList.Add(new SegmentedDataBuilder<int>(this, ds));
                    break;
                case MatrixDataType.floats:
                    SDBuilderList.Add(new SegmentedDataBuilder<float>(this, ds));
                    break;
            }
        }

        /// <summary>
        /// Adds a builder only when none exists with the same ID and data type. A same-ID source of
        /// another type gets a second builder, while GetSegmentedDataBuilder returns only the first
        /// match by ID.
        /// </summary>
        public void IncorporateDataSource(DataSource ds)
        {
            foreach (SegmentedDataBuilderBase sDBuilder in SDBuilderList)
            {
                if (sDBuilder.ds.ID == ds.ID && sDBuilder.ds.DataType == ds.DataType)
                {
                    return;
                }
            }
            AddDataSource(ds);
        }

        public SegmentedDataBuilderBase GetSegmentedDataBuilder(string ID)
        {
            foreach (SegmentedDataBuilderBase sDBuilder in SDBuilderList)
            {
                if (sDBuilder.ds.ID == ID)
                {
                    return sDBuilder;
                }
            }
            return null;
        }

        /// <summary>
        /// Zeroes the additional segment buffers of float builders only; builders of other types
        /// are left untouched.
        /// </summary>
        public void ClearAdditionalSegments()
        {
            foreach (SegmentedDataBuilderBase sDBuilder in SDBuilderList)
            {
                if (!(sDBuilder is SegmentedDataBuilder<float> segmentedDataBuilder) || segmentedDataBuilder.additional_segment_data == null)
                {
                    continue;
                }
                for (int i = 0; i < segmentedDataBuilder.additional_segment_data.Length; i++)
                {
                    for (int j = 0; j < segmentedDataBuilder.additional_segment_data[i].Length; j++)
                    {
                        Array.Clear(segmentedDataBuilder.additional_segment_data[i][j], 0, segmentedDataBuilder.additional_segment_data[i][j].Length);
                    }
                }
            }
        }

        public bool SegmentsValid()
        {
            if (SegmentList == null)
            {
                return false;
            }
            return true;
        }

        public bool ReadSegment(TickInterval interval_, DataReloadMode reloadMode = DataReloadMode.Checked)
        {
            return ReadSegmentedDataBuilders(interval_, reloadMode) > 0;
        }

        /// <summary>
        /// Reads the segment in every builder and returns the first nonzero length; later lengths
        /// that differ from it are only logged. With no builders, or no data in any of them, the
        /// result is 0, so ReadSegment returns false.
        /// </summary>
        private long ReadSegmentedDataBuilders(TickInterval interval_, DataReloadMode reloadMode)
        {
            long readLength = 0L;
            foreach (SegmentedDataBuilderBase sDBuilder in SDBuilderList)
            {
                long length = sDBuilder.ReadSingleSegment(interval_.Start, interval_.Stop, reloadMode);
                if (readLength == 0L)
                {
                    readLength = length;
                }
                else if (length != readLength)
                {
                    Console.WriteLine("FATAL ERROR: read length misalign!!!");
                }
            }
            return readLength;
        }
    }
}
