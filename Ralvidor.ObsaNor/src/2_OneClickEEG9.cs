/*
 * Tracks a tick interval in three coordinate forms and copies cyclic-matrix data into per-line
 * segment buffers. ProcessTickInterval keeps an expanded start/stop pair and derives collapsed and
 * active positions from the session's exclude-interval lists, then classifies the result through
 * GetIntervalState. ChannelDataProcessor holds a list of wrappers that callers search by data
 * source ID or by a UID pair. SegmentedDataBuilder allocates line arrays with CreateSegmentData,
 * and ReadSingleSegment then fills them tick by tick, asking the reader to load data when a tick
 * lies outside the matrix's safe bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
    public class ProcessTickInterval : System.ICloneable
    {
        #region local variables

        Session session;
        /// <summary>
        /// Totals for each mode, returned by GetTotal. A non-null FullExpandedTotal is the upper
        /// bound used when clamping expanded positions; while it is null, lifted comparisons are
        /// false and no upper clamp happens.
        /// </summary>
        long? ActiveTotal = null;
        long? FullCollapsedTotal = null;
        long? FullExpandedTotal = null;

        /// <summary>
        /// Derived positions: UpdateOffsets and OverrideParameters set the collapsed and active
        /// pairs from the expanded pair, and the getters read them.
        /// </summary>
        long? ActiveStart = null;
        long? ActiveStop = null;
        long? FullCollapsedStart = null;
        long? FullCollapsedStop = null;
        long? FullExpandedStart = null;
        long? FullExpandedStop = null;

        /// <summary>
        /// Set by ref from the exclude-list lookups in UpdateOffsets. GetIntervalState reads them
        /// to tell a collapsed-away interval from an empty one; OverrideParameters leaves them
        /// unchanged.
        /// </summary>
        public bool ActiveStartSwallowed = false;
        public bool ActiveStopSwallowed = false;
        public bool FullCollapsedStartSwallowed = false;
        public bool FullCollapsedStopSwallowed = false;

        #endregion local variables

        #region constructors

        public ProcessTickInterval(Session session)
        {
            this.session = session;
        }

        /// <summary>
        /// UpdateOffsetsEnabled is passed as false, so the collapsed and active positions stay null
        /// until UpdateOffsets runs.
        /// </summary>
        public ProcessTickInterval(Session session, long ExpandedOffsetStart, long ExpandedOffsetStop)
        {
            this.session = session;
            SetExpandedOffsets(ExpandedOffsetStart, ExpandedOffsetStop, false);
        }
        #endregion constructors

        #region setters

        public void ClearStart()
        {
            FullExpandedStart = null;
            UpdateOffsets();
        }
        public void ClearStop()
        {
            FullExpandedStop = null;
            UpdateOffsets();
        }

        /// <summary>
        /// Swaps only when both ends are given, so setting 200 then 100 stores 100 and 200; a
        /// single end is stored as is. With the flag set, the session recalculates first, and the
        /// derived positions are then rebuilt from the new pair.
        /// </summary>
        public void SetExpandedOffsets(long? start, long? stop, bool UpdateOffsetsEnabled = false)
        {
            if (start != null && stop != null)
            {
                if (start > stop)
                {
                    long? swap = start;
                    start = stop;
                    stop = swap;
                }
            }

            FullExpandedStart = start;
            FullExpandedStop = stop;

            if (UpdateOffsetsEnabled)
            {
                session.RecalculateOffsets();
                UpdateOffsets();
            }
        }
        /// <summary>
        /// Each edge is handled the same way. Its derived values and swallowed flags are reset, the
        /// expanded value is clamped to zero and the expanded total, and the derived positions are
        /// then either copied (Inputing mode) or mapped through the exclude lists. Starts use the
        /// left-edge lookup and stops the right-edge lookup on the fatal list. If
        /// ExcludeIntervalList is null, the derived values stay null.
        /// </summary>
        public void UpdateOffsets()
        {
            ActiveStartSwallowed = false;
            FullCollapsedStartSwallowed = false;
            FullCollapsedStart = null;
            ActiveStart = null;
            if (FullExpandedStart != null)
            {
                if (FullExpandedStart < 0)
                {
                    FullExpandedStart = 0;
                }
                if (FullExpandedStart > FullExpandedTotal)
                {
                    FullExpandedStart = FullExpandedTotal;
                }
                if (session.Parameters.Inputing)
                {
                    FullCollapsedStart = FullExpandedStart;
                    ActiveStart = FullExpandedStart;
                }
                else
                {
                    if (session.Depository.ExcludeIntervalList != null)
                    {
                        FullCollapsedStart = session.Depository.ExcludeIntervalFatalList.GetLeftEdgeCollapsedOffset((long)FullExpandedStart, ref FullCollapsedStartSwallowed);
                        ActiveStart = session.Depository.ExcludeIntervalList.GetCollapsedOffset((long)FullExpandedStart, ref ActiveStartSwallowed);
                    }
                }
            }
            ActiveStopSwallowed = false;
            FullCollapsedStopSwallowed = false;
            ActiveStop = null;
            FullCollapsedStop = null;
            if (FullExpandedStop != null)
            {
                if (FullExpandedStop < 0)
                {
                    FullExpandedStop = 0;
                }
                if (FullExpandedStop > FullExpandedTotal)
                {
                    FullExpandedStop = FullExpandedTotal;
                }
                if (session.Parameters.Inputing)
                {
                    FullCollapsedStop = FullExpandedStop;
                    ActiveStop = FullExpandedStop;
                }
                else
                {
                    if (session.Depository.ExcludeIntervalList != null)
                    {
                        FullCollapsedStop = session.Depository.ExcludeIntervalFatalList.GetRightEdgeCollapsedOffset((long)FullExpandedStop, ref FullCollapsedStopSwallowed);
                        ActiveStop = session.Depository.ExcludeIntervalList.GetCollapsedOffset((long)FullExpandedStop, ref ActiveStopSwallowed);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same clamping to the expanded pair as UpdateOffsets, but stores the
        /// collapsed and active values as given, with no exclude-list lookup and no swap of
        /// reversed ends.
        /// </summary>
        public void OverrideParameters(long ExpandedStart, long ExpandedStop,
            long? CollapsedStart, long? CollapsedStop,
            long? ActiveStart, long? ActiveStop)
        {
            FullExpandedStart = ExpandedStart;
            if (FullExpandedStart < 0)
            {
                FullExpandedStart = 0;
            }
            if (FullExpandedStart > FullExpandedTotal)
            {
                FullExpandedStart = FullExpandedTotal;
            }
            FullExpandedStop = ExpandedStop;
            if (FullExpandedStop < 0)
            {
                FullExpandedStop = 0;
            }
            if (FullExpandedStop > FullExpandedTotal)
            {
                FullExpandedStop = FullExpandedTotal;
            }
            FullCollapsedStart = CollapsedStart;
            FullCollapsedStop = CollapsedStop;
            this.ActiveStart = ActiveStart;
            this.ActiveStop = ActiveStop;
        }
        /// <summary>
        /// Compares the six positions only; totals and swallowed flags take no part, so two
        /// intervals that differ only in those count as equal.
        /// </summary>
        public bool TheSameAs(ProcessTickInterval interval)
        {
            return (FullExpandedStart == interval.FullExpandedStart && FullExpandedStop == interval.FullExpandedStop
                   && FullCollapsedStart == interval.FullCollapsedStart && FullCollapsedStop == interval.FullCollapsedStop 
                   && ActiveStart == interval.ActiveStart && ActiveStop == interval.ActiveStop);
        }
        #endregion setters

        #region getters

        #region stuff
        /// <summary>
        /// Returns null for every mode when the expanded total is exactly zero; a null total does
        /// not match and passes through.
        /// </summary>
        private long? GetResult(IntervalEdge edge, long? _start, long? _stop, long? _total, IntervalMode Mode)
        {
            if (FullExpandedTotal == 0)
                return null;
            long? start = _start;
            long? stop = _stop;
            return (edge == IntervalEdge.Start) ? start : stop;
        }
        /// <summary>
        /// Expanded and Collapsed pick their own pair; every other mode value falls through to the
        /// active pair.
        /// </summary>
        public long? GetResult(IntervalEdge Edge, IntervalMode Mode)
        {
            switch (Mode)
            {
                case IntervalMode.Expanded: return GetResult(Edge, FullExpandedStart, FullExpandedStop, FullExpandedTotal, Mode);
                case IntervalMode.Collapsed: return GetResult(Edge, FullCollapsedStart, FullCollapsedStop, FullCollapsedTotal, Mode);
            }
            return GetResult(Edge, ActiveStart, ActiveStop, ActiveTotal, Mode);
        }
        /// <summary>
        /// Same fall-through as GetResult: any mode besides Expanded and Collapsed returns the
        /// active total.
        /// </summary>
        public long? GetTotal(IntervalMode Mode = IntervalMode.Active)
        {
            switch (Mode)
            {
                case IntervalMode.Expanded: return FullExpandedTotal;
                case IntervalMode.Collapsed: return FullCollapsedTotal;
            }
            return ActiveTotal;
        }
        #endregion stuff

        public long? GetStart(IntervalMode Mode = IntervalMode.Active)
        {
            return GetResult(IntervalEdge.Start, Mode);
        }
        public long? GetStop(IntervalMode Mode = IntervalMode.Active)
        {
            return GetResult(IntervalEdge.Stop, Mode);
        }
        /// <summary>
        /// Returns null unless both ends exist in the requested mode.
        /// </summary>
        public TickInterval GetInterval(IntervalMode Mode = IntervalMode.Active)
        {
            long? _start = GetStart(Mode);
            long? _stop = GetStop(Mode);
            if (_start != null && _stop != null)
            {
                TickInterval interval = new TickInterval((long)_start, (long)_stop);
                return interval;
            }
            else
                return null;
        }
        /// <summary>
        /// Null if either end is missing; otherwise stop minus start, e.g. 200 - 100 gives 100.
        /// </summary>
        public long? GetLength(IntervalMode Mode = IntervalMode.Active)
        {
            long? start = GetStart(Mode);
            long? stop = GetStop(Mode);
            if (start != null && stop != null)
                return stop - start;
            return null;
        }
        /// <summary>
        /// A positive length is Defined. A zero or negative length is Swallowed in Expanded mode.
        /// In the other modes it is VeiledDefined when both swallowed flags are set, or when the
        /// expanded length is still positive; for example, an expanded span of 100 to 200 that
        /// collapses to 50 to 50 is VeiledDefined. Otherwise it is Swallowed. A missing length
        /// gives Undefined when both ends are null and SemiDefined otherwise.
        /// </summary>
        public ProcessIntervalState GetIntervalState(IntervalMode Mode = IntervalMode.Active)
        {
            long? length = GetLength(Mode);
            if (length != null)
            {
                if (length > (long)0)
                    return ProcessIntervalState.Defined;
                if (Mode == IntervalMode.Expanded)
                    return ProcessIntervalState.Swallowed;
                if (Mode == IntervalMode.Collapsed && FullCollapsedStartSwallowed && FullCollapsedStopSwallowed)
                    return ProcessIntervalState.VeiledDefined;
                if (Mode == IntervalMode.Active && ActiveStartSwallowed && ActiveStopSwallowed)
                    return ProcessIntervalState.VeiledDefined;
                long? expandedLength = GetLength(IntervalMode.Expanded);
                if (expandedLength != null)
                {
                    if (expandedLength > (long)0)
                        return ProcessIntervalState.VeiledDefined;
                    return ProcessIntervalState.Swallowed;
                }
            }
            long? start = GetStart(Mode);
            if (start == null && GetStop(Mode) == null)
                return ProcessIntervalState.Undefined;
            return ProcessIntervalState.SemiDefined;
        }
        #endregion getters

        /// <summary>
        /// Formats the expanded pair, such as "100 - 200"; a missing end is left blank, as in " -
        /// 200".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if(FullExpandedStart != null)
                sb.Append(FullExpandedStart);
            sb.Append(" - ");
            if (FullExpandedStop != null)
                sb.Append(FullExpandedStop);

            return sb.ToString();
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the same session reference and copies the
        /// nullable values and flags.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone() as ProcessTickInterval;
        }
    }
/////////////////////////////////

    public class ChannelDataProcessor : DataProcessor
    {
        #region properties
        public Session session { get; private set; }
        /// <summary>
        /// Wrappers searched by the lookup methods below; the create methods replace the whole
        /// list.
        /// </summary>
        public List<Wrapper> ProcessWrappersList;
        #endregion properties

        #region constructor
        public ChannelDataProcessor(Session session)
        {
            this.session = session;
        }
        #endregion constructor

        /// <summary>
        /// Replaces the list with an empty one and resets the error state inherited from
        /// DataProcessor.
        /// </summary>
        public virtual void CreateProcessWrappersList()
        {
            ProcessWrappersList = new List<Wrapper>();
            ErrorCode = EEG9ErrorCode.OK_NoErrors;
            ErrorMessage = "";
        }

        /// <summary>
        /// This base version ignores lead, only empties the list, and reports success.
        /// </summary>
        public virtual bool CreateExclusiveWrapper(ViewCompositeChannel lead)
        {
            ProcessWrappersList = new List<Wrapper>();
            return true;
        }
        /// <summary>
        /// Returns the first wrapper whose channel has a matching DataSourceID, skipping wrappers
        /// without a channel. The list must already exist, since it is enumerated without a null
        /// check.
        /// </summary>
        public Wrapper GetChannelWrapper(string DataSourceID)
        {
            foreach (var item in ProcessWrappersList)
                if (item.channel_ != null && item.channel_.DataSourceID == DataSourceID)
                    return item;
            return null;
        }
        /// <summary>
        /// Matches only channels that are ViewCompositeChannel, comparing their UID and REF_UID.
        /// Returns -1 when the list is null or nothing matches.
        /// </summary>
        public int GetChannelWrapperIndex(UID uid, UID ref_uid)
        {
            if (ProcessWrappersList != null)
                for (int index = 0; index < ProcessWrappersList.Count; index++)
                    if (ProcessWrappersList[index].channel_ is ViewCompositeChannel t && t.UID == uid && 
                        t.REF_UID == ref_uid)
                        return index;

            return -1;
        }
        /// <summary>
        /// Unlike the overload above, this one compares the wrapper's own PrimaryUID, SecondaryUID
        /// and FilterCheckCode, and accepts any non-null channel type.
        /// </summary>
        public int GetChannelWrapperIndex(UID uid, UID ref_uid, int FilterCheckCode)
        {
            if (ProcessWrappersList != null)
                for (int index = 0; index < ProcessWrappersList.Count; index++)
                {
                    var item = ProcessWrappersList[index];
                    if (item.channel_ != null && item.PrimaryUID == uid && 
                        item.SecondaryUID == ref_uid && item.FilterCheckCode == FilterCheckCode)
                        return index;
                }

            return -1;
        }
        /// <summary>
        /// Built on the two-UID index lookup, so it finds ViewCompositeChannel entries only and
        /// returns null when the index is -1.
        /// </summary>
        public Wrapper GetChannelWrapper(UID uid, UID ref_uid)
        {
            int i = GetChannelWrapperIndex(uid, ref_uid);
            if (i == -1)
                return null;
            return ProcessWrappersList[(int)i];
        }
    }

///////////////////
    public class SegmentedDataBuilder<T> : SegmentedDataBuilderBase
    where T : struct, System.IComparable
    {
        /// <summary>
        /// Массив буферов данных
        /// </summary>
        private CyclicDataMatrix<T> matrix;
        /// <summary>
        /// Indexed as [line][sample]; CreateSegmentData allocates it, and ReadSingleSegment fills
        /// it.
        /// </summary>
        public T[][] segment_data;
        /// <summary>
        /// Indexed as [segment][line][sample]; null unless at least one additional segment was
        /// requested.
        /// </summary>
        public T[][][] additional_segment_data;

        /// <summary>
        /// With zero lines both buffers become null; otherwise each line gets an array of Length
        /// samples. ReadSingleSegment caps its sample count at this Length.
        /// </summary>
        public override void CreateSegmentData(long Length)
        {
            if (ds.Lines == 0)
            {
                segment_data = null;
                additional_segment_data = null;
                return;
            }

            segment_data = new T[ds.Lines][];
            for (int k = 0; k < ds.Lines; k++)
                segment_data[k] = new T[Length];
        }
        public override void Destroy()
        {
            matrix = null;
            segment_data = null;
            additional_segment_data = null;

            base.Destroy();
        }
        /// <summary>
        /// The base call must run first, because it sets AdditionalSegmentsEnabled. For example, a
        /// count of 2, 3 lines and a length of 10 gives two blocks of three arrays of 10 samples
        /// each.
        /// </summary>
        public override void CreateAdditionalSegmentData(int AdditionalSegmentCount, long AdditionalSegmentLength)
        {
            base.CreateAdditionalSegmentData(AdditionalSegmentCount, AdditionalSegmentLength);
            if (AdditionalSegmentsEnabled)
            {
                additional_segment_data = new T[AdditionalSegmentCount][][];
                for (int k = 0; k < AdditionalSegmentCount; k++)
                {
                    additional_segment_data[k] = new T[ds.Lines][];
                    for (int n = 0; n < ds.Lines; n++)
                        additional_segment_data[k][n] = new T[AdditionalSegmentLength];
                }
            }
            else
                additional_segment_data = null;
        }
        /// <summary>
        /// The base constructor has already replaced a null ds with a new DataSource, so
        /// AccessMatrix is called on a non-null source; its result is cast to the cyclic matrix for
        /// T.
        /// </summary>
        public SegmentedDataBuilder(SegmentedReaderEx SReader, DataSource ds) : base(SReader, ds)
        {
            matrix = ((CyclicDataMatrix<T>)this.ds.AccessMatrix());
        }
        /// <summary>
        /// Requires segment_data to hold at least matrix.Rows line arrays. When start and stop are
        /// equal, the range is widened to one tick so a single sample is read. Returns the number
        /// of samples copied.
        /// </summary>
        public override long ReadSingleSegment(long startTic, long stopTic, DataReloadMode reloadMode)
        {
            if (stopTic == startTic)
                stopTic = startTic + 1;

            long matrixSize = matrix.Cols * matrix.Rows;
            int counter = 0;
            long start = startTic, stop = stopTic;
            long _start = start;
            long _stop = stop;
            bool tooBig;

            // Each pass reads up to the safe bound, then continues from that bound until stopTic
            // is reached or the buffer is full.
            do
            {
                stop = stopTic;

                // With reloading disabled, the original range is copied in one pass with no load
                // and no clipping.
                if (reloadMode != DataReloadMode.Disabled)
                {
                    bool notsafe = true;

                    if (start >= matrix.SafeBoundTickStart && start < matrix.SafeBoundTickStop)
                    {
                        notsafe = false;
                    }

                    // Data is loaded when start lies outside the safe bound range, or always when
                    // the NoMatterWhat flag is set.
                    if (notsafe || (reloadMode & DataReloadMode.NoMatterWhat) > 0)
                    {
                        SReader.LoadData(ds, start, stop);
                    }

                    // Clipping to the safe bound can leave an empty range; the loop then ends and
                    // returns what has been counted so far.
                    if (stop > matrix.SafeBoundTickStop)
                        stop = matrix.SafeBoundTickStop;
                    _start = start;
                    _stop = stop;
                    if (_stop <= _start)
                        break;
                }
                tooBig = false;
                for (long _tic = _start; _tic < _stop; _tic++)
                {
                    // Multiplication and modulo bind left to right, so the offset is (tic mod
                    // Cols) times Rows. For example, with Cols 100 and Rows 4, tick 250 gives 200,
                    // and samples 200 to 203 go to the four lines.
                    long index = (int)(_tic % matrix.Cols * matrix.Rows);
                    if (counter < segment_data[0].Length)
                    {
                        for (int line = 0; line < matrix.Rows; line++)
                        {
                            segment_data[line][counter] = matrix.data[index + line];
                        }
                    }
                    else
                    {
                        // The buffer is full, so the outer loop stops as well, even if ticks
                        // remain.
                        tooBig = true;
                        break;
                    }
                    counter++;
                    index += matrix.Rows;
                    if (index >= matrixSize)
                        index -= matrixSize;
                }
                // Stop was clipped below the requested end, so the next pass starts where this one
                // ended.
                if (stop < stopTic)
                {
                    start = stop;
                }
                else break;

            } while (!tooBig);

            return counter;
        }
    }
    /// <summary>
    /// Base builder that keeps the reader and data source. Its virtual methods do no reading;
    /// subclasses override them to allocate and fill buffers.
    /// </summary>
    public class SegmentedDataBuilderBase
    {
        protected SegmentedReaderEx SReader;
        public DataSource ds;

        public SegmentedDataBuilderBase(SegmentedReaderEx SReader, DataSource ds)
        {
            this.SReader = SReader;
            this.ds = ds;
            if (this.ds == null)
                this.ds = new DataSource();
        }

        /// <summary>
        /// True when the last CreateAdditionalSegmentData call asked for more than zero segments.
        /// </summary>
        protected bool AdditionalSegmentsEnabled { get; private set; }

        public virtual void CreateSegmentData(long Length)
        {
        }
        public virtual void Destroy()
        {
            SReader = null;
            ds = null;
        }
        public virtual void CreateAdditionalSegmentData(int AdditionalSegmentCount, long AdditionalSegmentLength)
        {
            AdditionalSegmentsEnabled = AdditionalSegmentCount > 0;
        }
        /// <summary>
        /// The base version reads nothing and returns only the span length in ticks.
        /// </summary>
        public virtual long ReadSingleSegment(long startTick, long stopTick, DataReloadMode reloadMode)
        {
            return stopTick - startTick;
        }
    }
}
