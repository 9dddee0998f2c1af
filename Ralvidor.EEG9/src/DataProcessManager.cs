/*
 * Runs a DataProcessor over chosen time intervals of a Session and keeps the outcome for later
 * queries. Each Launch overload builds a list of ProcessTickInterval and hands it to LaunchShell.
 * LaunchShell stores the run's inputs in fields, gives a segmented processor its own chunking, and
 * calls ProcessInShell. PrepareTickIntervals and CheckConditions read those same fields. Only a
 * successful run publishes results: the processor, the interval lists, the length totals, the
 * chunking and a snapshot of montage and filter settings. ProcessTickIntervals turns requested
 * intervals into clipped, sorted, compacted TickIntervals, or returns null with an error code, and
 * the description helpers turn those results into text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using NLog;

namespace Ralvidor.EEG9
{
    public partial class DataProcessManager
    {
        /// <summary>
        /// Set by LaunchShell for each run; CheckConditions fails with INVALID_INTERVAL while it is
        /// null.
        /// </summary>
        public Session session { get; private set; }
        public string Title;
        IProgressAffordable ProgressControl;
        ProgressOptions Options = ProgressOptions.VisualProgressAuto;
        IntervalMode ActiveIntervalMode = IntervalMode.Collapsed;
        bool OnlineMode;
        public EEG9ErrorCode ResultErrorCode = EEG9ErrorCode.ERROR;
        public string ResultErrorMessage = "";

        /// <summary>
        /// When true, zero-length (NullLength) intervals are accepted and ProcessTickIntervals
        /// skips its zero-total-length checks, so an interval whose start and stop coincide can
        /// still be processed.
        /// </summary>
        public bool CoincideIntervalAllowed;

        /// <summary>
        /// True only while LaunchShell runs; it is cleared after ProcessInShell returns, whether
        /// the run succeeded or failed.
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Inputs of the current run, overwritten by every LaunchShell call; the out* fields below
        /// hold published results instead.
        /// </summary>
        List<ProcessTickInterval> ProcessIntervalList;
        DataProcessor ActiveProcessor;

        /// <summary>
        /// The out* fields change only when a launch succeeds (or through
        /// SetProcessIntervalExplicit), so after a failed launch they still describe the previous
        /// successful run.
        /// </summary>
        public DataProcessor outProcessor;
        public List<ProcessTickInterval> outInitialProcessIntervalList;
        public List<TickInterval> outIntervalList;
        long outIntervalsProcessedLength;
        long outIntervalsDiscardedLength;
        long outIntervalsArtifactedLength;
        long outIntervalsTotalLength;

        /// <summary>
        /// CheckConditions records the session's FIR specification and its compact file name here
        /// before processing starts.
        /// </summary>
        string ReservedFirSpecCompactFileName;
        FirSpecification ReservedFirSpec;

        // storage for occurrences representing process intervals; /public access function also
        List<Occurrence> _ProcessOccurrenceList;
        /// <summary>
        /// Source list for the Launch overload that takes no interval argument;
        /// SetProcessIntervalOccurrenceList supplies it.
        /// </summary>
        public List<Occurrence> ProcessOccurrenceList
        {
            get
            {
                return _ProcessOccurrenceList;
            }
        }
        // interface to control process intervals
        // function to set process intervals by occurrences
        public void SetProcessIntervalOccurrenceList(List<Occurrence> ProcessOccurrenceList)
        {
            // Only the reference is stored, so later changes the caller makes to the same list are
            // seen by the next Launch.
            this._ProcessOccurrenceList = ProcessOccurrenceList;
        }


        #region LAUNCH

        #region WRAPPERS
        /// <summary>
        /// Wraps the single interval in a one-element list so all overloads share LaunchShell.
        /// </summary>
        public bool Launch(DataProcessor Processor, Session session, ProcessTickInterval InitialInterval, IntervalMode ActiveIntervalMode = IntervalMode.Collapsed,
            ProgressOptions Options = ProgressOptions.VisualProgressAuto, IProgressAffordable ProgressControl = null)
        {
            List<ProcessTickInterval> InitialIntervalsList = new List<ProcessTickInterval>();
            InitialIntervalsList.Add(InitialInterval);
            return LaunchShell(Processor, session, InitialIntervalsList, ActiveIntervalMode, Options, ProgressControl);
        }

        public bool Launch(DataProcessor Processor, Session session, IntervalMode ActiveIntervalMode = IntervalMode.Collapsed,
            ProgressOptions Options = ProgressOptions.VisualProgressAuto, IProgressAffordable ProgressControl = null)
        {
            List<ProcessTickInterval> InitialIntervalsList;
            // The session converts the stored occurrences into process intervals, so
            // SetProcessIntervalOccurrenceList must be called before this overload.
            InitialIntervalsList = session.OccurrenceListToProcessTickIntervalList(this._ProcessOccurrenceList);
            return LaunchShell(Processor, session, InitialIntervalsList, ActiveIntervalMode, Options, ProgressControl);
        }

        public bool Launch(DataProcessor Processor, Session session, List<ProcessTickInterval> InitialIntervalList, IntervalMode ActiveIntervalMode = IntervalMode.Collapsed,
            ProgressOptions Options = ProgressOptions.VisualProgressAuto, IProgressAffordable ProgressControl = null)
        {
            return LaunchShell(Processor, session, InitialIntervalList, ActiveIntervalMode, Options, ProgressControl);
        }
        #endregion

        #region SHELL
        /// <summary>
        /// Sets every run field before ProcessInShell is called, because the processing steps read
        /// them instead of taking parameters. On success it copies the results into the out* fields
        /// and SessionPar and returns ProcessInShell's result.
        /// </summary>
        bool LaunchShell(DataProcessor Processor, Session session, List<ProcessTickInterval> ProcessIntervalList, IntervalMode ActiveIntervalMode = IntervalMode.Collapsed,
            ProgressOptions Options = ProgressOptions.VisualProgressAuto, IProgressAffordable ProgressControl = null)
        {
            this.IsRunning = true;
            this.ActiveProcessor = Processor;
            this.session = session;
            // A processor's resources are linked before any other setup; a null processor skips
            // this call.
            if (ActiveProcessor != null)
                ActiveProcessor.LinkResource();
            this.ProcessIntervalList = ProcessIntervalList;
            this.ActiveIntervalMode = ActiveIntervalMode;
            this.Options = Options;
            this.ProgressControl = ProgressControl;
            
            // Only a SegmentedDataProcessor receives chunking: it gets a Clone of the manager's
            // chunking, or null when none has been set up.
            SegmentedDataProcessor sdp = Processor as SegmentedDataProcessor;
            if (sdp != null)
            {
                if (this.chunking != null)
                    sdp.Chunking = this.chunking.Clone() as IntervalChunking;
                else
                    sdp.Chunking = null;
            }

            // An input-receiving session makes CheckConditions switch the interval mode to
            // Logical, overriding the mode passed in.
            OnlineMode = session.Parameters.Inputing;
            bool RetVal = ProcessInShell();
            if (RetVal)
            {
                this.outProcessor = Processor;
                outInitialProcessIntervalList = ProcessIntervalList;
                // activeIntervalList is the list that PrepareTickIntervals built with
                // ProcessTickIntervals during this run.
                outIntervalList = activeIntervalList;
                SetOutLengthes(outIntervalList);

                // Reset first so that Chunking returns null after a run whose processor had no
                // chunking.
                this.outChunking = null;
                if (sdp != null)
                {
                    if (sdp.Chunking != null)
                        outChunking = sdp.Chunking.Clone() as IntervalChunking;
                }


                // The manager's own chunking also takes the processor's chunking after the run, so
                // whatever the processor changed in it carries over to the next launch.
                sdp = Processor as SegmentedDataProcessor;
                if (sdp != null)
                {
                    if (sdp.Chunking != null)
                        chunking = sdp.Chunking.Clone() as IntervalChunking;
                    else
                        chunking = null;
                }


                // The montage control sum is always recorded; speed, gain, filter cut-offs, notch
                // and FIR settings are filled in only when the active view has a master lead
                // group.
                SessionPar = new ProcessedSessionParameters();
                this.SessionPar.MontageConrolSum = session.ActiveView.GetControlSum();
                LeadGroup LG = session.ActiveView.GroupManager.GetMasterGroup();
                if (LG != null)
                {
                    this.SessionPar.MontageCompactFileName = ((LibraryItem)session.View).Parameters.CompactFileName;
                    this.SessionPar.SpeedCode = session.Parameters.SpeedCode;
                    this.SessionPar.Gain = LG.Gain;
                    this.SessionPar.HighCut = LG.HighCut;
                    this.SessionPar.LowCut = LG.LowCut;
                    this.SessionPar.Notch = LG.Notch;
                    this.SessionPar.FirSpec = session.Parameters.FirSpec;
                }
            }
           
            this.IsRunning = false;
            return RetVal;
        }
        #endregion

        #endregion

        #region PROCESS RESULT
        /// <summary>
        /// Null until the first successful launch.
        /// </summary>
        public ProcessedSessionParameters SessionPar { get; private set; }
        public DataProcessor Processor { get { return outProcessor; } }
        /// <summary>
        /// The setter lets a caller replace the requested list; GetTimeIntervalDescription returns
        /// "-" while it is null.
        /// </summary>
        public List<ProcessTickInterval> InitialProcessIntervalList 
        { 
            get { 
                return outInitialProcessIntervalList; 
            }
            set 
            {
                outInitialProcessIntervalList = value;
            }
        }
        public List<TickInterval> IntervalList { get { return outIntervalList; } }
        public long IntervalsProcessedLength { get { return outIntervalsProcessedLength; } }
        public long IntervalsDiscardedLength { get { return outIntervalsDiscardedLength; } }
        public long IntervalsArtifactedLength { get { return outIntervalsArtifactedLength; } }
        public long IntervalsTotalLength { get { return outIntervalsTotalLength; } }

        public IntervalChunking Chunking { get { return outChunking; } }
        #endregion

        #region POST PROCESS OPERATIONS
        #region OUT LENGTHS
        /// <summary>
        /// Sums the four totals over the result intervals and starts from zero, so a null list
        /// leaves them all 0. Example: Length 1000, DiscardedLength 100, ExpandedLength 1200,
        /// CollapsedLength 1000 adds 1200 to total, 100 to discarded, 900 to processed and 200 to
        /// artifacted.
        /// </summary>
        void SetOutLengthes(List<TickInterval> IntList)
        {
            this.outIntervalsProcessedLength = 0;
            this.outIntervalsDiscardedLength = 0;
            this.outIntervalsArtifactedLength = 0;
            this.outIntervalsTotalLength = 0;
            if (IntList != null)
                foreach (TickInterval interval in IntList)
                {
                    outIntervalsTotalLength += interval.ExpandedLength;
                    outIntervalsDiscardedLength += interval.DiscardedLength;
                    outIntervalsProcessedLength += interval.Length - interval.DiscardedLength;
                    outIntervalsArtifactedLength += interval.ExpandedLength - interval.CollapsedLength;
                }
        }
        #endregion

        #region MANUAL SPECIFY OUT INTERVALS
        /// <summary>
        /// Publishes a result for one interval without running a processor. It leaves outProcessor,
        /// SessionPar and chunking untouched. If the interval's state in Mode is not Ok, the
        /// published list is empty and every length total is 0.
        /// </summary>
        public void SetProcessIntervalExplicit(Session session, ProcessTickInterval ProcInterval, IntervalMode Mode)
        {
            List<ProcessTickInterval> ProcIntervalList = new List<ProcessTickInterval>();
            ProcIntervalList.Add(ProcInterval);
            outInitialProcessIntervalList = ProcIntervalList;

            List<TickInterval> IntervalList = new List<TickInterval>();
            foreach (ProcessTickInterval ProcInt in ProcIntervalList)
            {
                ProcessIntervalState state = ProcInt.GetIntervalState(Mode);
                if (state == ProcessIntervalState.Ok)
                {
                    // The collapsed length and bounds are taken in the requested Mode, while the
                    // expanded length and offsets always come from Output mode.
                    long ExpandedLength = ProcInt.GetLength(IntervalMode.Output).Value;
                    long Length = ProcInt.GetLength(Mode).Value;
                    long Start = ProcInt.GetStart(Mode).Value;
                    long Stop = ProcInt.GetStop(Mode).Value;
                    TickInterval Interval = new TickInterval(Start, Stop);
                    Interval.ExpandedOffsetStart = ProcInt.GetStart(IntervalMode.Output).Value;
                    Interval.ExpandedOffsetStop = ProcInt.GetStop(IntervalMode.Output).Value;
                    Interval.ExpandedLength = ExpandedLength;
                    Interval.CollapsedLength = Length;
                    IntervalList.Add(Interval);
                }
            }
            outIntervalList = IntervalList;
            SetOutLengthes(IntervalList);
        }
        #endregion
        #endregion

        #region PROTECTED

        #region WORKER ROUTINE

        /// <summary>
        /// The processor's chunking as it stood after the last successful launch; the Chunking
        /// property exposes it.
        /// </summary>
        private Ralvidor.CommonData.IntervalChunking outChunking;

        #region PREPROCESS OPERATIONS

        /// <summary>
        /// The chunking settings handed to the next launch; it stays null until InitializeChunking_
        /// runs.
        /// </summary>
        private Ralvidor.CommonData.IntervalChunking chunking;

        /// <summary>
        /// Creates the chunking object once. Every call repopulates the mode list and sets
        /// Isolated, but InitialModeIndex is applied only on creation. The index is clamped into
        /// the list range: with 3 modes, 5 becomes 2 and -1 becomes 0. With an empty list, the
        /// second clamp leaves the index at -1.
        /// </summary>
        public void InitializeChunking_(ChunkingModeList ModeList, int InitialModeIndex = 0, bool Isolated = true)
        {
            bool Created = false;
            if (chunking == null)
            {
                chunking = new IntervalChunking();
                Created = true;
            }
            if (chunking != null)
            {
                chunking.ModeList.PopulateList(ModeList);
                chunking.Isolated = Isolated;
                if (Created)
                {
                    chunking.ModeList.Index = InitialModeIndex;
                    if (chunking.ModeList.Index < 0)
                        chunking.ModeList.Index = 0;
                    if (chunking.ModeList.Index >= chunking.ModeList.Count)
                        chunking.ModeList.Index = chunking.ModeList.Count - 1;
                }
            }
        }

        /// <summary>
        /// Selects the mode by its length in seconds. The chunking field is dereferenced without a
        /// check, so InitializeChunking_ must have run first.
        /// </summary>
        public void AdoptIntervalChunkingMode(ChunkingMode mode)
        {
            chunking.ModeList.SetIndex(mode.Seconds);
        }

        /// <summary>
        /// Without chunking, reads return 0 and writes are ignored.
        /// </summary>
        public int ChunkIndex
        {
            get
            {
                if (chunking != null)
                    return chunking.ChunkIndex;
                return 0;
            }
            set
            {
                if (chunking != null)
                    chunking.ChunkIndex = value;
            }
        }

        #region TICK INTERVAL PROCESSING 

        private List<TickInterval> activeIntervalList;



        /// <summary>
        /// First pass: each requested interval is judged in Output mode, and accepted ones are
        /// clamped to 0..TotalExpandedSampleCountMax. The accepted intervals are then sorted and
        /// compacted. Each compacted span is rebuilt as a ProcessTickInterval so its bounds can be
        /// read both in IntervalMode and in Output mode. The method returns the resulting
        /// TickIntervals, or null with ErrorCode set; ErrorCode stays NOERROR only on success.
        /// </summary>
        public static List<TickInterval> ProcessTickIntervals(Session session, List<ProcessTickInterval> ProcIntervalList,  IntervalMode IntervalMode, bool CoincideIntervalAllowed, ref EEG9ErrorCode ErrorCode)
        {
            ErrorCode = EEG9ErrorCode.NOERROR;
            List<TickInterval> PreIntervalList = null;
            bool BreechPossible = false;
            bool FatalError = false;
            List<TickInterval> activesIntervalsList = null;

            // Counts the requested intervals, not the accepted ones; it only chooses between the
            // plural and singular collapsed error codes.
            bool SeveralIntervalsSpecified = ProcIntervalList.Count > 1;

            foreach (ProcessTickInterval ActiveNoError in ProcIntervalList)
            {
                ProcessIntervalState IntervalState = ActiveNoError.GetIntervalState(IntervalMode.Output);

                // An Ok interval is always accepted. A NullLength interval is accepted only when
                // coinciding intervals are allowed.
                bool Proceed = IntervalState == ProcessIntervalState.Ok;
                if (!Proceed)
                    if (CoincideIntervalAllowed)
                        if (IntervalState == ProcessIntervalState.NullLength)
                            Proceed = true;

                if (Proceed)
                {
                    long? IntervalStart = ActiveNoError.GetStart(IntervalMode.Output);
                    long? IntervalStop = ActiveNoError.GetStop(IntervalMode.Output);
                    if (IntervalStart.HasValue && IntervalStop.HasValue)
                    {
                        if (activesIntervalsList == null)
                            activesIntervalsList = new List<TickInterval>();
                        long CurrentIntStart = IntervalStart.Value;
                        long CurrentIntStop = IntervalStop.Value;
                        // Example: start -50 with stop beyond the session maximum becomes 0 to
                        // TotalExpandedSampleCountMax.
                        if (CurrentIntStart < 0)
                            CurrentIntStart = 0;
                        if (CurrentIntStop > session.Parameters.TotalExpandedSampleCountMax)
                            CurrentIntStop = session.Parameters.TotalExpandedSampleCountMax;
                        TickInterval new_Actor = new TickInterval(CurrentIntStart, CurrentIntStop);
                        new_Actor.ExpandedOffsetStart = CurrentIntStart;

                        activesIntervalsList.Add(new_Actor);

                    }
                }
                else if (IntervalState == ProcessIntervalState.Overlap)
                    BreechPossible = true;
                else if (IntervalState == ProcessIntervalState.Discord)
                    FatalError = true;
            }
            PreIntervalList = null;
            if (activesIntervalsList != null)
            {
                // Sorting uses TickInterval's own comparison, and only the
                // NotOverlapedIntervalsList that Compact fills is used from here on.
                activesIntervalsList.Sort();

                List<TickInterval> NotOverlapedIntervalsList = null;
                TickIntervalList.Compact(activesIntervalsList, ref NotOverlapedIntervalsList);

                IntervalMode InMode = IntervalMode;
                long TotalLength = 0;
                long TotalLengthPostArtifacted = 0;

                foreach (TickInterval InputInterval in NotOverlapedIntervalsList)
                {
                    // The expanded offsets are set first, and UpdateOffsets derives the positions
                    // in the other modes from them.
                    ProcessTickInterval active = new ProcessTickInterval(session);
                    active.SetExpandedOffsets(InputInterval.Start, InputInterval.Stop);
                    active.UpdateOffsets();
                    
                    long? ActualIntervalStart = active.GetStart(InMode);
                    long? ActualIntervalStop = active.GetStop(InMode);
                    long? ActualIntervalLength = active.GetLength(InMode);
                    long? ActualIntervalLengthExpanded = active.GetLength(IntervalMode.Output);

                    long? IntervalExpandedStart = active.GetStart(IntervalMode.Output);
                    long? IntervalExpandedStop = active.GetStop(IntervalMode.Output);
                    long? IntervalExpandedLength = active.GetLength(IntervalMode.Output);


                    // Any missing edge aborts the whole call with INTERVAL_ERROR and a debug
                    // message box. A span whose length in InMode is 0 is dropped unless coinciding
                    // intervals are allowed.
                    if (ActualIntervalStart != null && ActualIntervalStop != null && ActualIntervalLength != null && ActualIntervalLengthExpanded != null)
                    {
                        if (ActualIntervalLength > 0 || CoincideIntervalAllowed)
                        {
                            if (PreIntervalList == null)
                                PreIntervalList = new List<TickInterval>();
                            TickInterval interval = new TickInterval(ActualIntervalStart.Value, ActualIntervalStop.Value);
                            interval.ExpandedOffsetStart = IntervalExpandedStart.Value;
                            interval.ExpandedOffsetStop = IntervalExpandedStop.Value;
                            interval.ExpandedLength = IntervalExpandedLength.Value;
                            interval.CollapsedLength = ActualIntervalLength.Value;
                            // TotalLength sums expanded lengths and TotalLengthPostArtifacted sums
                            // lengths in InMode; the checks below use both totals.
                            TotalLength += interval.ExpandedLength;
                            TotalLengthPostArtifacted += interval.CollapsedLength;
                            PreIntervalList.Add(interval);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("DEBUG: Interval error. Edge does not exist");
                        ErrorCode = EEG9ErrorCode.INTERVAL_ERROR;
                        return null;
                    }

                }

                // Example: a single interval with expanded length 500 but length 0 in InMode is
                // dropped above, so both totals stay 0 and the result is INTERVAL_COLLAPSED.
                if (!CoincideIntervalAllowed)
                {
                    if (SeveralIntervalsSpecified)
                    {
                        if (TotalLengthPostArtifacted == 0 || TotalLength == 0)
                        {
                            ErrorCode = EEG9ErrorCode.INTERVALS_COLLAPSED;
                            return null;
                        }
                    }
                    else
                    {
                        if (TotalLengthPostArtifacted == 0)
                        {
                            ErrorCode = EEG9ErrorCode.INTERVAL_COLLAPSED;
                            return null;
                        }
                        else if (TotalLength == 0)
                        {
                            ErrorCode = EEG9ErrorCode.INTERVAL_ERROR;
                            return null;
                        }
                    }
                }

            }
            else
            {
                // No interval passed the first pass.
                if (FatalError)
                {
                    ErrorCode = EEG9ErrorCode.INTERVALS_DISCORD;
                    return null;
                }
                else
                {
                    ErrorCode = EEG9ErrorCode.INTERVAL_ERROR;
                    return null;
                }
            }
            // Reached only if no span was added to the result.
            if (PreIntervalList == null)
            {
                ErrorCode = EEG9ErrorCode.INTERVAL_ERROR;
                return null;
            }
            else
                return PreIntervalList;
        }
        #endregion

        /// <summary>
        /// Error codes are written straight into the processor's ErrorCode through the ref
        /// argument. Because the list comes out sorted, the first Start and the last Stop give the
        /// processor the full extent of the run.
        /// </summary>
        void PrepareTickIntervals()
        {
            activeIntervalList = ProcessTickIntervals(session, ProcessIntervalList, ActiveIntervalMode, CoincideIntervalAllowed, ref this.ActiveProcessor.ErrorCode);
            this.ActiveProcessor.ErrorMessage = "";

            if (activeIntervalList != null && activeIntervalList.Count > 0)
            {
                int index = activeIntervalList.Count - 1;
                ActiveProcessor.SetEntireIntervalOffsets(activeIntervalList[0].Start, activeIntervalList[index].Stop);
            }
            
        }
        #endregion

        /// <summary>
        /// Returns false and leaves the reason in the processor's ErrorCode. ActiveProcessor must
        /// already be set, as LaunchShell does.
        /// </summary>
        public bool CheckConditions()
        {
            if (session == null)
            {
                ActiveProcessor.ErrorCode = EEG9ErrorCode.INVALID_INTERVAL;
                ActiveProcessor.ErrorMessage = "";
                return false;
            }
            if (OnlineMode)
                ActiveIntervalMode = IntervalMode.Logical;

            ReservedFirSpecCompactFileName = session.Parameters.FirSpecCompactFileName;
            ReservedFirSpec = session.Parameters.FirSpec;

            // Wrappers are created only after PrepareEnvironment; any error code from
            // CreateProcessWrappersList stops the run.
            ActiveProcessor.PrepareEnvironment();
            ChannelDataProcessor cdp = ActiveProcessor as ChannelDataProcessor;
            if (cdp != null)
            {
                cdp.CreateProcessWrappersList();
                if (cdp.ErrorCode != EEG9ErrorCode.NOERROR)
                    return false;
            }

            return true;
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns "-" when there is no result, "" when the session is null, and "" when no
        /// interval was produced from several requested ones. A single requested interval that
        /// produced nothing is shown by its collapsed bounds. One result interval shows the
        /// processed length with its expanded bounds in brackets, or just the bounds when that
        /// length is 0. Several result intervals show the processed length and the interval count.
        /// </summary>
        public string GetTimeIntervalDescription(Session _session)
        {
            if (InitialProcessIntervalList == null)
                return "-";
            if (_session == null)
                return "";
            if (IntervalList == null)
                return "-";

            ShowTimeOptions TimeShowOptions = ShowTimeOptions.ShowDecimal | ShowTimeOptions.Compact;
            // The processed length is the sum of Length minus DiscardedLength over the result
            // intervals.
            double src_secLength = _session.Parameters.TicksToSeconds(IntervalsProcessedLength);
            StringBuilder sb = new StringBuilder();
            if (IntervalList.Count == 0)
            {
                if (InitialProcessIntervalList.Count == 1)
                {
                    ProcessTickInterval gab = InitialProcessIntervalList[0];
                    long? IntervalStart = gab.GetStart(IntervalMode.Collapsed);
                    long? IntervalStop = gab.GetStop(IntervalMode.Collapsed);
                    double? desired_secStart = null;
                    double? desired_secStop = null;
                    if (IntervalStart.HasValue)
                        desired_secStart = _session.Parameters.TicksToSeconds(IntervalStart.Value);
                    if (IntervalStop.HasValue)
                        desired_secStop = _session.Parameters.TicksToSeconds(IntervalStop.Value);

                    string IntervalStr = CommonProc.ShowTimeInterval(desired_secStart, desired_secStop, true, false, ref TimeShowOptions);
                    sb.AppendFormat("{0}", IntervalStr);
                }
            }
            else if (IntervalList.Count == 1)
            {
                TickInterval gab = IntervalList[0];
                // The bounds shown are the expanded (Output) offsets, not the interval's own Start
                // and Stop.
                long? IntervalStart = gab.ExpandedOffsetStart;
                long? IntervalStop = gab.ExpandedOffsetStop;
                double? desired_secStart = null;
                double? desired_secStop = null;
                if (IntervalStart.HasValue)
                    desired_secStart = _session.Parameters.TicksToSeconds(IntervalStart.Value);
                if (IntervalStop.HasValue)
                    desired_secStop = _session.Parameters.TicksToSeconds(IntervalStop.Value);

                if (src_secLength != 0)
                {
                    sb.AppendFormat("{0}", CommonProc.ShowTimeOffset(src_secLength, TimeShowOptions, ShowTimeMode.Seconds, true, false));
                    string IntervalStr = CommonProc.ShowTimeInterval(desired_secStart, desired_secStop, true, false, ref TimeShowOptions);
                    sb.AppendFormat(" ({0})", IntervalStr);
                }
                else
                {
                    string IntervalStr = CommonProc.ShowTimeInterval(desired_secStart, desired_secStop, true, false, ref TimeShowOptions);
                    sb.AppendFormat("{0}", IntervalStr);
                }
                
                
            }
            else if (IntervalList.Count > 1)
            {
                sb.AppendFormat("{0}", CommonProc.ShowTimeOffset(src_secLength, TimeShowOptions, ShowTimeMode.Seconds, true, false));
                // Picks the plural form from the last digit: 1 uses the first form, 2 to 4 the
                // second, anything else the third; 11 to 14 (by the last two digits) use the third.
                // For example 21 uses the first form, 5 and 12 the third.
                int k = IntervalList.Count % 10;
                int k100 = IntervalList.Count % 100;
                string prop = "";
                if (k == 1 && k100 != 11)
                    prop = Strings.Processing_ProcessInterval1;
                else if ((k == 2 || k == 3 || k == 4) && (k100 < 12 || k100 > 14))
                    prop = Strings.Processing_ProcessInterval2;
                else
                    prop = Strings.Processing_ProcessInterval3;
                // Example: three intervals give the processed length followed by " (3 " plus the
                // second plural form and ")".
                sb.AppendFormat(" ({0} {1})", IntervalList.Count, prop);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns an empty string when there is no session or no affected occurrence. One
        /// occurrence gives the single-probe label followed by its trimmed text in quotes; more
        /// than one gives only the several-probes label.
        /// </summary>
        public static string GetProbesDescription(Session session, List<ProcessTickInterval> list)
        {
            StringBuilder sb = new StringBuilder();
            
            List<Occurrence> AffectedOccurrences = new List<Occurrence>();
            if (session != null)
                AffectedOccurrences = session.Depository.GetAffectedProbesList(list, false);
            if (AffectedOccurrences.Count > 0)
            {
                if (AffectedOccurrences.Count == 1)
                {
                    sb.Append(Strings.Processing_SingleProbe);
                    sb.AppendFormat(" \"{0}\"", ((Occurrence)AffectedOccurrences[0]).ToString().Trim());
                }
                else
                    sb.Append(Strings.Processing_SeveralProbes);
            }
            return sb.ToString();
        }
    }
}
