/*
 * Turns the active view's channels into processing wrappers, cuts tick intervals into segments and
 * hands each segment to an overridable per-segment hook. The calls depend on each other in order.
 * CreateProcessWrappersList or CreateExclusiveWrapper fills ProcessWrappersList. CreateSegmentList
 * or AssignSegmentList sets the reader's segment list. InitializeSegmentedDataProcessing binds
 * each wrapper's data box to the reader's segment buffers. ProcessDataInterval then reads and
 * processes the segments. The SegmentedReaderEx in sreader is the shared state: it owns both the
 * segment list and the per-data-source builders whose buffers the wrappers use. Optional interval
 * chunking can narrow the segment list to a single chunk.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ralvidor.ObsaNor
{
    public class SegmentedDataProcessor : ChannelDataProcessor
    {
        /// <summary>
        /// When true (the default), CreateSegmentList passes no breaker list to the reader, so
        /// segments are never cut at breaker boundaries.
        /// </summary>
        protected bool SegmentBrokenEnabled = true;

        /// <summary>
        /// When true, InitializeSegmentedDataProcessing reuses another wrapper's data box instead
        /// of binding each wrapper to its own row of segment data.
        /// </summary>
        protected bool SharedWrappersDataBox;

        /// <summary>
        /// Tick step between segment starts; 0 makes each segment begin exactly where the previous
        /// one ended.
        /// </summary>
        protected long SegmentShift;

        /// <summary>
        /// When true, a segment that meets a breaker is shortened to end at it; when false, the
        /// segment is moved to start at the breaker with full length.
        /// </summary>
        protected bool SegmentVariableLengthEnabled;

        /// <summary>
        /// When true, the final segment of an interval may be shorter than SegmentLength; when
        /// false, that remainder is dropped and counted as discarded.
        /// </summary>
        protected bool SegmentVariableLengthLastEnabled;

        protected int AdditionalSegmentCount;

        protected long AdditionalSegmentLength;

        /// <summary>
        /// Forces reload for the first segment read in ProcessDataInterval; the flag is cleared
        /// right after that first read attempt.
        /// </summary>
        public bool ForceReload;

        public IntervalChunking Chunking;

        /// <summary>
        /// Type filters used by CreateProcessWrappersList: EEG and POLY channels pass by default,
        /// while EVENT-type channels need PulseEnabled and the TRG channel needs EventEnabled.
        /// </summary>
        public bool EEGEnabled = true;

        public bool PulseEnabled;

        public bool EventEnabled;

        public bool PolyEnabled = true;

        /// <summary>
        /// Returns null and adds nothing when channel is null. A view channel is matched by UID
        /// against the session's input channels to get its units-per-sample scale and device index,
        /// while an input channel supplies them directly. Without a match, the wrapper gets scale 1
        /// and device index -1. The new wrapper is appended to ProcessWrappersList.
        /// </summary>
        public Wrapper AddProcessWrapper(CompositeChannel channel, Electrode electrode = null)
        {
            Wrapper wrapper = null;
            if (channel != null)
            {
                InputCompositeChannel inputCompositeChannel = null;
                if (channel is ViewCompositeChannel)
                {
                    if (session != null && session.Input != null)
                    {
                        InputCompositeChannel inputCompositeChannel2 = session.Input.Channels.Find((CompositeChannel chan) => chan.UID == channel.UID) as InputCompositeChannel;
                        if (inputCompositeChannel2 != null)
                        {
                            inputCompositeChannel = inputCompositeChannel2;
                        }
                    }
                }
                else
                {
                    InputCompositeChannel inputCompositeChannel3 = channel as InputCompositeChannel;
                    if (inputCompositeChannel3 != null)
                    {
                        inputCompositeChannel = inputCompositeChannel3;
                    }
                }
                float scale = 1f;
                int deviceIndex = -1;
                if (inputCompositeChannel != null)
                {
                    scale = inputCompositeChannel.UnitsPerSample;
                    deviceIndex = inputCompositeChannel.DeviceIndex;
                }
                wrapper = new Wrapper(channel, deviceIndex, scale, electrode);
                ProcessWrappersList.Add(wrapper);
            }
            return wrapper;
        }

        /// <summary>
        /// Nominal segment length in ticks, used when cutting segments; CreateProcessData sets it
        /// to 1000.
        /// </summary>
        public long SegmentLength { get; protected set; }

        /// <summary>
        /// Longest segment and sum of segment lengths from the last CreateSegmentList or
        /// AssignSegmentList; start and stop are the first segment's start and the last segment's
        /// stop, or 0 when there are no segments.
        /// </summary>
        public long SegmentTickMaxLength { get; private set; }

        public long SegmentTickTotalLength { get; private set; }

        public long SegmentTickTotalStart { get; private set; }

        public long SegmentTickTotalStop { get; private set; }

        /// <summary>
        /// Counts the reader's current list, which after isolated chunking holds only the selected
        /// chunk; 0 when no list is set.
        /// </summary>
        public int SegmentCount
        {
            get
            {
                if (sreader.SegmentList != null)
                {
                    return sreader.SegmentList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Rejects chunking when it is unset, its mode has zero seconds, or the segment length is
        /// zero. It then fixes one segment per chunk. Example: TotalSegmentCount 5 gives
        /// AlignedTotalSegmentCount 5, TotalChunkCount 5 and EntireCoverMode false; with 1 segment,
        /// EntireCoverMode becomes true. Zero segments fail the count check and return false.
        /// </summary>
        protected virtual bool ValidateIntervalChunking(int TotalSegmentCount)
        {
            if (Chunking == null)
            {
                return false;
            }
            if (Chunking.ModeList.Seconds == 0f)
            {
                return false;
            }
            if (SegmentLength == 0)
            {
                return false;
            }
            Chunking.NavigationEnabled = true;
            Chunking.ModeSwitchEnabled = true;
            Chunking.RequiredSegmentCount = 1;
            if (Chunking.RequiredSegmentCount < 0)
            {
                return false;
            }
            if (Chunking.RequiredSegmentCount > TotalSegmentCount)
            {
                return false;
            }
            Chunking.EntireCoverMode = Chunking.RequiredSegmentCount == TotalSegmentCount;
            Chunking.AlignedTotalSegmentCount = TotalSegmentCount / Chunking.RequiredSegmentCount * Chunking.RequiredSegmentCount;
            Chunking.TotalChunkCount = TotalSegmentCount / Chunking.RequiredSegmentCount;
            return true;
        }

        /// <summary>
        /// Overridable check on the segment list; the base version accepts any list.
        /// </summary>
        protected virtual bool CheckSegmentList()
        {
            return true;
        }

        public SegmentedReaderEx sreader { get; private set; }

        /// <summary>
        /// Converts a segment offset into the expanded offset stored in the chunk bounds. Raw mode
        /// returns it unchanged, Decoded expands it through the fatal exclusion list, and Recorded
        /// or any other mode expands it through the ordinary exclusion list.
        /// </summary>
        private long GetExpandedOffset(long activeoffset)
        {
            switch (base.IntervalOperationMode)
            {
                case IntervalMode.Decoded:
                    {
                        TickIntervalList excludeIntervalFatalList = base.session.Depository.ExcludeIntervalFatalList;
                        return excludeIntervalFatalList.GetExpandedOffset(activeoffset, false);
                    }
                case IntervalMode.Raw:
                    return activeoffset;
                case IntervalMode.Recorded:
                default:
                    {
                        TickIntervalList excludeIntervalList = base.session.Depository.ExcludeIntervalList;
                        return excludeIntervalList.GetExpandedOffset(activeoffset, false);
                    }
            }
        }

        /// <summary>
        /// Has the reader cut IntervalList into segments, which also sets each interval's
        /// DiscardedLength. It records the overall bounds and lengths, then may narrow the reader's
        /// list to one chunk.
        /// </summary>
        public void CreateSegmentList(List<TickInterval> IntervalList, List<Depository.Occurrence> BreakerList = null)
        {
            SegmentedReaderEx segmentedReaderEx = sreader;
            long length = 0L;
            long totalLengthWithDiscard = 0L;
            // Breakers reach the reader only when SegmentBrokenEnabled is false.
            List<TickInterval> segments = segmentedReaderEx.CreateSegmentList(IntervalList, SegmentLength, SegmentShift, SegmentVariableLengthEnabled, SegmentVariableLengthLastEnabled, ref length, ref totalLengthWithDiscard, SegmentBrokenEnabled ? null : BreakerList);
            if (segments.Count > 0)
            {
                SegmentTickTotalStart = segments[0].Start;
                SegmentTickTotalStop = segments[segments.Count - 1].Stop;
            }
            else
            {
                SegmentTickTotalStart = 0L;
                SegmentTickTotalStop = 0L;
            }
            bool useAllSegments = true;
            if (Chunking != null && segments != null)
            {
                if (ValidateIntervalChunking(segments.Count))
                {
                    // The chunk window is clamped into range. Example with one segment per chunk
                    // and 5 aligned segments: ChunkIndex 7 gives start 7 and stop 8. Stop exceeds
                    // 5, so stop becomes 5, start becomes 4 and ChunkIndex becomes 4. A negative
                    // index is first raised to 0.
                    if (Chunking.ChunkIndex < 0)
                    {
                        Chunking.ChunkIndex = 0;
                    }
                    Chunking.SegmentStartIndex = Chunking.ChunkIndex * Chunking.RequiredSegmentCount;
                    Chunking.SegmentStopIndex = Chunking.SegmentStartIndex + Chunking.RequiredSegmentCount;
                    if (Chunking.SegmentStopIndex > Chunking.AlignedTotalSegmentCount)
                    {
                        Chunking.SegmentStopIndex = Chunking.AlignedTotalSegmentCount;
                        Chunking.SegmentStartIndex = Chunking.SegmentStopIndex - Chunking.RequiredSegmentCount;
                        Chunking.ChunkIndex = Chunking.SegmentStartIndex / Chunking.RequiredSegmentCount;
                    }
                    if (Chunking.SegmentStartIndex < 0)
                    {
                        Chunking.SegmentStartIndex = 0;
                        Chunking.ChunkIndex = 0;
                    }
                    // The list is replaced here even in non-isolated mode, where it is overwritten
                    // again with all segments below.
                    sreader.SegmentList = new List<TickInterval>();
                    // Expanded offsets of the chunk's first segment start and last segment stop;
                    // each stays 0 when its index falls outside the segment list.
                    Chunking.StartTickExpandedOffset = 0L;
                    if (Chunking.SegmentStartIndex >= 0 && Chunking.SegmentStartIndex < segments.Count)
                    {
                        long activeoffset = segments[Chunking.SegmentStartIndex].Start;
                        Chunking.StartTickExpandedOffset = GetExpandedOffset(activeoffset);
                    }
                    Chunking.StopTickExpandedOffset = 0L;
                    int lastIndex = Chunking.SegmentStopIndex - 1;
                    if (lastIndex >= 0 && lastIndex < segments.Count)
                    {
                        long activeoffset2 = segments[lastIndex].Stop;
                        Chunking.StopTickExpandedOffset = GetExpandedOffset(activeoffset2);
                    }
                    // Isolated mode keeps only the chunk's segments for reading and sums their
                    // lengths. Otherwise, the chunk bounds are computed but every segment is still
                    // processed.
                    if (Chunking.Isolated)
                    {
                        Chunking.TickExpandedLength = 0L;
                        for (int i = Chunking.SegmentStartIndex; i < Chunking.SegmentStopIndex; i++)
                        {
                            sreader.SegmentList.Add(segments[i]);
                            Chunking.TickExpandedLength += segments[i].Length;
                        }
                        useAllSegments = false;
                    }
                    else
                    {
                        useAllSegments = true;
                    }
                }
                else
                {
                    // Failed validation resets the chunking mode list, and all segments are used.
                    Chunking.ModeList.Reset();
                }
            }
            if (useAllSegments)
            {
                if (ShowMessages)
                {
                    Console.WriteLine("no slicing ");
                }
                sreader.SegmentList = segments;
            }
            SegmentTickMaxLength = length;
            SegmentTickTotalLength = totalLengthWithDiscard;
        }

        /// <summary>
        /// Uses the given intervals directly as segments, without cutting them. The list object
        /// itself becomes the reader's segment list, so later changes to it reach
        /// ProcessDataInterval. Each interval's DiscardedLength ends up 0, because lastStop is
        /// never below Stop and lastDiff can't be positive.
        /// </summary>
        public void AssignSegmentList(List<TickInterval> IntervalList)
        {
            List<TickInterval> segments = IntervalList;
            long totalLength = 0L;
            long maxLength = 0L;
            foreach (TickInterval interval in IntervalList)
            {
                long discarded = 0L;
                long lastStop = interval.Start;
                if (interval.Stop > lastStop)
                {
                    lastStop = interval.Stop;
                }
                maxLength = Math.Max(maxLength, interval.Length);
                totalLength += interval.Length;
                long lastDiff = interval.Stop - lastStop;
                if (ShowMessages)
                {
                    Console.WriteLine("lastdiff  " + lastDiff.ToString());
                }
                if (lastDiff > 0)
                {
                    discarded += lastDiff;
                }
                interval.DiscardedLength = discarded;
                if (ShowMessages)
                {
                    Console.WriteLine("TOTAL discarded per interval  " + discarded.ToString());
                }
            }
            if (segments.Count > 0)
            {
                SegmentTickTotalStart = segments[0].Start;
                SegmentTickTotalStop = segments[segments.Count - 1].Stop;
            }
            else
            {
                SegmentTickTotalStart = 0L;
                SegmentTickTotalStop = 0L;
            }
            sreader.SegmentList = segments;
            SegmentTickMaxLength = maxLength;
            SegmentTickTotalLength = totalLength;
        }

        /// <summary>
        /// Master sampling frequency from the session, or 1 when there is no session.
        /// </summary>
        public int SamplingFrequency
        {
            get
            {
                if (session != null)
                {
                    return session.Parameters.MasterSamplingFrequency;
                }
                return 1;
            }
        }

        /// <summary>
        /// The reader copies ShowMessages once here; changing ShowMessages later does not update
        /// the reader.
        /// </summary>
        public SegmentedDataProcessor(Session session)
            : base(session)
        {
            sreader = new SegmentedReaderEx(session);
            sreader.ShowMessages = ShowMessages;
        }

        /// <summary>
        /// Default settings: 1000-tick segments placed end to end (shift 0), with both
        /// breaker-shortened and shortened final segments allowed. One sub-processing of one
        /// iteration makes the progress range 1.
        /// </summary>
        public override bool CreateProcessData()
        {
            SegmentLength = 1000L;
            SegmentShift = 0L;
            SegmentVariableLengthEnabled = true;
            SegmentVariableLengthLastEnabled = true;
            SubProcessingsCount = 1L;
            SubProcessingsIterationsCount = 1L;
            return true;
        }

        /// <summary>
        /// Destroys the reader's builders and drops the reader's session, so the reader can't load
        /// data afterwards.
        /// </summary>
        public override void DestroyProcessData()
        {
            if (sreader != null)
            {
                sreader.Destroy();
            }
        }

        /// <summary>
        /// Rebuilds the wrapper list from the active view. A channel qualifies when it is
        /// displayed, its display type is non-zero, it is mapped to a data index, it passes the
        /// type filters and the view has its data source. Each wrapper gets its electrode from the
        /// commutation when one exists. An empty result sets the NoData error.
        /// </summary>
        public override void CreateProcessWrappersList()
        {
            ProcessWrappersList = new List<Wrapper>();
            AdvancedViewComposite activeView = session.ActiveView;
            foreach (ViewCompositeChannel viewCompositeChannel in activeView.Channels)
            {
                if (viewCompositeChannel.Display != 0 && viewCompositeChannel.DisplayType != 0 && viewCompositeChannel.DataIndex != -1 && (viewCompositeChannel.UID != UID.TRG || EventEnabled) && (UIDDefaultsEx.GetType(viewCompositeChannel.UID) != UTID.EVENT || PulseEnabled) && (UIDDefaultsEx.GetType(viewCompositeChannel.UID) != UTID.EEG || EEGEnabled) && (UIDDefaultsEx.GetType(viewCompositeChannel.UID) != UTID.POLY || PolyEnabled) && activeView.GetDataSource(viewCompositeChannel.DataSourceID) != null)
                {
                    Electrode electrode = null;
                    if (session.Input.Commutation != null)
                    {
                        electrode = session.Input.Commutation.GetElectrodeInstance(viewCompositeChannel.UID, true);
                    }
                    AddProcessWrapper(viewCompositeChannel, electrode);
                }
            }
            if (ProcessWrappersList.Count == 0)
            {
                base.ErrorCode = EEG9ErrorCode.NoData;
                base.ErrorMessage = "";
            }
        }

        /// <summary>
        /// Replaces the wrapper list with one wrapper for lead. It returns false, leaving the list
        /// empty, when the lead is invisible, hidden, the trigger channel, unmapped, or without a
        /// data source. Unlike CreateProcessWrappersList, the per-type enable flags are not
        /// applied.
        /// </summary>
        public override bool CreateExclusiveWrapper(ViewCompositeChannel lead)
        {
            ProcessWrappersList = new List<Wrapper>();
            if (lead.Display == (int)LeadDisplayMode.Invisible)
            {
                return false;
            }
            if (lead.DisplayType == LeadDisplayType.Hidden)
            {
                return false;
            }
            if (lead.UID == UID.TRG)
            {
                return false;
            }
            if (lead.DataIndex == -1)
            {
                return false;
            }
            _ = UIDDefaultsEx.GetType(lead.UID);
            AdvancedViewComposite activeView = session.ActiveView;
            if (activeView.GetDataSource(lead.DataSourceID) == null)
            {
                return false;
            }
            Electrode electrode = null;
            if (session.Input.Commutation != null)
            {
                electrode = session.Input.Commutation.GetElectrodeInstance(lead.UID, true);
            }
            AddProcessWrapper(lead, electrode);
            return true;
        }

        /// <summary>
        /// Largest WindowSamples among the wrappers' data sources, capped by SamplesLimit only when
        /// the limit is positive. Example: sources of 500 and 2000 with limit 1000 give 1000, and
        /// limit 0 gives 2000. Wrappers without a channel or a found source are skipped.
        /// </summary>
        public virtual long GetDataSourceWindowSamplesMax(Composite composite, long SamplesLimit)
        {
            long maxSamples = 0L;
            for (int i = 0; i < ProcessWrappersList.Count; i++)
            {
                CompositeChannel channel_ = ProcessWrappersList[i].channel_;
                if (channel_ != null)
                {
                    DataSource dataSource = composite.GetDataSource(channel_.DataSourceID);
                    if (dataSource != null && dataSource.WindowSamples > maxSamples)
                    {
                        maxSamples = dataSource.WindowSamples;
                    }
                }
            }
            if (SamplesLimit > 0 && maxSamples > SamplesLimit)
            {
                maxSamples = SamplesLimit;
            }
            return maxSamples;
        }

        /// <summary>
        /// Registers each wrapper's data source with the reader once, then has every builder
        /// allocate segment buffers of SegmentLength (the parameter, not the property). It then
        /// gives each wrapper's data box its channel's row. Exceptions become error codes and a
        /// false result.
        /// </summary>
        protected bool InitializeSegmentedDataProcessing(Composite composite, long SegmentLength)
        {
            try
            {
                bool missingSource = false;
                for (int i = 0; i < ProcessWrappersList.Count; i++)
                {
                    CompositeChannel channel_ = ProcessWrappersList[i].channel_;
                    if (channel_ != null)
                    {
                        DataSource dataSource = composite.GetDataSource(channel_.DataSourceID);
                        if (dataSource == null)
                        {
                            // A missing source matters only for non-GND channels, and it fails the
                            // call only when no builder was registered at all.
                            if (channel_.UID != UID.GND)
                            {
                                missingSource = true;
                            }
                        }
                        else
                        {
                            sreader.IncorporateDataSource(dataSource);
                        }
                    }
                }
                if (sreader.SDBuilderList.Count == 0 && missingSource)
                {
                    base.ErrorCode = EEG9ErrorCode.NoObject;
                    base.ErrorMessage = "There is no segmented data sources defined";
                    return false;
                }
                foreach (SegmentedDataBuilderBase sDBuilder in sreader.SDBuilderList)
                {
                    sDBuilder.CreateSegmentData(SegmentLength);
                }
                for (int j = 0; j < ProcessWrappersList.Count; j++)
                {
                    Wrapper wrapper = ProcessWrappersList[j];
                    if (wrapper.channel_ == null)
                    {
                        continue;
                    }
                    SegmentedDataBuilderBase segmentedDataBuilder = sreader.GetSegmentedDataBuilder(wrapper.channel_.DataSourceID);
                    if (segmentedDataBuilder == null)
                    {
                        continue;
                    }
                    // Shared mode takes the data box of the wrapper that GetChannelWrapper finds
                    // for this data source, creating a new box when that wrapper has none. If no
                    // wrapper is found, this wrapper gets no box here.
                    if (SharedWrappersDataBox)
                    {
                        Wrapper channelWrapper = GetChannelWrapper(segmentedDataBuilder.ds.ID);
                        if (channelWrapper != null)
                        {
                            UnionDataBox dataBox = channelWrapper.GetDataBox();
                            if (dataBox == null)
                            {
                                wrapper.CreateDataBox();
                            }
                            else
                            {
                                wrapper.SetDataBox(dataBox);
                            }
                        }
                    }
                    else
                    {
                        // The new box gets the builder's row at the channel's DataIndex; data
                        // types other than these three leave it unset.
                        UnionDataBox unionDataBox = wrapper.CreateDataBox();
                        switch (segmentedDataBuilder.ds.DataType)
                        {
                            case MatrixDataType.shorts:
                                {
                                    SegmentedDataBuilder<short> shortBuilder = segmentedDataBuilder as SegmentedDataBuilder<short>;
                                    unionDataBox.union.data_short = shortBuilder.segment_data[wrapper.channel_.DataIndex];
                                    break;
                                }
                            case MatrixDataType.ints:
                                {
                                    SegmentedDataBuilder<int> intBuilder = segmentedDataBuilder as SegmentedDataBuilder<int>;
                                    unionDataBox.union.data_int = intBuilder.segment_data[wrapper.channel_.DataIndex];
                                    break;
                                }
                            case MatrixDataType.floats:
                                {
                                    SegmentedDataBuilder<float> floatBuilder = segmentedDataBuilder as SegmentedDataBuilder<float>;
                                    unionDataBox.union.data_float = floatBuilder.segment_data[wrapper.channel_.DataIndex];
                                    break;
                                }
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                base.ErrorCode = EEG9ErrorCode.NotEnoughMemory;
                base.ErrorMessage = "";
                return false;
            }
            catch (Exception ex)
            {
                base.ErrorCode = EEG9ErrorCode.ExceptionCaught;
                base.ErrorMessage = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks each builder already in SDBuilderList for AdditionalSegmentCount extra buffers of
        /// AdditionalSegmentLength, so it must follow the registration done in
        /// InitializeSegmentedDataProcessing.
        /// </summary>
        protected bool InitializeAdditionalSegmentedDataSources(int AdditionalSegmentCount, long AdditionalSegmentLength)
        {
            try
            {
                foreach (SegmentedDataBuilderBase sDBuilder in sreader.SDBuilderList)
                {
                    sDBuilder.CreateAdditionalSegmentData(AdditionalSegmentCount, AdditionalSegmentLength);
                }
            }
            catch (OutOfMemoryException)
            {
                base.ErrorCode = EEG9ErrorCode.NotEnoughMemory;
                base.ErrorMessage = "";
                return false;
            }
            catch (Exception ex)
            {
                base.ErrorCode = EEG9ErrorCode.ExceptionCaught;
                base.ErrorMessage = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads each segment in order and passes it to ProcessSegment. It then calls
        /// PostProcessData when not cancelled and the error code is 0 or UserCancelled. Progress is
        /// reset with range SubProcessingsCount times SubProcessingsIterationsCount, and Stop fires
        /// only after PostProcessData ran. A null segment list skips reading and progress setup but
        /// can still reach PostProcessData.
        /// </summary>
        public override void ProcessDataInterval()
        {
            bool processed = false;
            try
            {
                long progressRange = SubProcessingsCount * SubProcessingsIterationsCount;
                // Reload mode is Checked by default and Forced when ForceReload is set. It is
                // Disabled while the session is inputing, which overrides a forced reload.
                DataReloadMode mode = DataReloadMode.Checked;
                if (ForceReload)
                {
                    mode = DataReloadMode.Forced;
                }
                if (session.Parameters.Inputing)
                {
                    mode = DataReloadMode.Disabled;
                }
                int segmentIndex = 0;
                if (sreader.SegmentsValid())
                {
                    FireProgressMeterCommand(ProgressMeterCommand.Reset, 0L, null);
                    FireProgressMeterCommand(ProgressMeterCommand.SetRange, progressRange, null);
                    // A false PreProcessData returns without PostProcessData or a Stop command.
                    if (!PreProcessData(iterated: true))
                    {
                        return;
                    }
                    foreach (TickInterval segment in sreader.SegmentList)
                    {
                        // A segment that reads no data is skipped but still clears ForceReload. A
                        // false ProcessSegment ends the loop, yet PostProcessData can still run
                        // afterwards.
                        if (sreader.ReadSegment(segment, mode))
                        {
                            if (base.Cancelled)
                            {
                                return;
                            }
                            if (!ProcessSegment(segment))
                            {
                                break;
                            }
                        }
                        ForceReload = false;
                        if (base.Cancelled)
                        {
                            return;
                        }
                        segmentIndex++;
                    }
                }
                if (!base.Cancelled && (base.ErrorCode == 0 || base.ErrorCode == EEG9ErrorCode.UserCancelled))
                {
                    PostProcessData();
                    processed = true;
                }
            }
            finally
            {
                if (processed)
                {
                    FireProgressMeterCommand(ProgressMeterCommand.Stop, 0L, null);
                }
            }
            if (ShowMessages)
            {
                Console.WriteLine("SegmentedDataProcessor. Process range complete");
            }
        }

        /// <summary>
        /// Per-segment hook, called after the segment's data was read; returning false stops the
        /// remaining segments.
        /// </summary>
        protected virtual bool ProcessSegment(TickInterval interval)
        {
            return true;
        }
    }
}
