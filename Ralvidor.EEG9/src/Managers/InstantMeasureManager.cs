/*
 * Decides, for the session being captured by the device or shown in the active document window,
 * whether the combined measures over the marker interval must be recalculated, kept from the
 * previous run or discarded, then runs the calculation and tells linked clients. Offline, callers
 * drive it through UpdateRecalculateConditions. While data is being input, OnEventTranslatedData
 * counts new ticks and, once a step of ShredStepMilliseconds worth of samples has arrived, runs
 * the same CheckAndCalculateCombineMeasures on the captured SynchronizationContext and then fires
 * UpdateValues. Each run rebuilds the state flag word from global, interval and channel checks,
 * compares intervals and filter check codes with those remembered from the last successful run,
 * and stores the outcome in Result. Reset sets up the tick accumulator and feedback for input, and
 * the static formatters turn state flags into short codes and localized messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

using Strings = Ralvidor.EEG9.Properties.Strings;


namespace Ralvidor.EEG9.Managers
{
    public class InstantMeasureManager
    {
        public bool DebugMessages = false;
 
        /// <summary>
        /// Used by ResetFeedback and GetSession; Destroy sets it to null.
        /// </summary>
        DocumentForm docForm = null;  // owner - parent form
        /// <summary>
        /// Data source of the active view. CheckGlobalConditions sets it on each calculation run,
        /// the start of CheckAndCalculateCombineMeasures clears it, and unbinding the session
        /// clears it too. CheckIntervalConditions asks it whether marker ticks are present.
        /// </summary>
        DataSource dataSource = null;

        /// <summary>
        /// Options and channel mode of the last successful calculation, with Forced stripped.
        /// CheckAndCalculateCombineMeasures compares them with the current ones to decide whether
        /// the previous result still covers the same window, and resets them on Error or Discard.
        /// </summary>
        private InstantRecalculateOptions _resultCalcOptions = InstantRecalculateOptions.None;
        private CombineChannelProcessingMode _resultChannelProcMode = CombineChannelProcessingMode.Unknown;

        /// <summary>
        /// Outcome of the last run: OK after a successful calculation, Keep when the previous
        /// result was retained, Error when the calculation failed, Discard when the conditions
        /// ruled calculation out. It is Unknown while a run is in progress.
        /// </summary>
        private InstantRecalculateResult _calcResult = InstantRecalculateResult.Unknown;
        public InstantRecalculateResult Result
        {
            get
            {
                return _calcResult;
            }
        }

        private bool StandardRecalculateMode_;

        /// <summary>
        /// Captured from the constructing thread. ProcessTranslatedData sends the calculation to
        /// this context synchronously, so the manager has to be constructed on the thread that
        /// should run the calculations.
        /// </summary>
        public SynchronizationContext SyncContext { get; private set; }

        /// <summary>
        /// Layout parameters handed to LinkMan.PopulateDataIndependent after a successful
        /// calculation and by PopulateDataIndependent.
        /// </summary>
        public WindowLayoutParameters WindowPar { get; private set; }
        /// <summary>
        /// Works on the result of Clone for procType, so the value-mode overrides below stay with
        /// this manager. Unless the alternate mode is power/amplitude related it becomes Absolute.
        /// Combine3D always ends with Absolute and palette super-normalization, whatever the first
        /// rule chose.
        /// </summary>
        internal InstantMeasureManager(DocumentForm docForm, ProcessingType procType)
        {
            WindowPar = Config.Data.ProcAppearPar.GetWindowLayoutParameters(procType, true).Clone() as WindowLayoutParameters;
            if (!WindowPar.AlternateValueMode.IsPowerAmpRelated())
            {
                WindowPar.AlternateValueMode = Ralvidor.Parameters.GlobalValueProcessingMode.Absolute;
            }

            if (procType == ProcessingType.Combine3D)
            {
                WindowPar.AlternateValueMode = Ralvidor.Parameters.GlobalValueProcessingMode.Absolute;
                WindowPar.ValueNormMode = Ralvidor.Parameters.NormalizationMode.PaletteSuperNormalized;
            }


            this.docForm = docForm;
            this.SyncContext = SynchronizationContext.Current;
        }
        /// <summary>
        /// Unbinds the session through CheckSession(null), which clears the data source and link
        /// list and destroys the feedback manager, then releases the owning form.
        /// </summary>
        public void Destroy()
        {
            CheckSession(null);
            docForm = null;
        }

        // ========== Practical interface ========== //

        /// <summary>
        /// Global evaluation state of manager
        /// </summary>
        private InstantMeasureState state = InstantMeasureState.NoSession;
        /// <summary>
        /// Flag word rebuilt on every calculation run: it is reset to OK and each check ORs in its
        /// problem bits, which are grouped by the Global, Interval, Channel, Markers and Map masks.
        /// UpdateRecalculateConditions overwrites it with NoSession or OK when it does not run a
        /// calculation.
        /// </summary>
        public InstantMeasureState State {
            get 
            {
                return state;
            }
        }
        
        /// <summary>
        /// Session the manager currently works on; it is set only through CheckSession.
        /// </summary>
        public Session BoundSession { get; private set; }
        /// <summary>
        /// Binds _session and reports whether it is the one already bound, by comparing GetHashCode
        /// values. Two nulls count as the same; null against a session, in either order, counts as
        /// different. The binding is replaced in every case. Unbinding also drops the data source,
        /// clears LinkMan and destroys FeedbackMan, while leaving the FeedbackMan reference set.
        /// </summary>
        private bool CheckSession(Session _session)
        {
            bool SessionTheSame = true;
            if (this.BoundSession != null)
            {
                if (_session == null)
                {                    
                    SessionTheSame = false;
                }
                else
                {
                    int hashold = this.BoundSession.GetHashCode();
                    SessionTheSame = (hashold == _session.GetHashCode());
                }
            }
            else
            {
                if (_session != null)
                {                    
                    SessionTheSame = false;
                }
            }

            // Assigned even when the result is "the same", so the newest instance is the one bound
            // afterwards.
            BoundSession = _session;
            if (BoundSession == null)
            {
                dataSource = null;
                LinkMan.ClearProcessingLinkList();

                if (FeedbackMan != null)
                {
                    FeedbackMan.Destroy();
                }
            }

            return SessionTheSame;
        }

        /// <summary>
        /// Public form of CheckSession(null); the returned comparison is ignored.
        /// </summary>
        public void UnlinkSession()
        {
            CheckSession(null);
        }

        /// <summary>
        /// Interval taken before any edge is cleared: the session's marker interval, or the
        /// trailing input window while inputting. Set by CheckIntervalConditions.
        /// </summary>
        public ProcessTickInterval SourceProcInterval { get; private set; }
        /// <summary>
        /// Interval actually handed to the calculation: a copy of SourceProcInterval with absent or
        /// inaccessible edges cleared. It is restored to the previous value on Keep and set to null
        /// on Error or Discard.
        /// </summary>
        public ProcessTickInterval ResultCalcProcInterval { get; private set; }

        /// <summary>
        /// Channel picked by CheckChannelConditions; cleared at the start of each calculation run.
        /// </summary>
        public ViewCompositeChannel ViewChannel { get; private set; }
        
        /// <summary>
        /// Processing links rebuilt from the processor after every calculation run and cleared when
        /// the session is unbound.
        /// </summary>
        public ProcessingLinkManagerLight LinkMan = new ProcessingLinkManagerLight();

        public int LastUpdateValuesSecond = -1;

        /// <summary>
        /// Result of comparing the previous ResultCalcProcInterval with the new one. TheSameButNull
        /// means both are null; Different also covers the case where only one of them is null.
        /// </summary>
        enum IntervalCompareResult
        {
            TheSame,
            TheSameButNull,
            Different,
        }

        /// <summary>
        /// Created lazily by CheckGlobalConditions and dropped by Reset, so the next run starts
        /// with a new processing manager. Its Processor holds the calculator whose results
        /// GetMsrSet and the link list read.
        /// </summary>
        public DataProcessManager ProcessMan { get; private set; }
        /// <summary>
        /// Offers a forced run when the last normal run left an edge inaccessible. Computed at the
        /// end of CheckAndCalculateCombineMeasures.
        /// </summary>
        public bool ForcedRecalculateAllowed { get; private set; }
        /// <summary>
        /// Filter check codes of the last successful calculation. They are -1 until then, so the
        /// first run sees a mismatch and flags Refiltered unless a sum happens to equal -1.
        /// </summary>
        private int _resultComplexFilterCheckCode = -1;
        private int _resultFirFilterCheckCode = -1;


        // ========== Procedures ========== //
        private bool CheckGlobalConditions()
        {
            // Created before any early return, because CheckAndCalculateCombineMeasures reads
            // ProcessMan.Processor after every run, whatever the checks found.
            if (ProcessMan == null)
            {
                ProcessMan = new DataProcessManager();
            }

            // Each failure ORs one global bit into state and returns false. Later checks skip
            // their work while any GlobalMask bit is set.
            if (BoundSession == null)
            {
                state |= InstantMeasureState.NoSession;

                if (DebugMessages)
                {
                }

                return false;
            }
            else
            {
                bool AnalyzeMode = BoundSession.Input.State == ProcessingSecureState.InputSuccessfullyFinished;
                if (BoundSession.IsReview)
                {
                    AnalyzeMode = true;
                }

                // A session without recorded samples is rejected only when it is not inputting; an
                // input session may still be empty.
                bool dataexisted = (BoundSession.Parameters.TotalCollapsedSampleCountMax > 0);
                if (!BoundSession.Parameters.Inputing && !dataexisted)
                {
                    state |= InstantMeasureState.NoData;
                    if (DebugMessages)
                    {
                    }
                    return false;
                }

                bool valid = (BoundSession.Parameters.ValidChannelCount > 0);
                if (!valid)
                {
                    state |= InstantMeasureState.NoValidChannels;
                    if (DebugMessages)
                    {
                    }
                    return false;
                }

                // CheckIntervalConditions later asks this data source whether the marker ticks are
                // present.
                this.dataSource = BoundSession.ActiveView.GetDataRelatedDataSource();
                if (this.dataSource == null)
                {
                    state |= InstantMeasureState.NoDataSource;
                    if (DebugMessages)
                    {
                    }
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Fills SourceProcInterval and ResultCalcProcInterval and ORs interval flags into state.
        /// IgnoreAccessible skips the test that marker ticks lie in the data source. Returns true
        /// whenever a source interval exists, even when its edges were cleared. Returns false when
        /// none exists, or when the markers are missing or swallowed; in those cases
        /// ResultCalcProcInterval stays null.
        /// </summary>
        private bool CheckIntervalConditions(bool IgnoreAccessible, int InputLength)
        {            
            ResultCalcProcInterval = null; 
            if ((this.state & InstantMeasureState.GlobalMask) == 0)
            {
                // While inputting, the interval trails the newest processed tick instead of
                // following the markers.
                if (BoundSession.Parameters.Inputing)
                {
                    ProcessTickInterval procint = new ProcessTickInterval(BoundSession);

                    // Example: InstantTotalTickCount 1000 and InputLength 250 give the window
                    // 750..1000. An InputLength of 1200 would clamp the start to 0.
                    long stoploc = this.InstantTotalTickCount;
                    long startloc = stoploc;
                    long stopfound = stoploc;
                    long startfound = startloc - InputLength;
                    if (startfound < 0)
                    {
                        startfound = 0;
                    }
                    // The same start and stop are passed for each of the three start/stop pairs
                    // the call takes.
                    procint.OverrideParameters(startfound, stoploc, startfound, stopfound, startfound, stopfound);
                    this.SourceProcInterval = procint;
                }
                else
                {
                    // Offline, the markers define the interval. A null result means none could be
                    // built, and the check fails.
                    this.SourceProcInterval = BoundSession.GetProcessIntervalForMarkers(true);
                }
                if (this.SourceProcInterval == null)
                {
                    return false;
                }

                // A missing or swallowed marker pair ends the check with no result interval.
                // Coinciding markers are only flagged, and processing continues.
                ProcessIntervalState intstate = this.SourceProcInterval.GetIntervalState(IntervalMode.Processing);
                if (intstate == ProcessIntervalState.NoBothMarkers)
                {
                    this.state |= InstantMeasureState.NoBothMarkers;
                    return false;
                }
                else if (intstate == ProcessIntervalState.LocationsCollision)
                {
                    this.state |= InstantMeasureState.MarkersSwallowed;
                    return false;
                }
                else if (intstate == ProcessIntervalState.MarkersCoincide)
                {
                    this.state |= InstantMeasureState.MarkersCoincide;
                }


                // The processing manager receives the full source interval before any edge is
                // tested.
                ProcessMan.SetProcessIntervalExplicit(BoundSession, this.SourceProcInterval, IntervalMode.Processing);

                long? start = this.SourceProcInterval.GetStart(IntervalMode.Processing);
                bool validleft = false;
                // Accessibility is tested only when not ignored, so in forced or online runs
                // NoLeftMarkerAccessible and NoRightMarkerAccessible are never set here.
                if (start.HasValue)
                {
                    if (!IgnoreAccessible)
                    {
                        if (this.dataSource.IsTickHere(start.Value))
                        {
                            validleft = true;
                        }
                        if (!validleft)
                        {
                            this.state |= InstantMeasureState.NoLeftMarkerAccessible;
                        }
                    }
                }
                else
                {
                    this.state |= InstantMeasureState.NoLeftMarker;
                }


                long? stop = this.SourceProcInterval.GetStop(IntervalMode.Processing);
                bool validright = false;
                if (stop.HasValue)
                {
                    if (!IgnoreAccessible)
                    {
                        if (this.dataSource.IsTickHere(stop.Value))
                        {
                            validright = true;
                        }
                        if (!validright)
                        {
                            this.state |= InstantMeasureState.NoRightMarkerAccessible;
                        }
                    }
                }
                else
                {
                    this.state |= InstantMeasureState.NoRightMarker;
                }
            }

            // Builds the calculation interval from a clone of the source, clearing each edge that
            // the state flags report as inaccessible or unavailable.
            ProcessTickInterval proctick = null;
            if (this.SourceProcInterval != null)
            {
                proctick = this.SourceProcInterval.Clone() as ProcessTickInterval;
                // Example: with both markers available, left accessible and right not, only the
                // start is kept; with neither accessible, both edges are cleared.
                if (this.state.LeftAvailable() && this.state.RightAvailable())
                {
                    if (!this.state.LeftAccessible() || !this.state.RightAccessible())
                    {
                        if (!this.state.LeftAccessible() && !this.state.RightAccessible())
                        {
                            if (DebugMessages)
                            {
                            }
                            proctick.ClearStop();
                            proctick.ClearStart();
                        }
                        else if (this.state.LeftAccessible() && !this.state.RightAccessible())
                        {
                            if (DebugMessages)
                            {
                            }
                            proctick.ClearStop();
                        }
                        else if (!this.state.LeftAccessible() && this.state.RightAccessible())
                        {
                            if (DebugMessages)
                            {
                            }
                            proctick.ClearStart();
                        }

                    }    
                }
                else if (!this.state.LeftAvailable() && !this.state.RightAvailable())
                {
                    if (DebugMessages)
                    {
                    }
                    proctick.ClearStop();
                    proctick.ClearStart();
                }
                else if (this.state.LeftAvailable() && !this.state.RightAvailable())
                {
                    // Only the left marker is available: its edge is cleared when the data source
                    // lacks it.
                    if (!this.state.LeftAccessible())
                    {
                        if (DebugMessages)
                        {
                        }
                        proctick.ClearStart();
                    }
                }
                else if (!this.state.LeftAvailable() && this.state.RightAvailable())
                {
                    // Only the right marker is available: its edge is cleared when the data source
                    // lacks it.
                    if (!this.state.RightAccessible())
                    {
                        if (DebugMessages)
                        {
                        }
                        proctick.ClearStop();
                    }
                    else
                    {
                        if (DebugMessages)
                        {
                        }
                    }

                }
            }

            // Reached with a non-null proctick whenever a source interval exists, so edges cleared
            // to nothing still return true.
            if (proctick != null)
            {
                ResultCalcProcInterval = proctick.Clone() as ProcessTickInterval;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the channel the measures are shown for. During biofeedback input it is the channel
        /// matching the feedback primary and secondary UIDs; otherwise it is the one at the
        /// session's active lead position, where -1 means none. A missing channel sets
        /// Channel_Absent, and a found one is stored in ViewChannel. Always returns true.
        /// </summary>
        private bool CheckChannelConditions()
        {
            // check channel existence
            if ((this.state & InstantMeasureState.GlobalMask) == 0)
            {
                
                ViewCompositeChannel vchannel = null;
                if (BoundSession.Parameters.ExamMode.IsBiofeedback() && BoundSession.Parameters.Inputing)
                {
                    if (BoundSession.BFBParameters != null)
                    {
                        vchannel = BoundSession.ActiveView.GetChannel(BoundSession.BFBParameters.PrimaryUID, BoundSession.BFBParameters.SecondaryUID, "");
                    }
                }
                else
                {
                    int activeidx = BoundSession.Parameters.ActiveLeadPositionIndex;
                    if (activeidx != -1)
                    {
                        vchannel = BoundSession.ActiveView.GetChannelByPosition(activeidx);
                    }
                }                
                if (vchannel != null)
                {
                    this.ViewChannel = vchannel;

                    // The display type is checked only for channels that have a data index; other
                    // channels are stored without a validity flag.
                    if (vchannel.DataIndex != -1)
                    {
                        bool validchan = false;

                        LeadDisplayType disp = vchannel.DisplayType;
                        // Only a Nonparametric display type leaves validchan false and sets
                        // ChannelValid_Absent.
                        if (disp == LeadDisplayType.Raw || disp == LeadDisplayType.Analyzed || disp != LeadDisplayType.Nonparametric)
                        {
                            validchan = true;
                        }

                        if (!validchan)
                        {
                            this.state |= InstantMeasureState.ChannelValid_Absent;
                        }
                    }
                }
                else
                {
                    this.state |= InstantMeasureState.Channel_Absent;
                }
            }

            return true;
        }

        /// <summary>
        /// Length of one update step during input; Reset turns it into ticks. Example: 250 Hz gives
        /// 250 * 16 / 1000 = 4 ticks with integer division, and 1000 Hz gives 16.
        /// </summary>
        public const int ShredStepMilliseconds = 16;
        /// <summary>
        /// Input tick accumulator. AccCurrent sums the growth of the expanded sample count since
        /// Reset, AccTarget is the count at which the next update fires, and AccShredStep is the
        /// step length in ticks.
        /// </summary>
        private int AccCurrent = 0;
        private int AccShredStep = 0;
        private long AccTarget = 0;
        /// <summary>
        /// LastTotalTickCount is the sample count seen at the previous data event, and
        /// LastFireTotalTickCount is the tick at which the last update ended. InstantTotalTickCount
        /// is the end of the current update and of the online calculation window; it is -1 after
        /// Reset until the first update.
        /// </summary>
        private long LastTotalTickCount = 0;
        private long LastFireTotalTickCount = 0;
        private long InstantTotalTickCount = 0;

        /// <summary>
        /// Turns the session's linked panels and exam mode into recalculation flags. FFT is
        /// involved when FFT content is linked or when a biofeedback exam is inputting. FFT and
        /// mapping both imply common measures, and mapping adds the multi-channel flag. Online and
        /// Forced exclude each other, with Online winning while inputting. With no bound session
        /// the result is None.
        /// </summary>
        private InstantRecalculateOptions GetCalculateMode(bool ForceCoverage)
        {
            if (DebugMessages)
            {
            }

            InstantRecalculateOptions _options = InstantRecalculateOptions.None;

            if (BoundSession != null)
            {
                bool IsFFTInvolv = false;
                bool IsMsrInvolv = false;
                bool IsFeedbackInvolv = false;

                bool IsMostiInvolv = false;
                

                if (BoundSession.SharedParameters.LinkedContentActivated(LinkedContentType.FFT))
                {
                    IsFFTInvolv = true;
                }

                IsFeedbackInvolv = BoundSession.Parameters.ExamMode.IsBiofeedback();
                if (!IsFFTInvolv)
                {
                    if (IsFeedbackInvolv && BoundSession.Parameters.Inputing)
                    {
                        IsFFTInvolv = true;
                    }
                }

                if (BoundSession.SharedParameters.LinkedContentActivated(LinkedContentType.CommonMeasures))
                {
                    IsMsrInvolv = true;
                }
                if (BoundSession.SharedParameters.LinkedContentActivated(LinkedContentType.Mapping))
                {
                    IsMostiInvolv = true;
                    IsMsrInvolv = true;
                }            


                if(BoundSession.Parameters.Inputing)
                {
                    _options |= InstantRecalculateOptions.Online;
                }
                else if (ForceCoverage)
                {
                    _options |= InstantRecalculateOptions.Forced;
                }


                if (IsMsrInvolv)
                {
                    _options |= InstantRecalculateOptions.CommonMeasuresInvolved;                    
                }
                if ( IsFFTInvolv)
                {
                    _options |= InstantRecalculateOptions.FFTInvolved;
                    _options |= InstantRecalculateOptions.CommonMeasuresInvolved;
                }
                if ( IsMostiInvolv)
                {
                    _options |= InstantRecalculateOptions.Mapping_Involved;
                    _options |= InstantRecalculateOptions.ForcedMultiChannelInvolved;
                }
                if ( IsFeedbackInvolv)
                {
                    _options |= InstantRecalculateOptions.FeedbackInvolved;
                }

                
            }

            if (DebugMessages)
            {
            }

            return _options;
        }

        /// <summary>
        /// Binds _session, then decides whether to recalculate now. Without a session, state
        /// becomes NoSession and true is returned with nothing calculated. While inputting, state
        /// becomes OK and false is returned, since input runs calculate from ProcessTranslatedData.
        /// Otherwise, when the options require the combine calculator, the calculation and
        /// descriptions are refreshed and true is returned; if not, false is returned.
        /// </summary>
        public bool UpdateRecalculateConditions(Session _session, bool ForceCoverage)
        {
            bool SessionTheSame = CheckSession(_session);

            // Computed after binding, so the options reflect the newly bound session.
            InstantRecalculateOptions _calcmode = GetCalculateMode(ForceCoverage);

            bool _fired = false;

            bool radvanced = true;

            if (BoundSession == null)
            {
                this.state = InstantMeasureState.NoSession;
                _fired = true;
                radvanced = false;
            }
            else
            {                
                if (BoundSession.Parameters.Inputing)
                {
                    if (DebugMessages)
                    {
                    }

                    radvanced = false;
                    this.state = InstantMeasureState.OK;
                }
            }

            if (radvanced)
            {
                if (_calcmode.CombineCalculatorRequired())
                {
                    CheckAndCalculateCombineMeasures(_calcmode, SessionTheSame);

                    _fired = true;

                    UpdateMeasuresDescription();
                }
            }

            return _fired;
        }

        private string _channelDesc = null;
        public string ChannelDescription
        {
            get
            {
                return this._channelDesc;
            }
        }
        private string _intervalDesc = null;
        public string IntervalDescription
        {
            get
            {
                return this._intervalDesc;
            }
        }
        /// <summary>
        /// Refreshes the interval and channel texts from the current state; both stay null after a
        /// global error. The interval text is dropped when both markers are missing or when the
        /// marker-present bits are exactly MarkersSwallowed. The channel name is used only for a
        /// valid channel.
        /// </summary>
        private void UpdateMeasuresDescription()
        {
            
            bool IntervalOK = false;
            _intervalDesc = null;
            _channelDesc = null;
            if ((state & InstantMeasureState.GlobalMask) == 0)
            {
                IntervalOK = true;
                if ((state & InstantMeasureState.NoBothMarkers) == InstantMeasureState.NoBothMarkers 
                    || (state & InstantMeasureState.MarkersPresentMask) == InstantMeasureState.MarkersSwallowed)
                {
                    IntervalOK = false;
                }
                if (this.BoundSession != null && this.SourceProcInterval != null)
                {
                    if (IntervalOK && ProcessMan != null)
                    {
                        _intervalDesc = this.GetTimeIntervalDescription();
                    }
                }

                if (state.ChannelValid() && this.ViewChannel != null)
                {
                    _channelDesc = this.ViewChannel.Name;
                }
            }
        }

        /// <summary>
        /// Formats the ProcessingFound edges of SourceProcInterval in seconds. A missing edge is
        /// passed as null, and !online is passed on as a flag to the formatter. Returns an empty
        /// string when there is no source interval, and reads BoundSession whenever there is one.
        /// </summary>
        public string GetTimeIntervalDescription()
        {
            ShowTimeOptions showoptions = ShowTimeOptions.ShowProcessed | ShowTimeOptions.ShowSplittedTime | ShowTimeOptions.ShowMillisecondsDigitsExtended;

            StringBuilder sb = new StringBuilder();

            ProcessTickInterval proctick = this.SourceProcInterval;
            if (this.SourceProcInterval != null)
            {
                bool online = BoundSession.Parameters.Inputing;
                long? start = proctick.GetStart(IntervalMode.ProcessingFound);
                long? stop = proctick.GetStop(IntervalMode.ProcessingFound);

                double? leftright_loc = null;
                if (start.HasValue)
                {
                    leftright_loc = BoundSession.Parameters.TicksToSeconds(start.Value);
                }
                double? rightleft_loc = null;
                if (stop.HasValue)
                {
                    rightleft_loc = BoundSession.Parameters.TicksToSeconds(stop.Value);
                }
                string interval = CommonProc.ShowTimeInterval(leftright_loc, rightleft_loc, !online, true, ref showoptions, true, false);
                sb.AppendFormat("{0}", interval);
            }

            return sb.ToString();
        }

        
        /// <summary>
        /// Runs one full evaluation. It checks global, interval and channel conditions, compares
        /// the new interval and filter check codes with those of the last successful run, and then
        /// calculates, keeps the previous result or discards it. Afterwards it rebuilds the link
        /// list, fills the fibre data cuts on success and computes ForcedRecalculateAllowed.
        /// BoundSession must be set. SessionTheSame decides whether the previous intervals may be
        /// compared. Always returns true.
        /// </summary>
        private bool CheckAndCalculateCombineMeasures(InstantRecalculateOptions CalcMode, bool SessionTheSame)
        {
            bool fired = false;


            UInt16 optword = (UInt16)CalcMode;

            if (DebugMessages)
            {
            }

            // Run state is reset before the checks. The previous state is kept in oldstate so that
            // a failed calculation can restore its marker accessibility bits.
            this.ForcedRecalculateAllowed = false;


           
            this.dataSource = null;
            this.ViewChannel = null;

            InstantMeasureState oldstate = state;
            this.state = InstantMeasureState.OK;

            this._calcResult = InstantRecalculateResult.Unknown;

            bool globals = this.CheckGlobalConditions();

            ProcessTickInterval procint_old = null;
            ProcessTickInterval procinterval_old = null;
            if (DebugMessages)
            {
                
            }

            // Previous intervals are remembered only for the same session. For a new session both
            // stay null, so the comparison gives Different, or TheSameButNull if the new result
            // interval is null too.
            if (SessionTheSame)
            {
                if (this.SourceProcInterval != null)
                {
                    procint_old = this.SourceProcInterval.Clone() as ProcessTickInterval;
                }

                if (this.ResultCalcProcInterval != null)
                {
                    procinterval_old = this.ResultCalcProcInterval.Clone() as ProcessTickInterval;
                }
            }
            this.SourceProcInterval = null;
            this.ResultCalcProcInterval = null;

            // Ticks of input the online window needs. The default is one second of samples, for
            // example 250 at 250 Hz; when common measures are involved it is the combine window
            // depth instead.
            int BaseReqOverallSec = BoundSession.Parameters.MasterSamplingFrequency;  // one second by default

            if ((optword & (UInt16)InstantRecalculateOptions.CommonMeasuresInvolved) > 0)
            {
                CombineCalcParameters calcpar = Config.Data.ProcCalcPar.CombineCalc;
                int searchhalfwidth = calcpar.GetWindowWidth(BoundSession.Parameters.MasterSamplingFrequency);
                int calcdepth = calcpar.GetWindowDepth(searchhalfwidth);
                BaseReqOverallSec = calcdepth;                 
            }


            bool Forced = (optword & (UInt16)InstantRecalculateOptions.Forced) > 0;

            bool mappingcheck = (optword & (UInt16)InstantRecalculateOptions.Online) > 0;
            bool mappingmode = (optword & (UInt16)InstantRecalculateOptions.Mapping_Involved) > 0;


            // Forced and online runs skip the accessibility test, so their edges are never cleared
            // for lying outside the data source.
            bool forcedges = Forced || mappingcheck;
            bool IntervalOK = this.CheckIntervalConditions(forcedges, BaseReqOverallSec);

            if (DebugMessages)
            {
            }

            IntervalCompareResult procint_compare = IntervalCompareResult.Different;
            if (procint_old != null && this.SourceProcInterval != null)
            {
                if (procint_old.TheSameAs(this.SourceProcInterval))
                {
                    procint_compare = IntervalCompareResult.TheSame;
                }
            }
            // The previous result counts as unchanged if it equals either the new result interval
            // or the new, uncleared source interval.
            IntervalCompareResult procinterval_compare = IntervalCompareResult.Different;
            if (procinterval_old != null && this.ResultCalcProcInterval != null)
            {
                if (procinterval_old.TheSameAs(this.ResultCalcProcInterval))
                {
                    procinterval_compare = IntervalCompareResult.TheSame;
                }

                if ((procinterval_compare != IntervalCompareResult.TheSame) && this.SourceProcInterval != null)
                {
                    if (procinterval_old.TheSameAs(this.SourceProcInterval))
                    {
                        procinterval_compare = IntervalCompareResult.TheSame;
                    }
                }
            }
            else if (procinterval_old == null && this.ResultCalcProcInterval == null)
            {
                procinterval_compare = IntervalCompareResult.TheSameButNull;
            }           

            if (DebugMessages)
            {
            }
            
            
            this.CheckChannelConditions();



            if (DebugMessages)
            {
            }

            // Sums the filter check codes of the displayed channels; any change from the last
            // successful run marks the state Refiltered. Example: displayed channels with codes 10
            // and 32 give 42, and a stored 42 means the filters are unchanged.
            int WholeCheckCode = 0;
            foreach (ViewCompositeChannel vchan in BoundSession.ActiveView.Channels)
            {
                if (vchan.Display != 0)
                {
                    WholeCheckCode += vchan.FilterCheckCode;
                }
            }

            bool CmplxFilterCheck = (WholeCheckCode == this._resultComplexFilterCheckCode);

            if (DebugMessages)
            {
            }

            if (!CmplxFilterCheck)
            {
                this.state |= InstantMeasureState.Refiltered;
            }

            

            // The FIR coefficient checksum, or 0 when there is no FIR spec, is compared with the
            // stored value in the same way.
            int WholeCheckCode2 = 0;
            if (this.BoundSession.Parameters.FirSpec != null)
            {
                WholeCheckCode2 = (int)this.BoundSession.Parameters.FirSpec.GetCoeffCheckSum();
            }

            bool FirFilterCheck = (WholeCheckCode2 == this._resultFirFilterCheckCode);
            if (DebugMessages)
            {
            }

            if (!FirFilterCheck)
            {
                this.state |= InstantMeasureState.Refiltered;
            }

            




            // okstate starts true only when there is no global error; movestate marks that the
            // previous result is kept.
            bool movestate = false;
            bool okstate = (this.state & InstantMeasureState.GlobalMask) == 0;

            // Chooses the channel processing mode from the options. With a valid channel while
            // inputting, measures align to marks, and multi-channel runs use the selected channel,
            // or the available channels in mapping mode. Offline with a valid channel, measures
            // consider the working interval and multi-channel runs use the available channels.
            // Without a valid channel, the same flags are chosen during input or mapping;
            // otherwise plain measures only align to marks. DiscardArtifactMeasures adds
            // ConsiderWorkingInterval wherever available channels are used.
            CombineChannelProcessingMode opts2 = 0;
            if (okstate)
            {
                bool IsChanVestigial = (optword & (UInt16)InstantRecalculateOptions.ForcedMultiChannelInvolved) > 0;
                bool IsMeasureInvolv = (optword & (UInt16)InstantRecalculateOptions.CommonMeasuresInvolved) > 0;
                bool IsAccoutForMsrs = (optword & (UInt16)InstantRecalculateOptions.DiscardArtifactMeasures) > 0;

                if (this.state.ChannelValid())
                {
                    if (BoundSession.Parameters.Inputing)
                    {
                        if (IsMeasureInvolv)
                        {
                            opts2 |= CombineChannelProcessingMode.AlignToMarks;
                        }
                        if (IsChanVestigial)
                        {
                            if (!mappingmode)
                            {
                                opts2 |= CombineChannelProcessingMode.SelectedChannelOnly;
                            }
                            else
                            {
                                opts2 |= CombineChannelProcessingMode.AvailableChannelsOnly;
                                if (IsAccoutForMsrs)
                                {
                                    opts2 |= CombineChannelProcessingMode.ConsiderWorkingInterval;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Example: an offline mapping run with a valid channel carries
                        // CommonMeasuresInvolved and ForcedMultiChannelInvolved, which gives
                        // ConsiderWorkingIntervalButMsrs | AvailableChannelsOnly.
                        if (IsMeasureInvolv)
                        {
                            opts2 |= CombineChannelProcessingMode.ConsiderWorkingIntervalButMsrs;
                        }

                        if (IsChanVestigial)
                        {
                            opts2 |= CombineChannelProcessingMode.AvailableChannelsOnly;
                            if (IsAccoutForMsrs)
                            {
                                opts2 |= CombineChannelProcessingMode.ConsiderWorkingInterval;
                            }
                        }
                    }
                }
                else
                {
                    if (BoundSession.Parameters.Inputing)
                    {
                        if (IsChanVestigial)
                        {
                            opts2 |= CombineChannelProcessingMode.AvailableChannelsOnly;
                            if (IsAccoutForMsrs)
                            {
                                opts2 |= CombineChannelProcessingMode.ConsiderWorkingInterval;
                            }
                        }

                        if (IsMeasureInvolv)
                        {
                            opts2 |= CombineChannelProcessingMode.AlignToMarks;
                        }
                    }
                    else if (mappingmode)
                    {
                        if (IsChanVestigial)
                        {
                            opts2 |= CombineChannelProcessingMode.AvailableChannelsOnly;
                            if (IsAccoutForMsrs)
                            {
                                opts2 |= CombineChannelProcessingMode.ConsiderWorkingInterval;
                            }
                        }

                        if (IsMeasureInvolv)
                        {
                            opts2 |= CombineChannelProcessingMode.ConsiderWorkingIntervalButMsrs;
                        }
                    }
                    else if (IsMeasureInvolv)
                    {
                        opts2 |= CombineChannelProcessingMode.AlignToMarks;
                    }
                }
            }




            if (DebugMessages)
            {
            }


            
           
            // The previous window is reusable only for a non-forced offline run with exactly the
            // options of the last success. It is not reusable when the new mode needs mark
            // alignment or working-interval handling that the stored mode lacked.
            bool IsSameWindow = !mappingcheck && !Forced && this._resultCalcOptions == CalcMode;
            if (IsSameWindow)
            {
                if ((opts2 & (CombineChannelProcessingMode.AlignToMarks | CombineChannelProcessingMode.ConsiderWorkingIntervalButMsrs)) > 0)
                {
                    if ((this._resultChannelProcMode & (CombineChannelProcessingMode.AlignToMarks | CombineChannelProcessingMode.ConsiderWorkingIntervalButMsrs)) == 0)
                    {
                        IsSameWindow = false;
                    }
                }
            }

            


            // Decides whether to keep the old result instead of calculating. With an unchanged
            // interval and filters, it keeps if the channel is invalid or its measure set already
            // exists. With an unchanged interval but changed filters, it keeps only when an edge
            // is inaccessible. With a changed interval, it keeps when neither edge is available.
            // When both intervals are null, it keeps. Anything else calculates.
            if (okstate)
            {
                if (IsSameWindow)
                {
                    if (procinterval_compare == IntervalCompareResult.TheSame)
                    {
                        if (CmplxFilterCheck && FirFilterCheck != false)
                        {                            
                            if (this.state.ChannelValid())
                            {
                                
                                // An existing set means the processor already holds results for
                                // this channel; without one the run recalculates.
                                CommonData.MeasureSet currset = this.GetMsrSet(this.ViewChannel);
                                if (currset != null)
                                {
                                    okstate = false;
                                    movestate = true;
                                }
                                else
                                {
                                    if (DebugMessages)
                                    {
                                    }
                                }
                            }
                            else
                            {
                                if (DebugMessages)
                                {
                                }
                                okstate = false;
                                movestate = true;
                            }
                        }
                        else
                        {
                            // With changed filters, a recalculation happens only when both edges
                            // are accessible; an inaccessible edge keeps the previous result.
                            InstantMeasureState interstate = this.state & InstantMeasureState.IntervalMask;

                            if (!interstate.LeftAccessible() || !interstate.RightAccessible())
                            {
                                okstate = false;
                                movestate = true;
                            }
                        }
                    }
                    else if (procinterval_compare == IntervalCompareResult.Different)
                    {
                        InstantMeasureState interstate = this.state & InstantMeasureState.IntervalMask;

                        if (DebugMessages)
                        {
                        }

                        if (!interstate.LeftAvailable() && !interstate.RightAvailable())
                        {
                            okstate = false;
                            movestate = true;
                        }
                    }
                    else if (procinterval_compare == IntervalCompareResult.TheSameButNull)
                    {                        
                        if (DebugMessages)
                        {
                        }
                        okstate = false;
                        movestate = true;

                    }
                    else
                    {
                        if (DebugMessages)
                        {
                        }
                    }
                }
                else
                {
                    if (DebugMessages)
                    {
                    }
                }
                
            }



            // On success the check codes and options that later runs compare against are stored.
            // On failure they are cleared, Error is reported and the marker accessibility bits
            // from before the run are put back.
            if (okstate)
            {
                if (DebugMessages)
                {
                }

                bool okcalculate = this.RecalculateIntervalCore(this.ResultCalcProcInterval, CalcMode, opts2);

                if (okcalculate)
                {
                    if (DebugMessages)
                    {
                    }

                    this._resultComplexFilterCheckCode = WholeCheckCode;
                    this._resultFirFilterCheckCode = WholeCheckCode2;
                    // Forced is stripped, so a later non-forced run with otherwise equal options
                    // can count as the same window.
                    this._resultCalcOptions = CalcMode & ~InstantRecalculateOptions.Forced;
                    this._resultChannelProcMode = opts2;
                    this._calcResult = InstantRecalculateResult.OK;
                }
                else
                {
                    if (DebugMessages)
                    {
                    }

                    this.ResultCalcProcInterval = null;

                    this._resultCalcOptions = InstantRecalculateOptions.None;
                    this._resultChannelProcMode = 0;
                    this._calcResult = InstantRecalculateResult.Error;

                    // Only the accessibility bits are rolled back; the other flags from this run
                    // remain.
                    InstantMeasureState accesstate = oldstate & InstantMeasureState.MarkersAccessibleMask;
                    this.state = ((this.state & ~InstantMeasureState.MarkersAccessibleMask) | accesstate);
                }

            }
            else if (movestate)
            {
                if (DebugMessages)
                {
                }

                // Keep restores the previous result interval, which is null when the session
                // changed.
                this.ResultCalcProcInterval = procinterval_old;
                this._calcResult = InstantRecalculateResult.Keep;
            }
            else
            {
                if (DebugMessages)
                {
                }

                this.ResultCalcProcInterval = null;

                this._resultCalcOptions = InstantRecalculateOptions.None;
                this._resultChannelProcMode = 0;
                this._calcResult = InstantRecalculateResult.Discard;
            }



            // The link list is rebuilt from the processor on every outcome, including Keep and
            // Discard. A processor that is not a ChannelDataProcessor is passed as null.
            this.LinkMan.CreateProcessingLinkList(this.ProcessMan.Processor as ChannelDataProcessor);
            if (this._calcResult == InstantRecalculateResult.OK)
            {
                // Fibre data cuts are filled only after a fresh calculation by a FibreCalculator.
                FibreCalculator fibrecalc = this.ProcessMan.Processor as FibreCalculator;
                if (fibrecalc != null)
                {
                    DataValueProcessingMode workmode = fibrecalc.DefaultDataValueProcMode;
                    workmode = DataValueProcessingMode.Original;

                    ProcessingLink proclink = null;
                    int daset_count = 2;
                    // Every link's cut list is reset. Links whose wrapper is active get two cuts,
                    // the first in Original mode and the second in Difference mode. Both use the
                    // fibre length, density factor and sampling frequency, or 0, 1.0 and 125 when
                    // there are no fibres. proclink ends as the last matching link, or null if
                    // none matched.
                    for (int i = 0; i < this.LinkMan.List.Count; i++)
                    {
                        ProcessingLink item = this.LinkMan.List[i];
                        this.LinkMan.List[i].ActiveDataCutList = new List<DataCut>();
                        if (this.LinkMan.WrapperActiveForFibres(item, fibrecalc))
                        {
                            proclink = item;

                            int fibreslength = 0;
                            double fibrefactor = 1.0;
                            int fibresfreq = 125;
                            if (fibrecalc.Fibres != null)
                            {
                                fibreslength = fibrecalc.Fibres.Length;
                                fibrefactor = fibrecalc.OverallDataDensityFactor;
                                fibresfreq = fibrecalc.Fibres.SamplingFrequency;
                            }

                            for (int i_ = 0; i_ < daset_count; i_++)
                            {
                                DataCut onecut = this.LinkMan.List[i].AddActiveDataCut(fibreslength, fibrefactor, fibresfreq, i_ == 0 ? workmode : DataValueProcessingMode.Difference);
                                onecut.FractionIndex = 0;
                                onecut.EndPointIndex = 0;
                            }
                        }
                    }

                    if (fibrecalc.Fibres != null)
                    {
                        this.LinkMan.PopulateDataIndependent(fibrecalc, this.WindowPar, proclink);

                        // During biofeedback input the feedback value covers the ticks since the
                        // last update. Example: InstantTotalTickCount 1200 and
                        // LastFireTotalTickCount 1196 give 4 ticks, because ProcessTranslatedData
                        // advances LastFireTotalTickCount only after this run.
                        if (BoundSession.Parameters.ExamMode.IsBiofeedback() && BoundSession.Parameters.Inputing && this.FeedbackMan != null)
                        {
                            long ticks = (InstantTotalTickCount - LastFireTotalTickCount);
                            this.FeedbackMan.CalculateRawFeedbackValue(proclink, ticks, this.AccTarget);
                        }
                    }
                }
            }

            

            bool okprocess = (this._calcResult == InstantRecalculateResult.OK || this._calcResult == InstantRecalculateResult.Keep);


            // A forced recalculation is offered after a normal offline run that left any
            // marker-accessibility bit set. The offer is withdrawn when the filters are unchanged
            // and the result interval equals the source interval (or both are null). It is also
            // withdrawn when no valid channel is selected outside mapping mode.
            if (!Forced && !mappingcheck)
            {
                this.ForcedRecalculateAllowed = (this.state & InstantMeasureState.NoBothMarkerAccessible) != 0;
            }

            if ((this.state & InstantMeasureState.Refiltered) == 0)
            {
                bool theSameInterval = false;
                if (this.SourceProcInterval != null && this.ResultCalcProcInterval != null)
                {
                    theSameInterval = this.SourceProcInterval.TheSameAs(this.ResultCalcProcInterval);
                }
                else
                {
                    theSameInterval = (this.SourceProcInterval == null && this.ResultCalcProcInterval == null);
                }

                if (theSameInterval)
                {
                    this.ForcedRecalculateAllowed = false;
                }
            }

            if (!this.state.ChannelValid() && !mappingmode)
            {
                this.ForcedRecalculateAllowed = false;
            }

            // When no forced run is offered, a kept or successful result clears Refiltered, so the
            // state no longer reports it.
            if (!this.ForcedRecalculateAllowed)
            {
                if (okprocess)
                {
                    this.state &= ~InstantMeasureState.Refiltered;
                }
            }

            if (this._calcResult == InstantRecalculateResult.OK)
            {
                this.state &= ~InstantMeasureState.CalculateError;
            }


            if (DebugMessages)
            {
            }

            fired = true;

            return fired;
        }

        /// <summary>
        /// Refills the data-independent link content for TargetProcLink from the current processor.
        /// Does nothing before the processing manager exists, and a processor that is not a
        /// FibreCalculator is passed as null.
        /// </summary>
        public void PopulateDataIndependent(ProcessingLink TargetProcLink)
        {
            if (this.ProcessMan == null)
            {
                return;
            }

            FibreCalculator fibrecalc = this.ProcessMan.Processor as FibreCalculator;
            this.LinkMan.PopulateDataIndependent(fibrecalc, this.WindowPar, TargetProcLink);
        }

        /// <summary>
        /// Runs the combine calculator over procinterval. Returns false without a processing
        /// manager or with an Unknown channel mode. Returns true with no work when there is no
        /// interval, so such a run still ends as OK. Runs launched with Forced show suppress and
        /// cancel buttons and do the full calculation; other runs use quick mode with a foreground
        /// progress only.
        /// </summary>
        private bool RecalculateIntervalCore(ProcessTickInterval procinterval, InstantRecalculateOptions CalcMode, CombineChannelProcessingMode ChannelMode)
        {
            if (this.ProcessMan == null)
            {
                return false;
            }

            if (procinterval == null)
            {
                return true;
            }

            if (ChannelMode == CombineChannelProcessingMode.Unknown)
            {
                return false;
            }


            // Overlap is forced to unoverlapped on the cloned parameters for every instant
            // calculation.
            CombineCalcParameters combpar = Config.Data.ProcCalcPar.CombineCalc.Clone() as CombineCalcParameters;

            combpar.OverlapMode = OverlapMode.Unoverlapped;
            // The panels read the markers' measures (the measure panel's rows, the map panel's left
            // and right maps): the set carries them beside the configured ones.
            foreach (MeasureID id in new[] { MeasureID.Left, MeasureID.Right, MeasureID.LeftRight, MeasureID.Min, MeasureID.Max, MeasureID.PeakToPeak, MeasureID.F_WeightedMax })
                if (combpar.Set.GetMeasureItemIndex(id) == -1)
                    combpar.Set.items.Add(new MeasureItem(id, true) { UnitsOverride = (id == MeasureID.F_WeightedMax) ? MeasureUnits.Hertz : MeasureUnits.Microvolt });

            // An artifact amplitude edge is used only for biofeedback exams; other modes pass 0.
            double artifamplvalue = 0;
            if (BoundSession != null)
            {
                SessionExaminationMode exmode = BoundSession.Parameters.ExamMode;
                if(exmode.IsBiofeedback())
                {
                    artifamplvalue = Config.Data.ProcCalcPar.BioFeedbackPar.ArtifactAmplitudeEdgeValue;
                }
            }

            CombineCalculator procSpecific = new CombineCalculator(BoundSession, ViewChannel, combpar, ChannelMode, artifamplvalue);

            this.ProcessMan.Title = Strings.Processing_Progress_Measurements_Title;
            


            bool ok = false;


            ProcessTickInterval sweptint = null;
            long? opt_start_loc = procinterval.GetStart(IntervalMode.Calculation);
            long? opt_stop_loc = procinterval.GetStop(IntervalMode.Calculation);

            // When one calculation edge is missing, the present edge is used for both ends and an
            // expanded interval is built around it. Forced is dropped, so the run is quick and has
            // no cancel button. Example: start 500 with no stop gives 500 and 500.
            if (!opt_start_loc.HasValue || !opt_stop_loc.HasValue)
            {
                if (!opt_stop_loc.HasValue)
                {
                    opt_stop_loc = opt_start_loc;
                }
                if (!opt_start_loc.HasValue)
                {
                    opt_start_loc = opt_stop_loc;
                }

                sweptint = new ProcessTickInterval(BoundSession);
                sweptint.SetExpandedOffsets(opt_start_loc, opt_stop_loc, true);
                
                if ((CalcMode & InstantRecalculateOptions.Forced) > 0)
                {
                    CalcMode &= ~InstantRecalculateOptions.Forced;
                }
            }
            else
            {
                // With both edges present, the interval is used as it is and Forced is kept.
                sweptint = procinterval;
            }

            ProgressOptions forcefore = ProgressOptions.None;
            if ((CalcMode & InstantRecalculateOptions.Forced) > 0)
            {
                forcefore |= ProgressOptions.WindowSuppressButton | ProgressOptions.CancelButton | ProgressOptions.Foreground;
            }          
            else
            {
                forcefore = ProgressOptions.Foreground;
            }

            // Coinciding edges are allowed, so a run flagged MarkersCoincide still launches.
            this.ProcessMan.CoincideIntervalAllowed = true;

            procSpecific.QuickMode = (CalcMode & InstantRecalculateOptions.Forced) == 0;
            ok = this.ProcessMan.Launch(procSpecific, BoundSession, sweptint, IntervalMode.Processing, forcefore, null);

            if (DebugMessages)
            {
            }
            // A failed or cancelled launch, or this calculator error code, is reported as failure.
            // Any other error code still counts as success.
            if (!ok || (int)procSpecific.ErrorCode == 0x4000F000)
            {
                return false;
            }

            return true;
        }




        public FeedbackInstantManager FeedbackMan = null;
        /// <summary>
        /// Sets up feedback only when the owning form has a feedback manager. It creates
        /// FeedbackMan on first use, resets it for session_, and hands it with the configured
        /// feedback parameters to the form's manager. GlobalReset is passed through; Reset sets it
        /// when the session changed.
        /// </summary>
        public void ResetFeedback(Session session_, bool GlobalReset)
        {
            
            if (docForm.BFBMan != null)
            {
                if (FeedbackMan == null)
                {
                    FeedbackMan = new FeedbackInstantManager();
                }
                FeedbackMan.Reset(docForm, session_);

                BioFeedbackCalcParameters sfp = Config.Data.ProcCalcPar.BioFeedbackPar;
               
                docForm.BFBMan.Setup(FeedbackMan, sfp, GlobalReset);
            }
        }


        /// <summary>
        /// Returns the capture session while the device is busy, otherwise the session bound to the
        /// active document window. Returns null when that window is not an EEGWindow.
        /// </summary>
        public Session GetSession()
        {
            Session bind_session = null;

            if (Program.DeviceController.IsBusy)
            {
                bind_session = Program.DeviceController.CaptureSession;
            }
            else
            {
                EEGWindow docwnd = this.docForm.GetActiveDocumentWindow(true) as EEGWindow;
                if (docwnd == null)
                {
                    return null;
                }
                bind_session = docwnd.GetBoundSession();
            }

            return bind_session;
        }

        /// <summary>
        /// Resets against whichever session GetSession chooses.
        /// </summary>
        public void Reset()
        {
            Session bind_session = GetSession();
            Reset(bind_session);
        }

        /// <summary>
        /// Prepares for a new input run. It drops the processing manager so the next run creates
        /// one, sets up the tick accumulator and binds the session. When feedback is involved it
        /// resets feedback before clients get the Reset message. A null session only drops the
        /// processing manager, leaving the binding and counters as they were.
        /// </summary>
        public void Reset(Session session)
        {
            if (DebugMessages)
            {
            }

            this.ProcessMan = null;

            if (session == null)
            {
                return;
            }



            // A non-positive sampling frequency falls back to 250, so a step length can still be
            // computed.
            int sampfreq = session.Parameters.MasterSamplingFrequency;
            if (sampfreq <= 0)
            {
                sampfreq = 250;
            }

            this.AccCurrent = 0;
            // Example: 500 Hz gives 500 * 16 / 1000 = 8 ticks per step, and the first update fires
            // once 8 new ticks have arrived.
            this.AccShredStep = sampfreq * ShredStepMilliseconds / 1000;
            this.AccTarget = this.AccShredStep;


            this.LastTotalTickCount = 0;
            this.LastFireTotalTickCount = 0;
            this.LastUpdateValuesSecond = -1;
            this.InstantTotalTickCount = -1;

            // CheckSession returns true for the same session, so newsession is true when the
            // binding changed; it becomes the GlobalReset flag.
            bool newsession = !this.CheckSession(session);
            
            InstantRecalculateOptions calcmode = GetCalculateMode(false);

            
            if ((calcmode & InstantRecalculateOptions.FeedbackInvolved) > 0)
            {
                this.ResetFeedback(this.BoundSession, newsession);
            }


            // Clients get Reset with the current time and a zero tick range.
            FireMessage(InstantMeasuresCommand.Reset, DateTime.Now);

            
        }

        /// <summary>
        /// Links client when State is true and unlinks it otherwise.
        /// </summary>
        public void UpdateClientLink(IInstantMeasureAccessible client, bool State)
        {
            if (State)
            {
                LinkClient(client);
            }
            else
            {
                UnlinkClient(client);
            }
        }

        public event InstantMeasuresInputEventHandler EventInstantMeasuresInput;

        /// <summary>
        /// Subscribes the client's handler. Linking twice subscribes it twice, and each
        /// UnlinkClient call removes one subscription, since delegates to the same method on the
        /// same object compare equal.
        /// </summary>
        public void LinkClient(IInstantMeasureAccessible client)
        {
            this.EventInstantMeasuresInput += new InstantMeasuresInputEventHandler(client.OnEventInstantMeasuresInput);
        }
        public void UnlinkClient(IInstantMeasureAccessible client)
        {
            this.EventInstantMeasuresInput -= new InstantMeasuresInputEventHandler(client.OnEventInstantMeasuresInput);
        }

        /// <summary>
        /// Invokes each subscriber synchronously on the calling thread, from the last linked to the
        /// first, giving each its own event args with the bound session, time and tick range.
        /// DynamicInvoke wraps a handler's exception in TargetInvocationException, and that
        /// exception stops the remaining calls.
        /// </summary>
        private void FireMessage(InstantMeasuresCommand Command, System.DateTime dt, long start = 0, long stop = 0)
        {
            InstantMeasuresInputEventHandler _event = this.EventInstantMeasuresInput;
            if (_event != null)
            {
                Delegate[] ds = _event.GetInvocationList();
                if(ds.Length > 0)
                {
                    for (int i = 0; i < ds.Length; ++i)
                    {
                        Delegate d = ds[ds.Length - i - 1];
                        d.DynamicInvoke(new object[] { this, new InstantMeasuresInputEventArgsEx(Command, this.BoundSession, dt, start, stop) });
                    }
                }
            }
        }

        /// <summary>
        /// Handles a data event during input. It adds the growth of the expanded sample count to
        /// the accumulator and, once the total reaches AccTarget, runs one update. The update end
        /// is aligned to the step grid, the calculation runs synchronously on SyncContext, and
        /// UpdateValues is fired for the ticks since the last update. Without a session, or outside
        /// input, it does nothing.
        /// </summary>
        private void ProcessTranslatedData()
        {
            
            Session sourcesession = GetSession();
            if (sourcesession == null)
            {
                return;
            }


            

            if (!sourcesession.Parameters.Inputing)
            {
                return;
            }

            long totaltickcount = sourcesession.Parameters.TotalExpandedSampleCountMax;

            long oldtickcount = this.LastTotalTickCount;
            long delta = totaltickcount - oldtickcount;
            this.LastTotalTickCount = totaltickcount;


            // Example with a 4-tick step: AccTarget is 4 and a delta of 10 makes AccCurrent 10.
            // That leaves dist 6, which is one whole extra step, so the update ends at 8 and the
            // next target is 12. The 2 leftover ticks wait for the next event.
            AccCurrent += (int)delta;
            if (AccCurrent >= AccTarget)
            {
                long dist = AccCurrent - AccTarget;
                int shiftsteps = (int)(dist / AccShredStep);

                int todelay = shiftsteps * AccShredStep;
                long willcurrent = AccTarget + todelay;

                AccTarget = willcurrent + AccShredStep;

                
                
                System.DateTime fireTime = System.DateTime.Now;


                long current = willcurrent;
                long startloc = this.LastFireTotalTickCount;
                long stoploc = current;
                this.InstantTotalTickCount = current;

                bool SessionTheSame = this.CheckSession(sourcesession);

                InstantRecalculateOptions _calcmode = this.GetCalculateMode(false);

                if (_calcmode.CombineCalculatorRequired())
                {
                    // Send blocks this thread until the calculation and the descriptions finish on
                    // the captured context, so both are done before UpdateValues is fired.
                    SyncContext.Send((object param) =>
                    {
                        this.CheckAndCalculateCombineMeasures(_calcmode, SessionTheSame);

                        this.UpdateMeasuresDescription();
                    }, null);
                }
                else
                {
                    if (DebugMessages)
                    {

                    }
                }

                // Advanced even when no calculation ran, so the next range starts where this one
                // ended.
                LastFireTotalTickCount = current;

                // The first update after Reset covers 0 to its end. Nothing is fired for an empty
                // or reversed range.
                if (stoploc > startloc)
                {
                    FireMessage(InstantMeasuresCommand.UpdateValues, fireTime, startloc, stoploc);
                }

                
            }
        }

        /// <summary>
        /// Event entry point; the work is done in ProcessTranslatedData.
        /// </summary>
        public void OnEventTranslatedData(object sender, EventArgs e)
        {
            ProcessTranslatedData();
        }



        // ========================================================================================== //



        public string GetFormattedMeasureValue(CommonData.MeasureSet MsrSet, CommonData.MeasureID ID)
        {
            // Returns N/A when the set has no item for ID. Returns an empty string when the value
            // is not strictly between float.MinValue and float.MaxValue, which also covers NaN and
            // both infinities. Otherwise the value is shown in its override units, or in Percent
            // when the override is Unrecognized.
            MeasureUnits units = MeasureUnits.Percent;

            int index = MsrSet.GetMeasureItemIndex(ID);
            if (index != -1)
            {
                float val = MsrSet.items[index].Value;
                if (val > float.MinValue && val < float.MaxValue)
                {
                    if (MsrSet.items[index].UnitsOverride != MeasureUnits.Unrecognized)
                    {
                        units = MsrSet.items[index].UnitsOverride;
                    }

                    return ((double)val).ShowValue(units, -1, true);
                }
                else
                {
                    return "";
                }
            }

            return "N/A";
        }

        /// <summary>
        /// Finds the measures for vchannel. The processor's wrapper index for the channel's UID,
        /// reference UID and filter check code selects an entry in the combine calculator's active
        /// measure sets. Returns null when there is no channel, processing manager, wrapper or
        /// combine calculator set.
        /// </summary>
        public CommonData.MeasureSet GetMsrSet(ViewCompositeChannel vchannel)
        {
            if (vchannel == null)
            {
                return null;
            }

            if (this.ProcessMan == null)
            {
                return null;
            }

            ChannelDataProcessor proc = this.ProcessMan.Processor as ChannelDataProcessor;
            if (proc != null)
            {
                int wrapper_idx = proc.GetChannelWrapperIndex(vchannel.UID, vchannel.REF_UID, vchannel.FilterCheckCode);
                if (wrapper_idx != -1)
                {
       
                    CombineCalculator combprocspec = this.ProcessMan.Processor as CombineCalculator;
                    if (combprocspec != null && combprocspec.ActiveMsrSet != null)
                    {
                        CommonData.MeasureSet set = combprocspec.ActiveMsrSet[wrapper_idx];
                        return set;
                    }
                }
            }
            

            return null;
        }


        /// <summary>
        /// Short code for a state. Zero gives "-", Unknown gives its name, and any global bit gives
        /// the global bits alone. Otherwise it lists the channel, marker-present and
        /// marker-accessible groups in that order, each followed by a space, or "OK" when none is
        /// set. Example: only Channel_Absent gives "Channel_Absent " with its trailing space.
        /// </summary>
        private static string FormatStateCode(InstantMeasureState _state)
        {
            if (_state == 0)
            {
                return "-";
            }

            bool Spacing = false;
            StringBuilder errdes = new StringBuilder();
            if (_state == InstantMeasureState.Unknown)
            {
                return _state.ToString();
            }

            InstantMeasureState globalerror = _state & InstantMeasureState.GlobalMask;
            if (globalerror != 0)
            {
                return globalerror.ToString();
            }

            if (Spacing)
            {
                errdes.Append(" ");
            }

            Spacing = false;
            if ((_state & InstantMeasureState.ChannelMask) != 0)
            {
                errdes.Append(_state & InstantMeasureState.ChannelMask);
                Spacing = true;
            }
            if (Spacing)
            {
                errdes.Append(" ");
            }

            Spacing = false;
            if ((_state & InstantMeasureState.MarkersPresentMask) != 0)
            {
                errdes.Append(_state & InstantMeasureState.MarkersPresentMask);
                Spacing = true;
            }
            if (Spacing)
            {
                errdes.Append(" ");
            }

            Spacing = false;
            if ((_state & InstantMeasureState.MarkersAccessibleMask) != 0)
            {
                errdes.Append(_state & InstantMeasureState.MarkersAccessibleMask);
                Spacing = true;
            }
            if (Spacing)
            {
                errdes.Append(" ");
            }

            if (String.IsNullOrEmpty(errdes.ToString()))
            {
                errdes.Append("OK");
            }

            return errdes.ToString();
        }

        /// <summary>
        /// Builds the localized explanation of a state. The local append writes text, while an
        /// empty string adds a line break instead and counts it; every message after the first is
        /// preceded by a break. LineCount is the break count minus one, so one message gives -1 and
        /// two give 0. A global error returns its own message only.
        /// </summary>
        public static string FormatStateDescription(InstantMeasureState _error, bool MappingMode, out int LineCount)
        {
            
            string errcode = FormatStateCode(_error);
            StringBuilder sb_ = new StringBuilder();
            int _LineCount = 0;
            Action<string> append = (x) =>
            {
                if (x == "")
                {
                    sb_.AppendLine("");
                    _LineCount++;
                    return;
                }
                else
                {
                    sb_.Append(x);
                }
            };

            InstantMeasureState globalerror = _error & InstantMeasureState.GlobalMask;
            if (globalerror != 0)
            {
                // The switch matches a single global value. A combination of several global bits
                // matches no case and returns an empty text. NoData and NoDataSource share one
                // message.
                switch (globalerror)
                {
                    case InstantMeasureState.NoSession:
                        append(Strings.MeasureDlg_State_NoSession);
                        break;

                    case InstantMeasureState.NoData:
                    case InstantMeasureState.NoDataSource:
                        append(Strings.MeasureDlg_State_NoData);
                        break;

                    case InstantMeasureState.CalculateError:
                        append(Strings.MeasureDlg_State_CalculateError);
                        break;

                    case InstantMeasureState.NoValidChannels:
                        append(Strings.MeasureDlg_State_NoValidChannels);
                        break;

                    case InstantMeasureState.NoValidMode:
                        append(Strings.MeasureDlg_State_NotValidMode);
                        break;

                    case InstantMeasureState.Restricted:
                        append(Strings.MeasureDlg_State_Restricted);
                        break;
                }

                LineCount = _LineCount - 1;
                return sb_.ToString();
            }

            // Only the first matching interval condition is reported, in the order coincide,
            // swallowed, both missing, left missing, right missing. Mapping mode words the
            // both-missing case as no marker at all.
            InstantMeasureState interval = _error & InstantMeasureState.IntervalMask;
            if (interval != 0)
            {
                if ((interval & (InstantMeasureState.MarkersCoincide)) == InstantMeasureState.MarkersCoincide)
                {
                    append(Strings.MeasureDlg_State_MarkersCoincide);
                }
                else if ((interval & (InstantMeasureState.MarkersSwallowed)) == InstantMeasureState.MarkersSwallowed)
                {
                    append(Strings.MeasureDlg_State_MarkersSwallowed);
                }
                else if ((interval & (InstantMeasureState.NoBothMarkers)) == InstantMeasureState.NoBothMarkers)
                {
                    if (!MappingMode)
                    {
                        append(Strings.MeasureDlg_State_NoBothMarkers);
                    }
                    else
                    {
                        append(Strings.MeasureDlg_State_NoAnyMarker);
                    }
                }
                else if ((interval & (InstantMeasureState.NoLeftMarker)) > 0)
                {
                    append(Strings.MeasureDlg_State_NoLeftMarker);
                }
                else if ((interval & (InstantMeasureState.NoRightMarker)) > 0)
                {
                    append(Strings.MeasureDlg_State_NoRightMarker);
                }
            }

            // Channel_Absent and ChannelValid_Absent give the same not-selected message; only
            // ChannelWrong_MarkToMeh reports an invalid channel.
            InstantMeasureState channel = _error & InstantMeasureState.ChannelMask;
            if (channel != 0)
            {
                if ((channel & (InstantMeasureState.Channel_Absent)) > 0)
                {
                    if (sb_.Length > 0)
                    {
                        append("");
                    }
                    append(Strings.MeasureDlg_State_ChannelNotSelected);
                }
                else if ((channel & (InstantMeasureState.ChannelValid_Absent)) > 0)
                {
                    if (sb_.Length > 0)
                    {
                        append("");
                    }
                    append(Strings.MeasureDlg_State_ChannelNotSelected);
                }
                else if ((channel & (InstantMeasureState.ChannelWrong_MarkToMeh)) > 0)
                {
                    if (sb_.Length > 0)
                    {
                        append("");
                    }
                    append(Strings.MeasureDlg_State_ChannelNotValid);
                }
            }


            if (interval != 0)
            {
                // Accessibility messages appear only when the markers are not both missing and
                // some LeftRightExcessMask bit is set. Outside mapping, one general message is
                // used. In mapping mode the order is both inaccessible, then left, then right, and
                // the right test is reached only when the left bit is clear.
                if ((interval & (InstantMeasureState.NoBothMarkers)) == 0 && (interval & (InstantMeasureState.LeftRightExcessMask)) > 0)
                {

                    if (!MappingMode)
                    {
                        if (sb_.Length > 0)
                        {
                            append("");
                        }
                        append(Strings.MeasureDlg_State_DataNotAccessible);
                    }
                    else
                    {
                        if ((interval & (InstantMeasureState.NoBothMarkerAccessible)) == InstantMeasureState.NoBothMarkerAccessible)
                        {
                            if (sb_.Length > 0)
                            {
                                append("");
                            }
                            append(Strings.MeasureDlg_State_DataNotAccessible);
                        }
                        else if ((interval & (InstantMeasureState.NoLeftMarkerAccessible)) > 0)
                        {
                            if (sb_.Length > 0)
                            {
                                append("");
                            }
                            append(Strings.MeasureDlg_State_DataLeftNotAccessible);
                        }
                        else if ((interval & (InstantMeasureState.NoLeftMarkerAccessible | InstantMeasureState.NoRightMarkerAccessible)) > 0)
                        {
                            if (sb_.Length > 0)
                            {
                                append("");
                            }
                            append(Strings.MeasureDlg_State_DataRightNotAccessible);
                        }
                    }



                }
            }

            // Map problems report only the first match; calculated and palette map errors share
            // one message.
            InstantMeasureState mappings = _error & InstantMeasureState.MapMask;
            if (mappings != 0)
            {
                if ((mappings & InstantMeasureState.CalculatedMapError) > 0)
                {
                    if (sb_.Length > 0)
                    {
                        append("");
                    }
                    append(Strings.MeasureDlg_State_Topo_MappingError);
                }
                else if ((mappings & InstantMeasureState.PaletteMapError) > 0)
                {
                    if (sb_.Length > 0)
                    {
                        append("");
                    }
                    append(Strings.MeasureDlg_State_Topo_MappingError);
                }
                else if ((mappings & InstantMeasureState.NotEnoughElectrodesAvailable) > 0)
                {
                    if (sb_.Length > 0)
                    {
                        append("");
                    }
                    append(Strings.MeasureDlg_State_Topo_NotEnoughElectrodes);
                }
                else if ((mappings & InstantMeasureState.AdjacentElectrodesSwap) > 0)
                {
                    if (sb_.Length > 0)
                    {
                        append("");
                    }
                    append(Strings.MeasureDlg_State_Topo_AdjasentElectrodes);
                }
                else if ((mappings & InstantMeasureState.CoincideElectrodes) > 0)
                {
                    if (sb_.Length > 0)
                    {
                        append("");
                    }
                    append(Strings.MeasureDlg_State_Topo_CoincideElectrodes);
                }
            }

            // A too-short interval is reported last, after all other groups.
            if ((_error & InstantMeasureState.IntervalTooShort) > 0)
            {
                if (sb_.Length > 0)
                {
                    append("");
                }

                append(Strings.MeasureDlg_State_IntervalTooShort);
            }

            LineCount = _LineCount - 1;
            return sb_.ToString();
        }
    }
}
