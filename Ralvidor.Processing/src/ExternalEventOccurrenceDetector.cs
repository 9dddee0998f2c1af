/*
 * Finds external-event intervals in a session's input and stores them as one graphic occurrence in
 * the depository. CreateProcessData sizes the segments and CreateProcessWrappersList picks the
 * external-event channels. PreProcessData resets the detection state, computes the joining
 * threshold and creates an empty occurrence. ProcessSegment then streams the samples of each
 * chosen integer or short channel through ProcessValue, which opens an event when masked bits
 * appear and closes it as a cluster when they clear. PostProcessData swaps the depository's
 * previous external-events occurrence for the new one.
 */
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
    public class ExternalEventOccurrenceDetector : OccurrenceDetector
    {
        /// <summary>
        /// Collects the clusters of the current run; it is created in PreProcessData and handed to
        /// the depository in PostProcessData.
        /// </summary>
        private GraphicOccurrence ResultOccurrence;

        /// <summary>
        /// True while an event is open, from a sample with masked bits set up to the next sample
        /// without them; it carries over across segments and channels and is reset only in
        /// PreProcessData.
        /// </summary>
        bool ExternalEventProcessing;
        /// <summary>
        /// Absolute (expanded) sample offset where the currently open event began.
        /// </summary>
        long ExternalEventExpandedOffsetStart;

        /// <summary>
        /// Gap in ticks below which a new event's start is pulled back to the previous event's
        /// stop; it is derived in PreProcessData.
        /// </summary>
        private int ConnectionTicksThreshold;
        /// <summary>
        /// A sample counts as an active event when any of these bits is set in it.
        /// </summary>
        private int EventDetectMask = 15777950;

        const int EventOccurrenceID = 0;

        public ExternalEventOccurrenceDetector(Session session, CalcParametersBase Params) : base(session, Params)
        {
        }

        public override bool CreateProcessData(List<TickInterval> IntervalList)
        {
            ExternalEventDetectorParameters prms = (ExternalEventDetectorParameters)ActiveParams;
            prms.Validate();

            Composite mxInput = (Composite)session.Input;

            // Segment length is the widest data source window of the active view, and the shift
            // and variable-length flags are set before CreateSegmentList builds the segments from
            // IntervalList.
            SegmentLength = GetDataSourceWindowSamplesMax((Composite)session.ActiveView, 0);

            SegmentShift = 0;
            SegmentVariableLengthEnabled = true;
            SegmentVariableLengthLastEnabled = true;

            CreateSegmentList(IntervalList);
            if (!CheckSegmentList())
                return false;
            if (!InitializeSegmentedDataProcessing(mxInput, SegmentLength))
                return false;

            // One sub-processing per segment plus one more, each run a single time.
            SubProcessingsCount = SegmentCount + 1;
            SubProcessingsIterationsCount = 1;
            return true;
        }

        public override void CreateProcessWrappersList()
        {
            ProcessWrappersList = new List<Wrapper>();

            if (ShowMessages)
                System.Console.WriteLine("Extev. prepare channels");

            ExternalEventDetectorParameters prms = (ExternalEventDetectorParameters)ActiveParams;
            foreach (InputCompositeChannel DS in session.Input.Channels)
            {
                // Only external-event channels whose data source is actually present get a
                // wrapper, and the wrapper carries no extra object.
                if (DS.UID == UID._80_ExtEvents)
                {
                    if (session.Input.GetDataSource(DS.DataSourceID) == null)
                        continue;

                    AddProcessWrapper(DS, null);
                }
            }

            // With no matching channel the run is flagged UID_CHANNEL_NOT_FOUND, and
            // PostProcessData then leaves the depository untouched.
            if (ProcessWrappersList.Count == 0)
            {
                ErrorCode = EEG9ErrorCode.UID_CHANNEL_NOT_FOUND;
                ErrorMessage = "";
            }
        }

        public override bool PreProcessData(bool StandardMode)
        {
            string Message = GetResourceString("Processing_Progress_ExternalEvents_Detecting_Text");
            FireProgressMeterCommand(ProgressMeterCommand.GetRemainingTime, 0, Message);

            ExternalEventDetectorParameters prms = (ExternalEventDetectorParameters)ActiveParams;

            ExternalEventProcessing = false;
            ExternalEventExpandedOffsetStart = 0;

            // Resetting the flag and mask here lets a reused detector start a new run with no
            // event open.
            EventDetectMask = 15777950;
            // Milliseconds become ticks: for example, 500 Hz and 20 ms give 500 * 20 / 1000 =
            // 10.0, which is passed to CommonProc.FloorDown.
            ConnectionTicksThreshold = CommonProc.FloorDown(session.Parameters.MasterSamplingFrequency * prms.ConnectionMillisecondsThreshold / 1000.0f);

            // Each run gets a fresh empty occurrence, and ProcessValue adds clusters to it as
            // events close.
            ResultOccurrence = CreateExernalEventOccurrence();

            return true;
        }

        protected override bool ProcessSegment(TickInterval interval)
        {
            if (ShowMessages)
                System.Console.WriteLine("ExtEv. ProcessSegment.");

            foreach (Wrapper pw in ProcessWrappersList)
            {
                InputCompositeChannel incc = pw.channel_ as InputCompositeChannel;
                if (incc == null)
                    continue;

                // Each sample's absolute position is the segment's expanded start plus its index,
                // so an event spanning a segment boundary stays one event.
                SegmentedDataBuilderBase sdb = sreader.GetSegmentedDataBuilder(pw.channel_.DataSourceID);
                // Only INT and SHORT data are read; a channel of any other type contributes
                // nothing.
                if (sdb.ds.DataType == MatrixDataType.INT)
                {
                    SegmentedDataBuilder<int> sdb1 = sdb as SegmentedDataBuilder<int>;
                    if (sdb1 != null)
                    {
                        int[] intData = sdb1.segment_data[incc.DataIndex];
                        for (int i = 0; i < intData.Length; i++ )
                        {
                            ProcessValue(intData[i], interval.ExpandedOffsetStart + i);
                        }
                    }
                }
                else if (sdb.ds.DataType == MatrixDataType.SHORT)
                {
                    SegmentedDataBuilder<short> sdb1 = sdb as SegmentedDataBuilder<short>;
                    if (sdb1 != null)
                    {
                        // Short samples widen to int for ProcessValue with their sign kept.
                        short[] shortData = sdb1.segment_data[incc.DataIndex];
                        for (int i = 0; i < shortData.Length; i++)
                        {
                            ProcessValue(shortData[i], interval.ExpandedOffsetStart + i);
                        }
                    }
                }

                // Cancellation is checked after each channel and again after the progress step.
                if (Cancelled)
                    return false;
            }

            FireProgressMeterCommand(ProgressMeterCommand.Increment);

            if (Cancelled)
                return false;
            return true;
        }

        public override bool PostProcessData()
        {
            if (ShowMessages)
                System.Console.WriteLine("ExtEvents: post process data");

            if (!Cancelled)
            {
                string Message = GetResourceString("Processing_Progress_ExternalEvents_PostProcessing_Text");
                FireProgressMeterCommand(ProgressMeterCommand.GetRemainingTime, 0, Message);
                // Only a run that ended OK or with NO_FILES_TO_PROCESS replaces the stored
                // occurrence.
                if ((ErrorCode == EEG9ErrorCode.OK) || (ErrorCode == EEG9ErrorCode.NO_FILES_TO_PROCESS))
                {
                    GraphicOccurrence oldOccurrence = session.Depository.ExternalEventsOccurrence;
                    // The cached reference may be unset, so the depository is searched for the
                    // first external-event occurrence instead.
                    if (oldOccurrence == null)
                        oldOccurrence = (GraphicOccurrence)session.Depository.GetFirstOccurrence(GlobalOccurrenceType.EXTERNAL_EVENT, true);
                    if (oldOccurrence != null)
                    {
                        session.Depository.Occurrences.Remove(oldOccurrence);
                        session.Depository.ExternalEventsOccurrence = null;
                    }
                    // ResultOccurrence is always non-null once PreProcessData has run, since the
                    // factory always returns a new object.
                    if (ResultOccurrence != null)
                    {
                        session.Depository.Occurrences.Add(ResultOccurrence);
                        session.Depository.ExternalEventsOccurrence = ResultOccurrence;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Two-state edge detector. A sample with any masked bit set opens an event at its offset
        /// unless one is already open, and the first later sample with none closes it, with that
        /// sample's offset as the stop. For example, bits set at offsets 100 to 149 and clear at
        /// 150 give a cluster from 100 to 150.
        /// </summary>
        private void ProcessValue(int Value, long offset)
        {
            if ((Value & EventDetectMask) > 0)
            {
                if (!ExternalEventProcessing)
                {
                    //Создание нового события
                    ExternalEventExpandedOffsetStart = offset;
                    ExternalEventProcessing = true;
                }
            }
            else
            {
                if (ExternalEventProcessing)
                {
                    //Окончание события
                    long exON = offset;
                    CreateExternalEventCluster(ResultOccurrence, ExternalEventExpandedOffsetStart, exON, ConnectionTicksThreshold, true);
                    ExternalEventProcessing = false;
                }

            }
        }

        /// <summary>
        /// Static factory for an empty, active external-event occurrence named ExtEvents on layer
        /// 0, whose labels coexist.
        /// </summary>
        public static GraphicOccurrence CreateExernalEventOccurrence()
        {
            GraphicOccurrence occurrence = new GraphicOccurrence(GlobalOccurrenceType.EXTERNAL_EVENT
                                                , 0, 1
                                                , IntervalVisibilityState.ACTIVE
                                                );
            occurrence.SetDefaultAttributes();
            occurrence.LinkMode = LabelLinkMode.COEXIST;
            occurrence.Name = "ExtEvents";
            occurrence.Layer = 0;
            return occurrence;
        }

        /// <summary>
        /// Overload that leaves both input offsets at 0 and discards the returned index.
        /// </summary>
        public static void CreateExternalEventCluster(GraphicOccurrence occurrence
                                                    , long ExpandedOffsetStart, long ExpandedOffsetStop
                                                    , int ThresholdTicks, bool ConcatenationEnabled)
        {
            CreateExternalEventCluster(occurrence, ExpandedOffsetStart, ExpandedOffsetStop, 0, 0, ThresholdTicks, ConcatenationEnabled);
        }

        /// <summary>
        /// Adds a cluster from start to stop to the occurrence's tail, creating the tail and
        /// cluster list on first use. It returns the index of the last cluster afterwards, or -1
        /// for a null occurrence.
        /// </summary>
        public static int CreateExternalEventCluster(GraphicOccurrence occurrence
                                                    , long ExpandedOffsetStart, long ExpandedOffsetStop
                                                    , long ExpandedInputOffsetStart, long ExpandedInputOffsetStop
                                                    , int ThresholdTicks, bool ConcatenationEnabled)
        { // по ExpandedOffset
            if (occurrence == null)
                return -1;

            if (occurrence.Tail == null)
                occurrence.Tail = new OccurrenceTail(0, 1);
            if (occurrence.Tail.Clusters == null)
                occurrence.Tail.Clusters = new TailClusterList(0);


            TailCluster cl = new TailCluster(0);
            cl.ExpandedOffsetStart = ExpandedOffsetStart;
            cl.ExpandedOffsetStop = ExpandedOffsetStop;

            cl.ExpandedInputOffsetStart = ExpandedInputOffsetStart;
            cl.ExpandedInputOffsetStop = ExpandedInputOffsetStop;

            if (ConcatenationEnabled) // проверка и объединение событий с учетом ConnectionTicksThreshold
            {
                TailCluster prev_cl = null;
                prev_cl = occurrence.Tail.Clusters.GetLastItem();
                if (prev_cl != null)
                {
                    // Example: the previous cluster stops at 1000, the threshold is 10 and the new
                    // start is 1005, so 1010 > 1005 and the new cluster starts at 1000, leaving no
                    // gap; with a new start of 1010 the test fails and the gap stays.
                    if (prev_cl.ExpandedOffsetStop + ThresholdTicks > cl.ExpandedOffsetStart)
                    {
                        cl.ExpandedOffsetStart = prev_cl.ExpandedOffsetStop;
                        cl.ExpandedInputOffsetStart = prev_cl.ExpandedInputOffsetStop;
                    }
                }
            }

            // The cluster, possibly pulled back to the previous stop, is passed to
            // IntegrateCluster with the same flag; the returned Count - 1 points at whatever item
            // is last afterwards.
            occurrence.Tail.IntegrateCluster(cl, ConcatenationEnabled);
            return occurrence.Tail.Clusters.Items.Count - 1;
        }
    }
}
