/*
 * Calculates and manages EEG trends for one document form, in two modes. In browse mode it picks
 * the slots that need recalculation and rebuilds occurrence-based trends (sleep stages, spikes)
 * directly. It then clones the bound session into a trend session, runs a
 * TrendShardArrayCalculator under a DataProcessManager progress run, and writes the resulting data
 * banks back to the source session. In input mode it keeps one calculator in
 * ActiveTrendShardProcessor, which CheckInstantTrendManagementState starts and stops and
 * CalculateShardedTrendsPortion feeds with partial intervals. ExecuteTrendOperation dispatches the
 * trend commands from the UI and applies the collected refresh flags at the end. The class also
 * builds the time-aperture menu, keeps its toggle states current, and owns the trend channel
 * selector popup.
 */
namespace Ralvidor.EEG9.Managers;

using Elegant.Ui;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Ralvidor.CommonData;
using CommonProc = Ralvidor.CommonData.CommonProc;
using Ralvidor.Essentials;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Interface;
using Ralvidor.EEG9.Protection;
using Ralvidor.Hardware;
using Ralvidor.GARLARAView.Channel;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Media;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;

using Control = System.Windows.Forms.Control;
using TabPage = Elegant.Ui.TabPage;

/// <summary>
/// Instances hold per-document state (owner form, last progress manager, input-mode calculator,
/// running flag); the static members work only through the DocumentForm or session passed to them.
/// </summary>
internal class TrendProcessingManager
{
    /// <summary>
    /// When true, CalculateShardedTrendsCore_Browse dumps the calculator's banks through ShowBanks
    /// after every run.
    /// </summary>
    private static bool DebugMode = false;

    /// <summary>
    /// Owner form, used for info panels, montage adoption, time aperture changes and the channel
    /// menu's DataChange handler; Destroy sets it to null.
    /// </summary>
    private DocumentForm ParentDocForm;
    /// <summary>
    /// Progress manager of the latest browse calculation; each browse run replaces it and each
    /// input run sets it to null.
    /// </summary>
    private DataProcessManager TrendProcessMan = null;
    private const bool SelectOtherTrendAfterRemove = false;

    /// <summary>
    /// True while input-mode trend processing has been started; CheckInstantTrendManagementState
    /// writes it and CalculateShardedTrendsPortion checks it before processing.
    /// </summary>
    public bool _instantRunning = false;

    /// <summary>
    /// The owner is stored before CreateChannelMenu runs, because the menu subscribes
    /// ParentDocForm's handler and would dereference null otherwise.
    /// </summary>
    public TrendProcessingManager(DocumentForm Owner)
    {
        ParentDocForm = Owner;
        CreateChannelMenu();
    }

    /// <summary>
    /// The channel menu is torn down first, while ParentDocForm is still set, because unsubscribing
    /// its DataChange handler goes through ParentDocForm.
    /// </summary>
    public void Destroy()
    {
        DestroyChannelMenu();
        ParentDocForm = null;
        TrendProcessMan = null;
        ActiveTrendShardProcessor = null;
    }

    /// <summary>
    /// Suppresses the clustered occurrence behind a trend in the active window's session depository
    /// and relinks the trend's data. Returns false for a null link, a window that isn't an
    /// EEGWindow, a missing session or an unsupported base type. HR passes its primary channel UID,
    /// Events passes both primary and secondary UIDs, and the other kinds pass UID_DUMMY for both.
    /// </summary>
    private static bool TrendOccurrenceClear(DocumentForm form, ITrendLink tlink)
    {
        if (tlink == null) return false;
        bool result = false;
        EEGWindow eegwindow = form.ActiveDocumentWindow as EEGWindow;
        if (eegwindow != null)
        {
            ObsaNor.Session _session = eegwindow.GetBoundSession();
            if (_session != null)
            {
                // Undefined and UID_DUMMY are the defaults that each case overrides as its kind
                // needs.
                GlobalOccurrenceType type = GlobalOccurrenceType.Undefined;
                UID Link_UID = UIDDefinitions.UID_DUMMY;
                UID Link_RUID = UIDDefinitions.UID_DUMMY;
                TrendBaseDataType BaseType = tlink.Layout.KindPars.Kind.BaseType;
                switch (BaseType)
                {
                    // Occurrence nonsync
                    case TrendBaseDataType.CalculateOccurrences:
                        type = GlobalOccurrenceType.Cortex;
                        break;
                    // Sleep stages
                    case TrendBaseDataType.StagesOfSleep:
                        type = GlobalOccurrenceType.Artifact;
                        break;
                    // HR
                    case TrendBaseDataType.CalculateHR:
                        type = GlobalOccurrenceType.HR;
                        Link_UID = tlink.Layout.ActivePrimaryUID;
                        break;
                    // Spike data sync
                    case TrendBaseDataType.SpikeDetection:
                        type = GlobalOccurrenceType.Spikes;
                        break;
                    // Event
                    case TrendBaseDataType.Events:
                        type = GlobalOccurrenceType.Events;
                        Link_UID = tlink.Layout.ActivePrimaryUID;
                        Link_RUID = tlink.Layout.ActiveSecondaryUID;
                        break;
                    // Any other base type leaves before the depository is touched, so only these
                    // five kinds can be cleared.
                    default:
                        return false;
                }
                if (type != GlobalOccurrenceType.Undefined)
                {
                    // Only after suppression succeeds is the trend relinked, so the dashboard
                    // reads the now-suppressed occurrence data.
                    _session.Depository.SupressClusteredOccurrence(type, Link_UID, Link_RUID);
                    eegwindow.dashboard.LinkDataToTrend(tlink, false, true);
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Rebuilds the occurrence behind one slot and relinks it, only for StagesOfSleep and
    /// SpikeDetection; any other kind returns false. The session's Inputing flag is passed on as
    /// the input mode. A rebuild that returns OK links the slot; any other code except
    /// DataProcessor_Occurrence_Abandon goes to ErrorManager. Abandon is what
    /// RebuildTrendOccurrence returns when the user declines to overwrite existing spikes, so it is
    /// dropped without a message.
    /// </summary>
    private static bool RebuildTrendOccurrences(DocumentForm form, TrendSlotLayout slotLayout, bool ArtifactStructureChanged)
    {
        // A null layout yields false before the window is even looked up.
        if (slotLayout == null) return false;
        bool result = false;
        EEGWindow eegwindow = form.ActiveDocumentWindow as EEGWindow;
        if (eegwindow != null)
        {
            TrendBaseDataType BaseType = slotLayout.KindPars.Kind.BaseType;
            switch (BaseType)
            {
                // Sleep stages
                case TrendBaseDataType.StagesOfSleep:
                // Spike occurrence
                case TrendBaseDataType.SpikeDetection:
                    ObsaNor.Session _session = eegwindow.GetBoundSession();
                    if (_session != null)
                    {
                        string ErrorMessage = null;
                        EEG9ErrorCode err = RebuildTrendOccurrence(eegwindow.dashboard, slotLayout, ArtifactStructureChanged, _session.Parameters.Inputing, out ErrorMessage);
                        if (err == EEG9ErrorCode.OK)
                        {
                            eegwindow.dashboard.LinkDataToTrend(slotLayout);
                            result = true;
                        }
                        if (err != EEG9ErrorCode.OK)
                        {
                            string EnhancedInfo = ErrorMessage;
                            switch (err)
                            {
                                // Пользователь передумал
                                case EEG9ErrorCode.DataProcessor_Occurrence_Abandon:
                                    {
                                        break;
                                    }
                                default:
                                    {
                                        ErrorManager.ProcessError(err, EnhancedInfo);
                                        break;
                                    }
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Decides whether a slot's occurrence must be recomputed, then computes it by base type. A
    /// null layout gives Occurrence_Unavailable. An error state that forbids recalculation gives
    /// DataBank_SpecificError, with the dashboard's error text in ErrorMessage. In the OK state,
    /// Manual mode or structure-dependent mode without a structure change give Occurrence_Reuse,
    /// and spike slots ask the user first. Reasonable but non-OK states skip these checks and
    /// always recompute.
    /// </summary>
    private static EEG9ErrorCode RebuildTrendOccurrence(DashboardTrendsCompound _dashboard, TrendSlotLayout slotLayout, bool ArtifactStructureChanged, bool InputMode, out string ErrorMessage)
    {
        // This starting value is returned only for base types that reach the end of the switch
        // below.
        EEG9ErrorCode err = EEG9ErrorCode.NullReferenceAccess;
        ErrorMessage = null;
        if (slotLayout == null) return EEG9ErrorCode.DataProcessor_Occurrence_Unavailable;
        if (slotLayout.ErrorState.RecalculateReasonable(InputMode))
        {
            // Состояние не создает препятствий для перерасчета
            // Но пользователь может задать отдельный признак необходимости перерасчета
            // Так же такой признак автоматически устанавливается в зависимости от режима
            if (slotLayout.ErrorState == TrendErrorState.OK)
            {
                // The flags are tested with a bitwise AND, so any bit shared with Manual counts.
                if ((slotLayout.KindPars.RecalcMode & TrendRecalcMode.Manual) > 0)
                {
                    return EEG9ErrorCode.DataProcessor_Occurrence_Reuse;
                }
                // Example: RecalcMode with AutomaticDependedStructureChange and
                // ArtifactStructureChanged false returns Reuse; with true it falls through to
                // recalculation.
                if ((slotLayout.KindPars.RecalcMode & TrendRecalcMode.AutomaticDependedStructureChange) > 0)
                {
                    if (!ArtifactStructureChanged) return EEG9ErrorCode.DataProcessor_Occurrence_Reuse;
                }
                // Only spike detection asks for overwrite confirmation here; the HR confirmation
                // is handled in CalculateShardedTrendsCore_Browse.
                if (slotLayout.KindPars.Kind.BaseType == TrendBaseDataType.SpikeDetection)
                {
                    if (!OccurrenceRecalculatePermitted(_dashboard.BoundSession,
                        GlobalOccurrenceType.Spikes,
                        MultipleDefinitions.ANY_SOURCE,
                        MultipleDefinitions.ANY_SOURCE))
                    {
                        return EEG9ErrorCode.DataProcessor_Occurrence_Abandon;
                    }
                }
            }
        }
        else
        {
            // Non-reasonable states are reported with the dashboard's own text for that slot
            // rather than a generic code message.
            ErrorMessage = _dashboard.GetErrorString(slotLayout);
            return EEG9ErrorCode.DataBank_SpecificError;
        }
        // The dispatch below reads slotLayout.Kind, while the checks above read
        // slotLayout.KindPars.Kind.
        TrendBaseDataType BaseType = slotLayout.Kind.BaseType;
        switch (BaseType)
        {
            // Occurrence-calculation slots need no work here and report OK.
            case TrendBaseDataType.CalculateOccurrences:
                return EEG9ErrorCode.OK;

            // Sleep stages
            case TrendBaseDataType.StagesOfSleep:
                // The occurrence comes from GenerateFakeOccurrence with the Artifact type, spread
                // over LockedTotalCollapsedSampleCountMax samples.
                GraphicOccurrence FakeOcc = GenerateFakeOccurrence(GlobalOccurrenceType.Artifact,
                    _dashboard.BoundSession.Parameters.LockedTotalCollapsedSampleCountMax);
                // A fixed ten-entry stage set with random colours is built and assigned to the
                // session parameters, replacing any SleepStages value already there.
                SleepStageSet StageSet = new SleepStageSet();
                StageSet.Entries.Add(new SleepStageEntry(18, 10, CommonProc.GetRandomColor(false), "SleepStageR", "WQ0", "w"));
                StageSet.Entries.Add(new SleepStageEntry(19, 20, CommonProc.GetRandomColor(false), "SleepStageR", "IQ1", "i"));
                StageSet.Entries.Add(new SleepStageEntry(2, 30, CommonProc.GetRandomColor(false), "SleepStageR", "RQ1", "rem"));
                StageSet.Entries.Add(new SleepStageEntry(6, 40, CommonProc.GetRandomColor(false), "SleepStageR", "NR3Q1", "nr3"));
                StageSet.Entries.Add(new SleepStageEntry(5, 50, CommonProc.GetRandomColor(false), "SleepStageR", "NR2Q1", "nr2"));
                StageSet.Entries.Add(new SleepStageEntry(4, 60, CommonProc.GetRandomColor(false), "SleepStageR", "NR1Q1", "nr1"));
                StageSet.Entries.Add(new SleepStageEntry(16, 70, CommonProc.GetRandomColor(false), "SleepStageR", "AQ1", "a"));
                StageSet.Entries.Add(new SleepStageEntry(17, 80, CommonProc.GetRandomColor(false), "SleepStageR", "UN", "u"));
                StageSet.Entries.Add(new SleepStageEntry(-1, 90, CommonProc.GetRandomColor(false), "SleepStageR", "UNMQ1", "um"));
                StageSet.Entries.Add(new SleepStageEntry(1, 100, CommonProc.GetRandomColor(false), "SleepStageR", "WQ1", "wq9"));
                _dashboard.BoundSession.Parameters.SleepStages = StageSet;

                DataProcessManager StageProcMan = new DataProcessManager();
                StageProcMan.ResultErrorCode = EEG9ErrorCode.OK;
                // ResultErrorCode is set to OK just above, so the clustered occurrence is always
                // replaced in this branch; ErrorMessage stays null and OK is returned.
                if (StageProcMan.ResultErrorCode == EEG9ErrorCode.OK)
                {
                    _dashboard.BoundSession.Depository.ReplaceClusteredOccurrence(FakeOcc, true);
                }
                StageProcMan.ResultErrorMessage = "TEST";
                return StageProcMan.ResultErrorCode;

            // Spike occurrence
            case TrendBaseDataType.SpikeDetection:
                // The calculator works on the object returned by Clone, so the configuration
                // object itself is not handed to it.
                SpikeDetectionParameters sdpars = Config.Data.ProcCalcPar.SpikeDetect.Clone() as SpikeDetectionParameters;
                SpikeCalculator SpikeProc = new SpikeCalculator(_dashboard.BoundSession, sdpars);
                // The whole recording is processed as one interval.
                ProcessTickInterval EntireInterval = _dashboard.BoundSession.GetProcessIntervalForEntire(true);

                DataProcessManager SpikeProcMan = new DataProcessManager();
                SpikeProcMan.Title = Strings.Processing_Progress_Spikes_Title;

                ProgressOptions ProgressOps = ProgressOptions.ImmediateDisplayWindow |
                    ProgressOptions.ConfirmProcessBreak |
                    ProgressOptions.VisualBreakable |
                    ProgressOptions.PercentVisible |
                    ProgressOptions.VisualProgressAuto;

                IntervalMode BreakMode = IntervalMode.None;

                // The calculator's results and ResultErrorCode are read as soon as Launch returns.
                SpikeProcMan.Launch(SpikeProc, _dashboard.BoundSession, EntireInterval, BreakMode, ProgressOps);

                // Only a fully successful run replaces the stored spike occurrence; on any other
                // result the previous occurrence stays.
                if (SpikeProcMan.ResultErrorCode == EEG9ErrorCode.OK)
                {
                    _dashboard.BoundSession.Depository.ReplaceClusteredOccurrence(SpikeProc.ResultOccurrence, true);
                }
                // A user break is reported as NotCompleted with the dashboard's error text.
                // Callers therefore show it as an error rather than dropping it silently the way
                // they drop Abandon.
                if (SpikeProcMan.ResultErrorCode == EEG9ErrorCode.DataProcessor_BreakedByUser)
                {
                    SpikeProcMan.ResultErrorMessage = _dashboard.GetErrorString(slotLayout);
                    SpikeProcMan.ResultErrorCode = EEG9ErrorCode.DataProcessor_Occurrence_NotCompleted;
                }
                ErrorMessage = SpikeProcMan.ResultErrorMessage;
                return SpikeProcMan.ResultErrorCode;

        }
        // Base types without a handler show a plain message box and return NullReferenceAccess
        // from the initial err value.
        System.Windows.MessageBox.Show("Unknown occurrence rebuild method " + slotLayout.Kind.BaseType.ToString());
        return err;
    }

    /// <summary>
    /// Builds an occurrence whose tail is tiled with random clusters starting at sample 0, with
    /// expanded and collapsed offsets set equal. Each step begins where the previous one stopped,
    /// and the loop ends the first time a step's stop would pass SamplesMax. The remainder is left
    /// uncovered, and a SamplesMax below the minimum step gives an empty tail. Types other than the
    /// three handled get an empty cluster list.
    /// </summary>
    private static GraphicOccurrence GenerateFakeOccurrence(GlobalOccurrenceType OccType,
        long SamplesMax)
    {
        // TEST FUNC
        GraphicOccurrence occ = new GraphicOccurrence(OccType);
        occ.Tail = new OccurrenceTail();
        occ.Tail.Clusters = new TailClusterList();

        switch (OccType)
        {
            case GlobalOccurrenceType.Cortex:
                {
                    // Cortex steps are GetRandom(5000) + 100 samples long and carry a random phase
                    // from GetRandom(5). Example: offset 0 and a random 900 give a cluster over
                    // 0..1000, and the next step starts at 1000.
                    long offset = 0;
                    for (; ; )
                    {
                        long start = offset;
                        long stop = start + CommonProc.GetRandom(5000) + 100;
                        if (stop > SamplesMax) break;
                        int PhaseFake = CommonProc.GetRandom(5);
                        TailCluster cluster = new TailCluster(PhaseFake, start, stop);
                        cluster.CollapsedOffsetStart = start;
                        cluster.CollapsedOffsetStop = stop;
                        occ.Tail.IntegrateCluster(cluster);
                        offset = stop;
                    }
                    break;
                }
            case GlobalOccurrenceType.Artifact:
                {
                    // Artifact steps are GetRandom(2000) + 400 long, each tagged with a
                    // SleepStageID cast to int as its phase.
                    long offset = 0;
                    for (; ; )
                    {
                        long start = offset;
                        long stop = start + CommonProc.GetRandom(2000) + 400;
                        if (stop > SamplesMax) break;
                        SleepStageID StageID = SleepStageID.Undefined;
                        // Values 0 to 7 pick a stage; any other value, including 8, leaves StageID
                        // Undefined.
                        switch (CommonProc.GetRandom(10))
                        {
                            case 0: StageID = SleepStageID.R1; break;
                            case 1: StageID = SleepStageID.R2; break;
                            case 2: StageID = SleepStageID.R3; break;
                            case 3: StageID = SleepStageID.NR; break;
                            case 4: StageID = SleepStageID.UN; break;
                            case 5: StageID = SleepStageID.NREM1; break;
                            case 6: StageID = SleepStageID.NREM2; break;
                            case 7: StageID = SleepStageID.NREM3; break;
                            case 8: StageID = SleepStageID.Undefined; break;
                        }
                        TailCluster cluster = new TailCluster((int)StageID, start, stop);
                        cluster.CollapsedOffsetStart = start;
                        cluster.CollapsedOffsetStop = stop;
                        occ.Tail.IntegrateCluster(cluster);
                        offset = stop;
                    }
                    break;
                }
            case GlobalOccurrenceType.Spikes:
                {
                    // Spike clusters cover only the first 10 + GetRandom(210) samples of each
                    // step, so spikes are separated by gaps. The SamplesMax check uses the step
                    // end, so every cluster ends inside the range.
                    long offset = 0;
                    for (; ; )
                    {
                        long start = offset;
                        long stop = start + CommonProc.GetRandom(5000) + 100;

                        long DurationFake = CommonProc.GetRandom(210) + 10;
                        if (stop > SamplesMax) break;
                        int PhaseFake = CommonProc.GetRandom(5);
                        TailCluster cluster = new TailCluster(PhaseFake, start, start + DurationFake);
                        cluster.CollapsedOffsetStart = start;
                        cluster.CollapsedOffsetStop = start + DurationFake;
                        occ.Tail.IntegrateCluster(cluster);
                        offset = stop;
                    }
                    break;
                }
        }
        return occ;
    }

    /// <summary>
    /// Maps data bank error codes to EEG9 error codes, looking only at banks flagged Recalculated.
    /// Each mapped error overwrites the previous one, so the last recalculated bank with a mapped
    /// code decides the result. Unmapped codes, non-recalculated banks and a null array leave OK.
    /// </summary>
    private EEG9ErrorCode CheckBanksError(DataBankArray _Banks)
    {
        EEG9ErrorCode result = EEG9ErrorCode.OK;
        if (_Banks != null)
        {
            foreach (DataBankGeneric bank in _Banks)
            {
                if (bank.Recalculated)
                {
                    switch (bank.BankErrorCode)
                    {
                        case DataBankErrorCode.ConflictOfOperationalModes:
                            {
                                result = EEG9ErrorCode.DataBank_ConflictOfOperationalModes;
                                break;
                            }
                        case DataBankErrorCode.ConflictOfForcingModes:
                            {
                                result = EEG9ErrorCode.DataBank_ConflictOfForcingModes;
                                break;
                            }
                        case DataBankErrorCode.TooMuchArtifactedInterval:
                            {
                                result = EEG9ErrorCode.DataBank_NoDataIntervalTooMuchArtifactedInterval;
                                break;
                            }
                        case DataBankErrorCode.TooShortNonArtifactedInterval:
                            {
                                result = EEG9ErrorCode.DataBank_NoDataIntervalTooShortNonArtifactedInterval;
                                break;
                            }
                        case DataBankErrorCode.TooShortInterval:
                            {
                                result = EEG9ErrorCode.DataBank_NoDataIntervalTooShort;
                                break;
                            }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Recalculates trends at the user's or the device's request and refreshes the window. Returns
    /// false when trends are unavailable or inactive. During live input it rebuilds the instant
    /// processor instead and returns true. Otherwise it runs the browse core, relinks, and adjusts
    /// scales on OK or Abandon. It refreshes plots, dashboard and trend info panel in every case,
    /// and reports errors only when SilentMode is false. The return is true only for OK.
    /// </summary>
    public bool CalculateShardedTrends(EEGWindow eegwindow,
        ITrendLink tlink,
        bool SilentMode)
    {
        // Manual launch

        if (!eegwindow.TrendsAvailableAndActive) return false;

        ObsaNor.Session _boundSession = eegwindow.GetBoundSession();
        // Live input takes the instant path; that path expects ActiveTrendShardProcessor to exist
        // already, as started by CheckInstantTrendManagementState.
        if (_boundSession.Parameters.Inputing)
        {
            ModifyTrendInstantManagement(eegwindow, _boundSession);
            return true;
        }
        string ErrorMessage = null;
        EEG9ErrorCode err = EEG9ErrorCode.OK;

        ProgressOptions ProgressOps = ProgressOptions.ImmediateDisplayWindow |
            ProgressOptions.ConfirmProcessBreak |
            ProgressOptions.VisualBreakable |
            ProgressOptions.PercentVisible;
        // Silent runs leave out VisualProgressAuto; OR-ing in None changes nothing.
        if (!SilentMode)
            ProgressOps |= ProgressOptions.VisualProgressAuto;
        else
            ProgressOps |= ProgressOptions.None;

        // A fresh parameter object per call; the browse core fills its TrendSlotList and
        // MonoRecalculateMode, which are read back below.
        TrendArrayCalcParameters trendCalcParams = Config.Data.ProcCalcPar.GetTrendCalculationParameters(false);
        err = CalculateShardedTrendsCore_Browse(eegwindow.dashboard,
            trendCalcParams,
            tlink,
            eegwindow.TrendsAvailableAndActive,
            ProgressOps,
            out ErrorMessage);
        // Trends are relinked even after a failure, so the dashboard shows whatever banks the
        // session now holds.
        if (eegwindow.dashboard != null) eegwindow.dashboard.LinkDataToTrends(false);

        bool ShowFail = false;
        if ((err == EEG9ErrorCode.OK) ||
            (err == EEG9ErrorCode.DataProcessor_Occurrence_Abandon))
        {
            if (eegwindow.dashboard != null)
            {
                // MonoRecalculateMode is set by the core when a single trend was given. Its
                // negation is passed as AdjustAllTrends' Forced argument, so a full recalculation
                // adjusts every listed slot and a single-trend run adjusts only slots marked
                // PrimaryRecalculation.
                bool GradientAdjustEnabled = !trendCalcParams.MonoRecalculateMode;
                AdjustAllTrends(eegwindow.dashboard,
                    trendCalcParams.TrendSlotList,
                    true,
                    GradientAdjustEnabled);
            }
        }
        else
        {
            ShowFail = true;
        }

        eegwindow.ComplexUpdate(PlotViewUpdateMode.RefreshAllTrendChannels,
            DashboardUpdateMode.RefreshAll & ~DashboardUpdateMode.MainProgramCaptionUpdate,
            DerivationsUpdateMode.RefreshAllDerivationItems);
        ParentDocForm.UpdateInfoPanels(InfoPanelType.TrendListInfo, true, true, true);

        // Abandon counts as handled above, so only the other failure codes reach ErrorManager.
        if (ShowFail && !SilentMode)
        {
            string EnhancedInfo = ErrorMessage;
            ErrorManager.ProcessError(err, EnhancedInfo);
        }

        // An Abandon still refreshes and adjusts the trends, but the call reports false.
        return err == EEG9ErrorCode.OK;
    }

    /// <summary>
    /// Browse-mode calculation core, returning an error code with optional text. It validates and
    /// refreshes banks and decides whether the artifact structure changed. For a single trend it
    /// applies the same reuse and confirmation rules as RebuildTrendOccurrence. It builds the slot
    /// list and rebuilds occurrence-dependent slots. If session-linked slots need work, it runs the
    /// shard calculator on a cloned trend session and installs the resulting banks. Nothing here is
    /// tied to live input: Inputing is fixed to false.
    /// </summary>
    public EEG9ErrorCode CalculateShardedTrendsCore_Browse(DashboardTrendsCompound _dashboard,
        TrendArrayCalcParameters TrendCalcParams,
        ITrendLink tlink,
        bool AvailableAndActive,
        ProgressOptions progressoptions,
        out string ErrorMessage)
    {
        ErrorMessage = null;
        // Both checks return before the session is read, so a dashboard without Pars never reaches
        // the banks.
        if (_dashboard == null) return EEG9ErrorCode.NullReferenceAccess;
        if (_dashboard.Pars == null) return EEG9ErrorCode.NullReferenceAccess;

        ObsaNor.Session _session = _dashboard.BoundSession;

        // The return value of ValidateDataBanks decides whether the structure counts as changed
        // without comparing banks.
        bool ValueStructureChanged = _session.ValidateDataBanks();

        _session.Banks.UpdateSessionData(_session, false);
        // With no samples at all there is nothing to calculate, and slot lists are never built.
        if (_session.Parameters.TotalExpandedSampleCountMax == 0)
        {
            return EEG9ErrorCode.DataBank_EmptyDataToCalculate;
        }
        //"Current banks equal fresh ones"
        DataBankArray _CurrentBanks = _session.Banks;
        // triggered starts true, so a missing bank array or a change reported by validation forces
        // recalculation. Otherwise it is true only when the current banks differ from the artifact
        // list or total sample count.
        bool triggered = true;
        if ((_CurrentBanks != null) && !ValueStructureChanged)
        {
            triggered = !_CurrentBanks.IsSameDataStructure(_session.Depository.ArtifactList, _session.Parameters.TotalExpandedSampleCountMax);
        }
        // A non-null link switches to single-trend mode; CalculateShardedTrends reads this flag
        // back after the call.
        TrendCalcParams.MonoRecalculateMode = tlink != null;

        // Вычисления включены в интерфейсе
        bool Inputing = false;

        // Для интерфейса пользователя, однократного расчета в обозревателе
        if (TrendCalcParams.MonoRecalculateMode)
        {
            // Same gatekeeping as RebuildTrendOccurrence, but the confirmation here is for HR
            // trends keyed to the trend's primary channel.
            if (tlink.Layout.ErrorState.RecalculateReasonable(Inputing))
            {
                // Состояние не создает препятствий для перерасчета
                // Но пользователь может задать отдельный признак необходимости перерасчета
                // Так же такой признак автоматически устанавливается в зависимости от режима
                if (tlink.Layout.ErrorState == TrendErrorState.OK)
                {
                    if ((tlink.Layout.KindPars.RecalcMode & TrendRecalcMode.Manual) > 0)
                    {
                        return EEG9ErrorCode.DataProcessor_Occurrence_Reuse;
                    }
                    if ((tlink.Layout.KindPars.RecalcMode & TrendRecalcMode.AutomaticDependedStructureChange) > 0)
                    {
                        if (!triggered) return EEG9ErrorCode.DataProcessor_Occurrence_Reuse;
                    }
                    if (tlink.Layout.KindPars.Kind.BaseType == TrendBaseDataType.CalculateHR)
                    {
                        UID PrimaryChannel = tlink.Layout.ActivePrimaryUID;
                        if (!OccurrenceRecalculatePermitted(_session,
                            GlobalOccurrenceType.HR,
                            PrimaryChannel,
                            MultipleDefinitions.ANY_SOURCE))
                        {
                            return EEG9ErrorCode.DataProcessor_Occurrence_Abandon;
                        }
                    }
                }
            }
            else
            {
                ErrorMessage = _dashboard.GetErrorString(tlink.Layout);
                return EEG9ErrorCode.DataBank_SpecificError;
            }
        }
        // The calculator sees the dashboard's configuration through TrendCalcParams.
        TrendCalcParams.ConfigPars = _dashboard.Pars;

        List<TrendSlotLayout> SeparatedTrendList = new List<TrendSlotLayout>();
        bool TrendsAvailable = false;
        // When trends are unavailable or inactive, no slot list is built and TrendsAvailable stays
        // false, which leads to Occurrence_Unavailable below.
        if (AvailableAndActive)
        {
            TrendsAvailable = CreateSlotList(tlink,
                TrendCalcParams,
                _dashboard.Pars,
                triggered,
                Inputing,
                out SeparatedTrendList);
        }

        bool RebuildOccirrencePerformed = false;
        if (SeparatedTrendList.Count > 0)
        {
            // In single-trend mode the separated list holds at most the linked slot, and its
            // rebuild result is returned at once without running the shard calculator.
            if (TrendCalcParams.MonoRecalculateMode)
            {
                // The return inside the loop ends the method on the first entry.
                foreach (TrendSlotLayout layout in SeparatedTrendList)
                {
                    EEG9ErrorCode err0 = RebuildTrendOccurrence(_dashboard, layout, triggered, Inputing, out ErrorMessage);
                    return err0;
                }
                return EEG9ErrorCode.OK;
            }
            else
            {
                // For a full recalculation each occurrence rebuild is attempted and failures are
                // skipped; success is only remembered for the fallback below.
                foreach (TrendSlotLayout layout in SeparatedTrendList)
                {
                    EEG9ErrorCode err1 = RebuildTrendOccurrence(_dashboard, layout, triggered, Inputing, out ErrorMessage);
                    if (err1 == EEG9ErrorCode.OK) RebuildOccirrencePerformed = true; // Else ignore
                }
            }
        }
        // No session-linked slot requires recalculation, so the outcome depends on whether any
        // occurrence rebuild succeeded.
        if (!TrendsAvailable)
        {
            if (!RebuildOccirrencePerformed)
            {
                // A failed rebuild in the loop may have filled ErrorMessage, so it is cleared
                // before returning Unavailable.
                ErrorMessage = null;
                return EEG9ErrorCode.DataProcessor_Occurrence_Unavailable;
            }
            else
            {
                return EEG9ErrorCode.OK;
            }
        }

        // Clone session and view for processing
        ObsaNor.Session TrendSession = CreateTrendSession(_session);
        if (TrendSession == null)
        {
            return EEG9ErrorCode.Client_SessionCreationFailure;
        }

        // Browse mode; the input core uses InputModeInit or InputMode instead.
        GlobalTrendCalculatorMode WorkMode = GlobalTrendCalculatorMode.BrowseMode;
        TrendShardArrayCalculator TrendCalc =
            new TrendShardArrayCalculator(TrendSession, TrendCalcParams, WorkMode,
            Program.TestModeEnabled);
        // Test mode lowers CalculateSecondsMin to 1.
        if (Program.TestModeEnabled)
        {
            TrendCalc.CalculateSecondsMin = 1;
        }

        ViewComposite viewComposite = TrendCalc.CreateTrendCalculationStructure(_session.View,
            _CurrentBanks,
            triggered);
        // When no calculation structure is returned, the trend session keeps the view cloned from
        // the source session in CreateTrendSession.
        if (viewComposite != null)
        {
            TrendSession.View = viewComposite.Clone() as ViewComposite;
            TrendSession.Input.BinariesReconciled = false; // To reconcile artifact space
            TrendSession.KillActiveView();
            ParentDocForm.AdoptMontage(TrendSession, true, false, false);
        }

        // The interval covers the whole trend session.
        ProcessTickInterval EntireInterval = TrendSession.GetProcessIntervalForEntire(true);

        TrendProcessMan = new DataProcessManager();
        TrendProcessMan.Title = Strings.Processing_Progress_Trends_Title;

        IntervalMode BreakMode = IntervalMode.None;

        // TrendProcessMan holds the progress run, so its ResultErrorCode is the method's result
        // after the mapping below.
        TrendProcessMan.Launch(TrendCalc, TrendSession, EntireInterval, BreakMode, progressoptions);

        // On Abandon the new banks are emptied and the older bank array is reinstated below, so
        // the session ends up with its previous trend data.
        if (TrendProcessMan.ResultErrorCode == EEG9ErrorCode.DataProcessor_Occurrence_Abandon)
        {
            // Пользователь передумал
            TrendCalc.Banks.Clear();
        }
        // On OK the new banks become the session's banks, and ResultErrorCode is replaced by any
        // bank-level error. Example: a run that finishes OK but has one recalculated bank with
        // TooShortInterval returns DataBank_NoDataIntervalTooShort.
        if (TrendProcessMan.ResultErrorCode == EEG9ErrorCode.OK)
        {
            _session.SetDataBanks(TrendCalc.Banks);
            TrendProcessMan.ResultErrorCode = CheckBanksError(TrendCalc.Banks);
            _session.Banks.UpdateSessionData(_session, true);
        }
        else if (TrendProcessMan.ResultErrorCode == EEG9ErrorCode.DataProcessor_Occurrence_Abandon)
        {
            // Пользователь передумал
            // Trend processing not performed at all. Use older banks
            TrendCalc.Old_Banks.ReassignTracers();
            // ReassignTracers is called on the old banks before they go back into the session. The
            // code is then recomputed from those banks, so an Abandon usually comes back as OK
            // unless an old bank carries an error.
            _session.SetDataBanks(TrendCalc.Old_Banks);
            TrendProcessMan.ResultErrorCode = CheckBanksError(TrendCalc.Old_Banks);
            _session.Banks.UpdateSessionData(_session, true);
        }
        // Any other result, such as a user break, leaves the session's banks as they were and
        // returns that code unchanged.
        if (DebugMode) TrendCalc.ShowBanks("AFTERMATH ", TrendCalc.Banks);

        return TrendProcessMan.ResultErrorCode;
    }

    /// <summary>
    /// Set only when input-mode processing is initialised, and true when the session input state is
    /// Direct at that moment.
    /// </summary>
    public bool SessionSecured { get; set; } = false;

    /// <summary>
    /// Input-mode calculation core. With GlobalInputInit the session banks are cleared first. It
    /// builds the slot list as input mode, with no structure change assumed, and creates the trend
    /// session and calculator. It keeps that calculator as ActiveTrendShardProcessor and prepares
    /// it through ProcessInShell. It then maps the calculator's banks back onto the source session.
    /// A null calculation structure returns Occurrence_Reuse before any processing; otherwise OK is
    /// returned once the banks are mapped back.
    /// </summary>
    private EEG9ErrorCode CalculateShardedTrendsCore_Input(EEGWindow eegwindow,
        TrendArrayCalcParameters TrendCalcParams,
        ITrendLink tlink,
        bool GlobalInputInit)
    {
        if (eegwindow.dashboard == null) return EEG9ErrorCode.NullReferenceAccess;
        if (eegwindow.dashboard.Pars == null) return EEG9ErrorCode.NullReferenceAccess;

        ObsaNor.Session _session = eegwindow.GetBoundSession();
        bool ValueStructureChanged = false;
        bool Inputing = true;

        if (GlobalInputInit)
        {
            _session.SetDataBanks(null);
            // SessionSecured changes only here, on global initialisation.
            SessionSecured = _session.Input.State == ProcessingSecureState.Direct;
        }

        DataBankArray _CurrentBanks = _session.Banks;

        // The banks present on entry are refreshed with the true flag first. ValidateDataBanks may
        // then change the session's bank array, so Banks is read again and refreshed with false.
        if (_CurrentBanks != null) _CurrentBanks.UpdateSessionData(_session, true);

        _session.ValidateDataBanks();

        _session.Banks.UpdateSessionData(_session, false);

        TrendCalcParams.ConfigPars = eegwindow.dashboard.Pars;

        List<TrendSlotLayout> SeparatedTrendList = new List<TrendSlotLayout>();

        bool TrendsAvailable = false;
        if (eegwindow.TrendsAvailableAndActive)
            TrendsAvailable = CreateSlotList(tlink,
                TrendCalcParams,
                eegwindow.dashboard.Pars,
                ValueStructureChanged,
                Inputing,
                out SeparatedTrendList);

        // Input runs have no progress manager, so the one left by a browse run is dropped.
        TrendProcessMan = null;

        ObsaNor.Session TrendSession = CreateTrendSession(_session);
        if (TrendSession == null)
        {
            return EEG9ErrorCode.Client_SessionCreationFailure;
        }

        // InputModeInit is used only on the first start; later rebuilds from
        // ModifyTrendInstantManagement use InputMode.
        GlobalTrendCalculatorMode WorkMode = GlobalInputInit ? GlobalTrendCalculatorMode.InputModeInit : GlobalTrendCalculatorMode.InputMode;
        TrendShardArrayCalculator TrendCalc = new TrendShardArrayCalculator(TrendSession, TrendCalcParams, WorkMode,
            Program.TestModeEnabled);
        // Stored before the structure is built so that ProcessInShell, GetTrendsSession and
        // CalculateShardedTrendsPortion all reach this calculator.
        ActiveTrendShardProcessor = TrendCalc;
        ViewComposite viewComposite = TrendCalc.CreateTrendCalculationStructure(_session.View,
            _CurrentBanks,
            ValueStructureChanged);
        if (viewComposite != null)
        {
            TrendSession.View = viewComposite.Clone() as ViewComposite;
            TrendSession.Input.BinariesReconciled = false; // To reconcile artifact space
            TrendSession.KillActiveView();
            ParentDocForm.AdoptMontage(TrendSession, true, false, true);
        }
        else
        {
            // Without a calculation structure, processing is skipped and the session banks are
            // left untouched.
            return EEG9ErrorCode.DataProcessor_Occurrence_Reuse;
        }

        // Its boolean result is not checked here; the banks are mapped back either way.
        bool result = ProcessInShell();

        // R E V E R S E   M A P P I N G
        _session.SetDataBanks(TrendCalc.Banks);
        // The refresh passes false here, as in the browse core before calculation.
        _session.Banks.UpdateSessionData(_session, false);

        return EEG9ErrorCode.OK;
    }

    /// <summary>
    /// Static dispatcher for trend commands. It does nothing unless the active window is an
    /// EEGWindow. Each case records which plots, dashboard parts, selectors and panels to refresh,
    /// and whether to save dashboard parameters. Everything is applied together after the switch in
    /// a fixed order. A return inside a case skips all of that.
    /// </summary>
    public static void ExecuteTrendOperation(DocumentForm docForm, TrendOperation TrendOp, TrendRequestMode Mode = TrendRequestMode.Auto, TrendSlotLayout SlotLayout_ = null)
    {
        bool SaveDashboardParameters = false;
        // Operations act only on EEG windows; any other active window makes the whole call a
        // no-op.
        EEGWindow eegwindow = docForm.ActiveDocumentWindow as EEGWindow;
        if (eegwindow != null)
        {
            bool _dashboardTrendsChanged = false;
            bool Change = false;
            SelectorScope ChannelSelectorScope = SelectorScope.None;
            SelectorScope DerivationSelectorScope = SelectorScope.None;
            PlotViewUpdateMode PlotViewUpdate = PlotViewUpdateMode.None;
            DashboardUpdateMode DashboardUpdate = DashboardUpdateMode.None;
            DerivationsUpdateMode DerivationsUpdate = DerivationsUpdateMode.None;
            InfoPanelType PanelInfoUpdate = InfoPanelType.None;
            switch (TrendOp)
            {
                case TrendOperation.Build:
                    {
                        ITrendLink tlink = null;
                        if (Mode.TrendLinkRequired())
                        {
                            // Modes that need a concrete trend abort silently when none is
                            // resolved.
                            tlink = eegwindow.dashboard.GetTrendLink(Mode);
                            if (tlink == null) return;
                        }
                        // The instance manager on the form does the calculation; refresh flags are
                        // set only when it reports success.
                        if (docForm.TrendMan.CalculateShardedTrends(eegwindow, tlink, false))
                        {
                            DashboardUpdate = DashboardUpdateMode.ReinitialiseCurves;
                            PanelInfoUpdate |= InfoPanelType.TrendListInfo;
                            ChannelSelectorScope = SelectorScope.None;
                            DerivationSelectorScope = SelectorScope.InvisibleEnableHotkeys;
                            _dashboardTrendsChanged = true;
                        }
                        break;
                    }
                case TrendOperation.RebuildOccurrence:
                    {
                        // With a link, the link must be a DashScrollerTrend for its layout to be
                        // used. Without one, only Auto mode rebuilds, using the SlotLayout_
                        // argument. ArtifactStructureChanged is passed as true, so
                        // structure-dependent slots are not held back as unchanged.
                        if (Mode.TrendLinkRequired())
                        {
                            ITrendLink tlink = eegwindow.dashboard.GetTrendLink(Mode);
                            if (tlink == null) return;
                            DashScrollerTrend dashTrend = tlink as DashScrollerTrend;
                            if (dashTrend == null) return;
                            if (RebuildTrendOccurrences(docForm, dashTrend.Layout, true))
                            {
                                // Rebuild plots
                                PlotViewUpdate = PlotViewUpdateMode.RefreshAllTrendChannels;
                                DashboardUpdate = DashboardUpdateMode.ReinitialiseCurves;
                                PanelInfoUpdate |= InfoPanelType.TrendListInfo;
                                _dashboardTrendsChanged = true;
                            }
                        }
                        else if ((Mode == TrendRequestMode.Auto) && (RebuildTrendOccurrences(docForm, SlotLayout_, true)))
                        {
                            // Rebuild plots
                            PlotViewUpdate = PlotViewUpdateMode.RefreshAllTrendChannels;
                            DashboardUpdate = DashboardUpdateMode.ReinitialiseCurves;
                            PanelInfoUpdate |= InfoPanelType.TrendListInfo;
                            _dashboardTrendsChanged = true;
                        }
                        break;
                    }
                case TrendOperation.RemoveOccurrence:
                    {
                        if (Mode.TrendLinkRequired())
                        {
                            ITrendLink tlink = eegwindow.dashboard.GetTrendLink(Mode);
                            if (tlink == null) return;
                            // Occurrence removal needs a resolved trend; without a link-required
                            // mode nothing happens.
                            if (TrendOccurrenceClear(docForm, tlink))
                            {
                                // Rebuild plot
                                PlotViewUpdate = PlotViewUpdateMode.RefreshAllTrendChannels;
                                DashboardUpdate = DashboardUpdateMode.ReinitialiseCurves;
                                PanelInfoUpdate |= InfoPanelType.TrendListInfo;
                                _dashboardTrendsChanged = true;
                            }
                        }
                        break;
                    }
                case TrendOperation.Insert:
                case TrendOperation.Append:
                    {
                        // cnt starts at -1, so without a selected trend the new slot goes to index
                        // 0. With the selected slot at index 2 it goes to index 3.
                        int cnt = -1;
                        ITrendLink tlink = null;
                        TrendSlotLayout tslot = null;
                        {
                            tlink = eegwindow.dashboard.GetTrendLink(Mode);
                            if (tlink != null)
                            {
                                tslot = eegwindow.dashboard.Pars.Layout.GetTrendSlotLayout(tlink.Layout.InstanceID);
                                cnt = eegwindow.dashboard.Pars.Layout.GetTrendSlotLayoutIndex(tlink.Layout.InstanceID);
                            }
                        }
                        // Kind parameters come from the template slot; without them no slot is
                        // added and no refresh is requested.
                        TrendKindParameters Desc = eegwindow.dashboard.Pars.GetTrendKindParameters(SlotLayout_);
                        if (Desc != null)
                        {
                            // Force to trend notification mode (only one notification possible)
                            bool GenerateNewTrend = true;
                            // For a singular kind with a slot already in the layout, that slot is
                            // selected and no second one is created.
                            if (Desc.Singular)
                            {
                                TrendSlotLayout tslot0 = eegwindow.dashboard.Pars.Layout.GetTrendSlotLayout(SlotLayout_);
                                if (tslot0 != null)
                                {
                                    eegwindow.dashboard.SelectTrendSlot(tslot0);
                                    GenerateNewTrend = false;
                                }
                            }
                            if (GenerateNewTrend)
                            {
                                // Insert new one
                                TrendSlotLayout tslot0 = SlotLayout_.Clone() as TrendSlotLayout;
                                // The clone is detached from the template's dependencies before it
                                // joins the layout.
                                tslot0.ClearDependencies();
                                if (eegwindow.dashboard.Pars.Layout.AddTrendSlotLayout(tslot0, cnt + 1))
                                {
                                    // Assign default parameters
                                    Desc.SetMandatoryParameters();
                                    // Mandatory parameters are set on Desc before they are
                                    // assigned, so the new slot gets them. The template's value
                                    // scale is then checked against the new slot.
                                    tslot0.Assign(Desc); // Settings from template, incl. name
                                    tslot0.ValidateValueScaleAdjust(SlotLayout_.Adj_ValueScale); // Retrieve selected
                                    eegwindow.dashboard.SetSelectedSlotInstaneID(tslot0.InstanceID);
                                    if (TrendOp == TrendOperation.Append)
                                    {
                                        // Only Append applies the recent parameters and picks an
                                        // initial channel; Insert keeps what Assign gave.
                                        tslot0.SetRecentParameters();
                                        eegwindow.dashboard.SetIntialChannel(tslot0);
                                    }
                                    eegwindow.RebuildEntireDashboard(false);
                                }
                            }
                            eegwindow.dashboard.Pars.Parameters.Name = null; // Fake, force retitling with third party operation
                            // These flags and the save are set even when no new slot was added,
                            // for example when a singular slot was only selected.
                            DashboardUpdate = DashboardUpdateMode.RegenerateEntirely & ~DashboardUpdateMode.MainProgramCaptionUpdate;
                            DerivationSelectorScope = SelectorScope.Current | SelectorScope.InvisibleEnableHotkeys;
                            ChannelSelectorScope = SelectorScope.Current | SelectorScope.InvisibleEnableHotkeys;
                            if (Desc.Kind.BaseType == TrendBaseDataType.CalculateOccurrences) PanelInfoUpdate |= InfoPanelType.AnalyticInfo;
                            PanelInfoUpdate |= InfoPanelType.TrendListInfo;
                            _dashboardTrendsChanged = true;
                            Change = true;
                            SaveDashboardParameters = true;
                        }
                        break;
                    }
                case TrendOperation.Duplicate:
                    {
                        if (Mode.TrendLinkRequired())
                        {
                            ITrendLink tlink = eegwindow.dashboard.GetTrendLink(Mode);
                            if (tlink == null) return;
                            TrendSlotLayout tslot = eegwindow.dashboard.Pars.Layout.GetTrendSlotLayout(tlink.Layout.InstanceID);
                            // Duplicate runs Insert with the selected slot as template and returns
                            // right away, so the refreshes happen once, inside that nested call.
                            ExecuteTrendOperation(docForm, TrendOperation.Insert, Mode, tslot);
                            return;
                        }
                        break;
                    }
                case TrendOperation.Remove:
                    {
                        int trendindex = -1;
                        ITrendLink tlink = null;
                        if (Mode.TrendLinkRequired())
                        {
                            tlink = eegwindow.dashboard.GetTrendLink(Mode);
                            if (tlink == null)
                            {
                                if (Mode == TrendRequestMode.KeyboardCtrl || Mode == TrendRequestMode.KeyboardShift)
                                    MBox.ShowSplitted(Strings.ErrorMsg_AskSelectTrendToDelete, SystemIcons.Exclamation);
                                return;
                            }
                            // Current trend
                            trendindex = eegwindow.dashboard.GetTrendSlotIndex(tlink.Layout.InstanceID);
                            // Ctrl, Alt and the others' request remove every slot but the one
                            // named; a plain remove deletes only that slot.
                            if ((Mode == TrendRequestMode.KeyboardCtrl) || (Mode == TrendRequestMode.KeyboardAlt) || (Mode == TrendRequestMode.Others))
                                eegwindow.dashboard.Pars.Layout.RemoveAllTrendSlotLayouts(tlink.Layout.InstanceID);
                            else
                                eegwindow.dashboard.Pars.Layout.RemoveTrendSlotLayout(tlink.Layout.InstanceID);
                        }
                        else
                        {
                            // Without a link-required mode every slot is removed; -1 names no slot
                            // to keep.
                            eegwindow.dashboard.Pars.Layout.RemoveAllTrendSlotLayouts(-1);
                        }
                        // The dashboard is rebuilt right after the layout change, before the
                        // collected refresh flags are applied.
                        eegwindow.RebuildEntireDashboard(false);
                        ChannelSelectorScope = SelectorScope.None;
                        eegwindow.dashboard.Pars.Parameters.Name = null; // Fake, force retitling with third party operation
                        DashboardUpdate = DashboardUpdateMode.RegenerateEntirely & ~DashboardUpdateMode.MainProgramCaptionUpdate;
                        PanelInfoUpdate |= InfoPanelType.TrendListInfo;
                        DerivationSelectorScope = SelectorScope.Current | SelectorScope.InvisibleEnableHotkeys;
                        _dashboardTrendsChanged = true;
                        Change = true;
                        SaveDashboardParameters = true;

                        break;
                    }
                case TrendOperation.MoveUp:
                case TrendOperation.MoveDown:
                    {
                        if (Mode.TrendLinkRequired())
                        {
                            ITrendLink tlink = eegwindow.dashboard.GetTrendLink(Mode);
                            if (tlink != null)
                            {
                                // Moving swaps the slot with its neighbour at index cnt-1 or
                                // cnt+1; when SwapTrendSlotLayout refuses, nothing is rebuilt or
                                // saved.
                                int cnt = eegwindow.dashboard.Pars.Layout.GetTrendSlotLayoutIndex(tlink.Layout.InstanceID);
                                int newCnt = cnt - 1;
                                if (TrendOp == TrendOperation.MoveDown) newCnt = cnt + 1;
                                if (eegwindow.dashboard.Pars.Layout.SwapTrendSlotLayout(cnt, newCnt))
                                {
                                    eegwindow.RebuildEntireDashboard(false);
                                    eegwindow.dashboard.Pars.Parameters.Name = null; // Fake, force retitling with third party operation
                                    DashboardUpdate = DashboardUpdateMode.RegenerateEntirely & ~DashboardUpdateMode.MainProgramCaptionUpdate;
                                    _dashboardTrendsChanged = true;
                                    SaveDashboardParameters = true;
                                }
                            }
                        }
                        break;
                    }
                case TrendOperation.ExportToGraphic:
                    {
                        // Graphic export goes through the static Launch, while the media and
                        // conclusion exports use an instance and Launch_.
                        PublishManagerEx.Launch(eegwindow.dashboard, PublishTarget.Graphic, PublishDataFormat.Native, PublishFlags.Visual, null);
                        break;
                    }
                case TrendOperation.ExportToMedia:
                    {
                        PublishManagerEx pman = new PublishManagerEx();
                        if (pman.Launch_(eegwindow.dashboard, PublishTarget.Media, PublishDataFormat.Video, PublishFlags.Visual, null))
                        {
                        }
                        break;
                    }
                case TrendOperation.ExportToConclusion:
                    {
                        {
                            // An empty or missing file name cancels the export, and the method
                            // returns before any refresh.
                            string RawFilename = docForm.GenerateConclusionFileName();
                            if (string.IsNullOrEmpty(RawFilename)) return;

                            PublishManagerEx pman = new PublishManagerEx();
                            if (pman.Launch_(eegwindow.dashboard,
                                PublishTarget.Conclusion,
                                PublishDataFormat.Native,
                                PublishFlags.Visual,
                                RawFilename))
                            {
                                // The conclusion is posted to the external application only after
                                // a successful publish.
                                pman.PostToExternalApplication(eegwindow.GetBoundSession(), docForm.ExternalAppManager, true);
                            }
                            break;
                        }
                    }
                case TrendOperation.PropTrend:
                    {
                        ITrendLink tlink = null;
                        if (Mode.TrendLinkRequired())
                        {
                            tlink = eegwindow.dashboard.GetTrendLink(Mode);
                            if (tlink == null) return;
                        }
                        // When the mode needs no link, tlink stays null and the dialog gets none.
                        ShowProperties(docForm, eegwindow.dashboard.Pars, tlink);
                        break;
                    }
            }
            // ComplexUpdate runs first so the dashboard is regenerated before ribbon, selectors
            // and panels read from it.
            if ((PlotViewUpdate != PlotViewUpdateMode.None) || (DashboardUpdate != DashboardUpdateMode.None) || (DerivationsUpdate != DerivationsUpdateMode.None)) eegwindow.ComplexUpdate(PlotViewUpdate, DashboardUpdate, DerivationsUpdate);
            if (Change) docForm.UpdateRibbonTabPagesLayout();
            if (Change) docForm.CheckRibbonCurrentTabPage(RibbonTabPageMode.Trends);
            if (ChannelSelectorScope != SelectorScope.None) docForm.PopulateSelectors(ChannelSelectorScope);
            if (DerivationSelectorScope != SelectorScope.None) docForm.UpdateSelectors(DerivationSelectorScope);
            if (PanelInfoUpdate != InfoPanelType.None) docForm.UpdateInfoPanels(PanelInfoUpdate, true, true, true);
            // Commands are refreshed whenever the trend set changed, including a successful build
            // or occurrence rebuild.
            if (_dashboardTrendsChanged) docForm.UpdateCommands();
            if (SaveDashboardParameters)
            {
                eegwindow.SaveDashboardParameters(true);
            }
        }
    }

    /// <summary>
    /// Appends a new slot built from a trend description; the description's use counter is
    /// increased before the slot is created, even if the append later adds nothing.
    /// </summary>
    public static void AddTrend(DocumentForm docForm,
        TrendDescription Desc, TrendRequestMode Mode)
    {
        if (Desc == null) return;

        Desc.Parameters.IncrementUseCounter();

        TrendSlotLayout tslot = new TrendSlotLayout(Desc);
        if (tslot == null) return;

        ExecuteTrendOperation(docForm, TrendOperation.Append, Mode, tslot);
    }

    /// <summary>
    /// Adjusts each listed slot in turn. Gradient adjustment is allowed for slots marked
    /// PrimaryRecalculation. Scale adjustment is allowed only when CheckAtRecalcCondition is set
    /// and the kind asks for AutoCorrectScaleAfterRecalc. A null list does nothing.
    /// </summary>
    public static void AdjustAllTrends(DashboardTrendsCompound Board,
        List<TrendSlotLayout> trendSlotList,
        bool CheckAtRecalcCondition,
        bool Forced)
    {
        if (trendSlotList != null)
        {
            foreach (TrendSlotLayout slotLayout in trendSlotList)
            {
                bool ScaleAdjustEnabled = false;
                bool GradientAdjustEnabled = slotLayout.PrimaryRecalculation;
                if (CheckAtRecalcCondition)
                {
                    ScaleAdjustEnabled = slotLayout.KindPars.AutoCorrectScaleAfterRecalc;
                }
                AdjustSingleTrend(Board, slotLayout, ScaleAdjustEnabled, GradientAdjustEnabled, Forced);
            }
        }
    }

    /// <summary>
    /// Resets scale and normalisation of one dashboard trend. It runs only when the slot needs a
    /// primary recalculation or Forced is set, and only for a valid dashboard trend. Without
    /// Forced, a scale or gradient object shared with another valid trend is not changed, so
    /// adjusting one trend cannot alter another's display. Forced skips that check.
    /// </summary>
    public static void AdjustSingleTrend(DashboardTrendsCompound Board,
        TrendSlotLayout slotLayout,
        bool ScaleAdjustEnabled,
        bool GradientAdjustEnabled,
        bool Forced)
    {
        if (slotLayout != null)
        {
            if (slotLayout.PrimaryRecalculation || Forced)
            {
                DashScrollerTrend DashTrend = Board.GetTrendSlot(slotLayout);
                if ((DashTrend != null) && (DashTrend.IsValid))
                {
                    bool ScaleShared = false;
                    bool GradientShared = false;
                    if (!Forced)
                    {
                        // Other valid scrollers are compared by their Adj_ValueScale and
                        // Adj_GradientScale objects; the slot itself is skipped by InstanceID, and
                        // a null object on the slot is never treated as shared.
                        foreach (DashScrollerTrend _scroller in Board.TrendSlotList)
                        {
                            if (_scroller.IsValid)
                            {
                                if (_scroller.Layout.InstanceID == slotLayout.InstanceID) continue;

                                if (!ScaleShared)
                                {
                                    if (DashTrend.Layout.Adj_ValueScale != null)
                                        if (_scroller.Layout.Adj_ValueScale == DashTrend.Layout.Adj_ValueScale) ScaleShared = true;
                                }
                                if (!GradientShared)
                                {
                                    if (DashTrend.Layout.Adj_GradientScale != null)
                                        if (_scroller.Layout.Adj_GradientScale == DashTrend.Layout.Adj_GradientScale) GradientShared = true;
                                }
                            }
                            // Scanning stops once both objects are known to be shared, since
                            // nothing further can change.
                            if (ScaleShared && GradientShared) break;
                        }
                    }
                    // Example: a scale shared with another trend keeps its settings, while an
                    // unshared gradient is still normalised if allowed.
                    if (!ScaleShared)
                        if (ScaleAdjustEnabled)
                            DashTrend.ChangeScale(0, 0, false);
                    if (!GradientShared)
                        if (GradientAdjustEnabled)
                            DashTrend.ChangeNormalization(0);
                }
            }
        }
    }

    /// <summary>
    /// Decides whether an existing occurrence may be overwritten. A missing occurrence, tail or
    /// cluster list, or one with at most one cluster, is overwritten without asking. For HR and
    /// Spikes with two or more clusters the user is asked Yes/No, with Yes as default, and No
    /// returns false. Other types return true without a prompt.
    /// </summary>
    private static bool OccurrenceRecalculatePermitted(ObsaNor.Session session, GlobalOccurrenceType GlobalType,
        UID Link_UID, UID Link_RUID)
    {
        GraphicOccurrence Occ = session.Depository.GetOccurrence(GlobalType,
            Link_UID, Link_RUID, true);
        if (Occ == null) return true;
        if (Occ.Tail == null) return true;
        if (Occ.Tail.Clusters == null) return true;
        if (Occ.Tail.Clusters.Items == null) return true;
        if (Occ.Tail.Clusters.Items.Count <= 1) return true;
        switch (GlobalType)
        {
            // HR
            case GlobalOccurrenceType.HR:
                {
                    if (MBox.ShowSplitted(Strings.Processing_Trends_OverwriteHR_Ask,
                        SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.DefaultYes) == DialogResult.No)
                        return false;
                    break;
                }
            // Spike data
            case GlobalOccurrenceType.Spikes:
                {
                    if (MBox.ShowSplitted(Strings.Processing_Trends_OverwriteSpikes_Ask,
                        SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.DefaultYes) == DialogResult.No)
                        return false;
                    break;
                }
        }
        return true;
    }

    /// <summary>
    /// Inserts freshly built time-line controls into the list at consecutive positions from Index,
    /// keeping their order; the buttons are built through ParentDocForm's TrendMan.
    /// </summary>
    public void AddTimeModesToMenu(ListWithEvents<Control> list, int Index)
    {
        List<Elegant.Ui.Control> ButtonList = ParentDocForm.TrendMan.GetTimeLineMenuButtonList();
        if (ButtonList != null)
        {
            foreach (Elegant.Ui.Control ctl in ButtonList)
                list.Insert(Index++, ctl as Control);
        }
    }

    /// <summary>
    /// Builds the time-line menu from the aperture list. Entries with Undefined mode are skipped.
    /// Entries with negative Seconds become text separators headed by their mode, and headings for
    /// modes not handled below are left out. All other entries become radio toggle buttons in one
    /// group, each tagged with its encoded aperture. UpdateTimeModeMenu later decodes that tag to
    /// set the real caption.
    /// </summary>
    private List<Elegant.Ui.Control> GetTimeLineMenuButtonList()
    {
        List<TrendTimeAperture> ApertureList = TimeApertureList.GetList();

        List<Elegant.Ui.Control> MenuControl = new List<Elegant.Ui.Control>();

        bool ChainTail = false;
        string GroupName = "TimeLine";
        for (int i = 0; i < ApertureList.Count; i++)
        {
            TrendTimeAperture TTA = ApertureList[i];
            if (TTA.Mode != TrendTimeApertureMode.Undefined)
            {
                if (TTA.Seconds < 0)
                {
                    Elegant.Ui.Separator Heading = new Elegant.Ui.Separator();
                    // A popup separator is given this informativeness level so it shows the
                    // heading text.
                    Heading.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
                    Heading.Orientation = SeparatorOrientation.Horizontal;
                    Heading.Size = new System.Drawing.Size(195, 26);

                    string HeadTitle = null;

                    switch (TTA.Mode)
                    {
                        case TrendTimeApertureMode.DiscreteToPage:
                            HeadTitle = Strings.Menu_Timeline_Mode_TimePerScreen;
                            break;

                        case TrendTimeApertureMode.Sweep:
                            HeadTitle = Strings.Menu_Timeline_Mode_TimePerCM;
                            break;

                        case TrendTimeApertureMode.CmPerHour:
                            // This heading text is chosen by the interface language directly
                            // rather than taken from Strings.
                            if (Config.Data.IsCyrillicLanguage) HeadTitle = "Шкалы AEEG";
                            else HeadTitle = "AEEG Scales";
                            break;
                    }

                    if (HeadTitle != null)
                    {
                        Heading.Text = HeadTitle;
                        MenuControl.Add(Heading);
                    }
                }
                else
                {
                    string tmid = TTA.Encode();
                    Elegant.Ui.ToggleButton _toggleButton1 = new Elegant.Ui.ToggleButton();
                    _toggleButton1.Tag = tmid;
                    _toggleButton1.RadioGroupName = GroupName;
                    _toggleButton1.Name = String.Format("{0}_{1}", "menuButtonTrendTime", tmid);
                    // The caption set here is replaced by UpdateTimeModeMenu with the description
                    // of the decoded aperture.
                    _toggleButton1.Text = String.Format("_#[{0}]", tmid);
                    _toggleButton1.Click += buttonTrendTimeLineMode_Click;
                    MenuControl.Add(_toggleButton1);
                    if (TTA.Mode == TrendTimeApertureMode.DiscreteToPage)
                    {
                        ChainTail = true;
                    }
                }
            }
        }

        return MenuControl;
    }

    /// <summary>
    /// Refreshes captions, enabled state and pressed state of the time-line buttons against the
    /// layout's time-line parameters. Controls without a Tag, such as the separator headings, are
    /// left as they are. TotalSeconds stays -1 in variable-total-samples mode, meaning the record
    /// length is unknown.
    /// </summary>
    public void UpdateTimeModeMenu(ObsaNor.Session session, ListWithEvents<Control> ControlList, DashboardConfigParameters Pars)
    {
        List<TrendTimeAperture> ApertureList = TimeApertureList.GetList();
        if (ApertureList == null) return;

        double TotalSeconds = -1;
        if (!Pars.Layout.TimeLinePar.VariableTotalSamplesMode)
        {
            TotalSeconds = Pars.Layout.TimeLinePar.TotalSeconds;
        }
        TrendTimeAperture ActiveAperture = Pars.Layout.TimeLinePar.ActiveAperture;
        foreach (Control ctl in ControlList)
        {
            if (ctl.Tag != null)
            {
                Elegant.Ui.ToggleButton togglebtn = ctl as Elegant.Ui.ToggleButton;
                bool isPressed = false;
                bool isEnabled = true;
                if (togglebtn != null)
                {
                    TrendTimeAperture TTA = TrendTimeAperture.Decode((string)ctl.Tag);
                    ctl.Text = this.GetTimeApertureDescription(TTA, Pars.Layout.TimeLinePar);
                    if (TTA.Mode != TrendTimeApertureMode.Undefined)
                    {
                        double ActiveSeconds1 = 0;
                        double ActiveSeconds2 = 0;
                        // For sweep modes the active aperture marks a button only when it differs
                        // from the total length. Example: total 3600 s and active 600 s set
                        // ActiveSeconds2 to 600, so the 600 s button is pressed. With active 3600
                        // s it stays 0, so the 0 s "all" button is pressed.
                        if (TrendTimeApertureModeExtentions.IsSweep(TTA.Mode))
                        {
                            // Total visible secs in UI control
                            if (TotalSeconds != -1)
                            {
                                // Unzoomed active aperture is in seconds units
                                if (ActiveAperture.Seconds != TotalSeconds)
                                {
                                    // Only a positive active aperture is copied; otherwise
                                    // ActiveSeconds2 stays 0.
                                    if (ActiveAperture.Seconds > 0)
                                    {
                                        ActiveSeconds1 = ActiveAperture.Seconds;
                                        ActiveSeconds2 = ActiveAperture.Seconds;
                                    }
                                }
                            }
                            // Total visible not defined i.e. dashboard with banks only
                            else
                            {
                                ActiveSeconds1 = -1;
                                ActiveSeconds2 = ActiveAperture.Seconds; // Same, active must be positive value
                            }
                        }
                        else if (TTA.Mode.IsFactor())
                        {
                            ActiveSeconds1 = ActiveAperture.Seconds;
                            ActiveSeconds2 = ActiveAperture.Seconds;
                        }
                        // Nonzero sweep apertures are disabled outside the positive
                        // ApertureSweepMin/ApertureSweepMax limits or above the known total
                        // length.
                        if (TTA.Seconds != 0d)
                        {
                            if (TrendTimeApertureModeExtentions.IsSweep(TTA.Mode))
                            {
                                if (Pars.Layout.TimeLinePar.ApertureSweepMin > 0)
                                {
                                    if (TTA.Seconds < Pars.Layout.TimeLinePar.ApertureSweepMin) isEnabled = false;
                                }
                                if (Pars.Layout.TimeLinePar.ApertureSweepMax > 0)
                                {
                                    if (TTA.Seconds > Pars.Layout.TimeLinePar.ApertureSweepMax) isEnabled = false;
                                }
                                if (TotalSeconds >= 0)
                                {
                                    if (TTA.Seconds > TotalSeconds) isEnabled = false;
                                }
                            }
                        }
                        else
                        {
                            // The 0 s "all" button needs a known total length, so it is disabled
                            // in variable mode.
                            if (TotalSeconds == -1) isEnabled = false;
                        }
                        // A button is pressed only when its mode matches the active mode and its
                        // seconds equal ActiveSeconds2.
                        if (TTA.Mode == ActiveAperture.Mode)
                        {
                            if (TTA.Seconds == ActiveSeconds2)
                                isPressed = true;
                        }
                    }
                }
                ctl.Enabled = isEnabled;
                togglebtn.Pressed = isPressed;
            }
        }
    }

    /// <summary>
    /// Applies the aperture decoded from the clicked button's Tag through the owner form.
    /// </summary>
    private void buttonTrendTimeLineMode_Click(object sender, EventArgs e)
    {
        Elegant.Ui.ToggleButton _toggleButton1 = sender as Elegant.Ui.ToggleButton;
        if (_toggleButton1 != null)
        {
            TrendTimeAperture TTA = TrendTimeAperture.Decode((string)_toggleButton1.Tag);
            ParentDocForm.SetTrendTimeAperture(TTA, true);
        }
    }

    /// <summary>
    /// Toggles absolute time display on the owner form when a toggle button sends the click.
    /// </summary>
    private void buttonTrendTimeLineAbs_Click(object sender, EventArgs e)
    {
        Elegant.Ui.ToggleButton _toggleButton2 = sender as Elegant.Ui.ToggleButton;
        if (_toggleButton2 != null)
        {
            ParentDocForm.TrendSwitchAbsoluteTime();
        }
    }

    /// <summary>
    /// Gives the caption for an aperture length. Seconds is truncated to int to pick a case, so
    /// 10.7 s shows the 10 s caption. Zero means the whole record, shown with the total length, or
    /// "?" in variable mode. Other lengths are formatted with G3; for example 1234 gives "1.23E+03"
    /// and 45.5 gives "45.5".
    /// </summary>
    private string GetSweepTimeApertureDescription(TrendTimeAperture aperture, TimeLineLayoutParameters Pars)
    {
        string Description = null;

        switch ((int)aperture.Seconds)
        {
            case 0:
                if (!Pars.VariableTotalSamplesMode)
                {
                    ShowTimeOptions options = ShowTimeOptions.DecimalPart1;
                    string intreval = CommonProc.ShowTimeInterval(0, Pars.TotalSeconds, false, true, ref options);
                    Description = string.Format(Strings.Menu_Timeline_Mode_All, intreval);
                }
                else Description = string.Format(Strings.Menu_Timeline_Mode_All, "?");
                break;
            case 10:
                Description = Strings.Menu_Timeline_Mode_10sec;
                break;
            case 30:
                Description = Strings.Menu_Timeline_Mode_30sec;
                break;
            case 60:
                Description = Strings.Menu_Timeline_Mode_1min;
                break;
            case 600:
                Description = Strings.Menu_Timeline_Mode_10min;
                break;
            case 1800:
                Description = Strings.Menu_Timeline_Mode_30min;
                break;
            case 3600:
                Description = Strings.Menu_Timeline_Mode_1hour;
                break;
            case 7200:
                Description = Strings.Menu_Timeline_Mode_2hour;
                break;
            case 18000:
                Description = Strings.Menu_Timeline_Mode_5hour;
                break;
            case 36000:
                Description = Strings.Menu_Timeline_Mode_10hour;
                break;
            default:
                Description = string.Format(Strings.Menu_Timeline_Mode_Xsec, string.Format("{0:G3}", (double)aperture.Seconds));
                break;
        }
        return Description;
    }

    /// <summary>
    /// DiscreteToPage uses the plain length caption and Sweep wraps it in the per-centimetre
    /// format. CmPerHour maps 120, 240 and 600 s to the fixed values "30", "15" and "6", and any
    /// other length to the per-centimetre caption. Other modes return null.
    /// </summary>
    public string GetTimeApertureDescription(TrendTimeAperture aperture, TimeLineLayoutParameters Pars)
    {
        string Description = null;
        if (aperture.Mode == TrendTimeApertureMode.DiscreteToPage)
        {
            Description = GetSweepTimeApertureDescription(aperture, Pars);
        }
        else if (aperture.Mode == TrendTimeApertureMode.Sweep)
        {
            Description = string.Format(CommonStrings.TrendScale_TimePerCM, GetSweepTimeApertureDescription(aperture, Pars));
        }
        else if (aperture.Mode == TrendTimeApertureMode.CmPerHour)
        {
            double value = aperture.Seconds;
            switch (value)
            {
                case 120d:
                    Description = string.Format(CommonStrings.TrendScale_CMPerHour, "30");
                    break;
                case 240d:
                    Description = string.Format(CommonStrings.TrendScale_CMPerHour, "15");
                    break;
                case 600d:
                    Description = string.Format(CommonStrings.TrendScale_CMPerHour, "6");
                    break;
                default:
                    Description = string.Format(CommonStrings.TrendScale_TimePerCM, GetSweepTimeApertureDescription(aperture, Pars));
                    break;
            }
        }

        return Description;
    }

    /// <summary>
    /// Read-only wrapper over _instantRunning; the field itself is public and written directly by
    /// CheckInstantTrendManagementState.
    /// </summary>
    public bool InstantRunning
    {
        get
        {
            return this._instantRunning;
        }
        private set
        {
            _instantRunning = value;
        }
    }

    /// <summary>
    /// The input-mode calculator set by CalculateShardedTrendsCore_Input; Destroy clears it, and
    /// StopTrendInstantManagement leaves it assigned.
    /// </summary>
    public TrendShardArrayCalculator ActiveTrendShardProcessor { get; private set; }

    /// <summary>
    /// Returns the session held by the current input-mode calculator, or null before input
    /// processing has been set up.
    /// </summary>
    public ObsaNor.Session GetTrendsSession()
    {
        if (ActiveTrendShardProcessor != null)
        {
            return ActiveTrendShardProcessor.session;
        }
        return null;
    }

    /// <summary>
    /// Prepares the input-mode calculator for incremental processing over one starting interval.
    /// The error code is seeded with AssertionFail before CreateProcessData and PreProcessData. If
    /// it is still AssertionFail afterwards it is reset to OK, so only errors set by those calls
    /// persist. Returns false only when building the process wrappers fails.
    /// </summary>
    private bool ProcessInShell()
    {
        ActiveTrendShardProcessor.PrepareEnvironment();

        if (ActiveTrendShardProcessor != null)
        {
            ActiveTrendShardProcessor.CreateProcessWrappersList();
            if (ActiveTrendShardProcessor.ErrorCode != EEG9ErrorCode.OK) return false;
        }

        List<TickInterval> InputList = new List<TickInterval>();
        InputList.Add(new TickInterval(0, 250));
        ActiveTrendShardProcessor.SetEntireIntervalOffsets(InputList[0].Start, InputList[0].Stop);
        if ((ActiveTrendShardProcessor.ErrorCode == EEG9ErrorCode.OK) && (InputList != null))
        {
            ActiveTrendShardProcessor.IntervalOperationMode = IntervalMode.None;
            ActiveTrendShardProcessor.ErrorCode = EEG9ErrorCode.DataProcessor_AssertionFail;
            ActiveTrendShardProcessor.MultipleIntervalMode = false;
            if (ActiveTrendShardProcessor.CreateProcessData(InputList))
            {
                ActiveTrendShardProcessor.PreProcessData(true);
            }
            if (ActiveTrendShardProcessor.ErrorCode == EEG9ErrorCode.DataProcessor_AssertionFail)
                ActiveTrendShardProcessor.ErrorCode = EEG9ErrorCode.OK;
        }
        return true;
    }

    /// <summary>
    /// Rebuilds input-mode processing without clearing banks: the current calculator's process data
    /// is destroyed, then the input core runs with GlobalInputInit false, and the dashboard is
    /// relinked and refreshed. ActiveTrendShardProcessor must be set when this is called.
    /// </summary>
    public void ModifyTrendInstantManagement(EEGWindow eegwindow, ObsaNor.Session session)
    {
        ActiveTrendShardProcessor.DestroyProcessData();
        TrendArrayCalcParameters trendCalcParams = Config.Data.ProcCalcPar.GetTrendCalculationParameters(false);
        EEG9ErrorCode err = CalculateShardedTrendsCore_Input(eegwindow, trendCalcParams, null, false);
        eegwindow.dashboard.LinkDataToTrends(false);
        eegwindow.ComplexUpdate(PlotViewUpdateMode.None,
           DashboardUpdateMode.RefreshAll & ~DashboardUpdateMode.MainProgramCaptionUpdate, DerivationsUpdateMode.None);
    }

    /// <summary>
    /// First start of input-mode processing; GlobalInputInit true clears the session banks, records
    /// SessionSecured and uses InputModeInit.
    /// </summary>
    private void StartTrendInstantManagement(EEGWindow eegwindow)
    {
        ObsaNor.Session session = eegwindow.GetBoundSession();
        TrendArrayCalcParameters trendCalcParams = Config.Data.ProcCalcPar.GetTrendCalculationParameters(false);
        EEG9ErrorCode err = CalculateShardedTrendsCore_Input(eegwindow, trendCalcParams, null, true);
    }

    /// <summary>
    /// Finishes and destroys the calculator's process data, then clears the session's banks so no
    /// live trend data remains.
    /// </summary>
    private void StopTrendInstantManagement(EEGWindow eegwindow)
    {
        ObsaNor.Session session = eegwindow.GetBoundSession();
        if (ActiveTrendShardProcessor != null)
        {
            ActiveTrendShardProcessor.PostProcessData();
            ActiveTrendShardProcessor.DestroyProcessData();
        }
        session.SetDataBanks(null);
    }


    /// <summary>
    /// Processes one incoming interval in input mode. Returns true only when processing is running,
    /// a calculator exists, the segment was processed and at least one bank changed.
    /// </summary>
    public bool CalculateShardedTrendsPortion(TickInterval inputIntervalPartial)
    {
        if (_instantRunning && ActiveTrendShardProcessor != null)
        {
            bool result = ActiveTrendShardProcessor.ProcessSegmentPartial(inputIntervalPartial);
            if (result)
            {
                return ActiveTrendShardProcessor.AnyBanksChangedPartial;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts or stops input-mode processing to match the window. It starts when trends are active
    /// and input is running. Once started, it stops when input ends or forced online trends are
    /// disabled. So with ForcedOnlineTrendsEnabled and input still on, deactivating trends keeps
    /// processing running.
    /// </summary>
    public void CheckInstantTrendManagementState(EEGWindow eegwindow)
    {
        if (eegwindow == null) return;
        ObsaNor.Session session = eegwindow.GetBoundSession();
        bool ready = eegwindow.TrendsAvailableAndActive && session.Parameters.Inputing;

        if (ready)
        {
            if (!_instantRunning)
            {
                // The flag is set after a start and cleared before a stop, so
                // CalculateShardedTrendsPortion stops using the calculator before its data is
                // destroyed.
                StartTrendInstantManagement(eegwindow);
                _instantRunning = true;
            }
        }
        else
        {
            if (_instantRunning)
            {
                if (!session.Parameters.Inputing || !Config.Data.SysPar.ForcedOnlineTrendsEnabled)
                {
                    _instantRunning = false;
                    StopTrendInstantManagement(eegwindow);
                }
            }
        }
    }

    /// <summary>
    /// On an input state change it syncs input-mode processing, resets the dashboard time line and,
    /// when auto recalculation is enabled, recalculates silently. During input that recalculation
    /// goes through ModifyTrendInstantManagement. Record state changes alone do nothing here.
    /// </summary>
    internal void DeviceControllerStateChanged(EEGWindow eegwindow, bool InputStateChanged, bool RecordStateChanged)
    {
        if (InputStateChanged)
        {
            this.CheckInstantTrendManagementState(eegwindow);
            eegwindow.dashboard.Pars.ResetTimeLine();
            ObsaNor.Session session = eegwindow.GetBoundSession();
            if (session != null)
            {
                if (session.Parameters.TrendAutoRecalculateEnable)
                {
                    CalculateShardedTrends(eegwindow, null, true);
                }
            }
        }
    }

    /// <summary>
    /// Channel selector and its popup, created once by the constructor and released by Destroy.
    /// </summary>
    public UIDSelectorTrends UIDSelectorMenu { get; private set; }
    public Elegant.Ui.Popup ChannelPopup { get; private set; }

    /// <summary>
    /// Creation is skipped if the selector already exists, so the handler is never subscribed
    /// twice.
    /// </summary>
    private void CreateChannelMenu()
    {
        if (UIDSelectorMenu == null)
        {
            ChannelPopup = new Elegant.Ui.Popup();
            UIDSelectorMenu = new UIDSelectorTrends(ChannelPopup);
            UIDSelectorMenu.DataChange += ParentDocForm.OnTrendChannel_UIDDataChange;
            ChannelPopup.Child = UIDSelectorMenu;
        }
    }

    private void DestroyChannelMenu()
    {
        if (UIDSelectorMenu != null)
        {
            UIDSelectorMenu.DataChange -= ParentDocForm.OnTrendChannel_UIDDataChange;
            UIDSelectorMenu.Destroy();
            UIDSelectorMenu = null;
            ChannelPopup = null;
        }
    }

    /// <summary>
    /// Dialog reference, created on demand and set back to null after each ShowProperties call, so
    /// every call uses a new form.
    /// </summary>
    private static TrendPropertiesForm formProps = null;

    /// <summary>
    /// Shows trend properties for the dashboard parameters and optional link. Applying from the
    /// dialog runs a Build with Precise mode. When Setup rejects the trend, a plain message is
    /// shown instead of the dialog.
    /// </summary>
    private static void ShowProperties(DocumentForm docForm, DashboardConfigParameters Pars, ITrendLink tlink)
    {
        if (formProps == null) formProps = new TrendPropertiesForm();
        Action ApplyCallBack = () =>
        {
            ExecuteTrendOperation(docForm, TrendOperation.Build, TrendRequestMode.Precise);
        };
        if (formProps.Setup(Pars, tlink, ApplyCallBack))
        {
            formProps.ShowDialog();
        }
        else
        {
            System.Windows.MessageBox.Show("No supported trend");
        }
        formProps = null;
    }

    /// <summary>
    /// Sorts the dashboard's slots for a calculation. Occurrence-dependent slots go into
    /// SeparatedTrendList for direct rebuilds. Session-linked slots are cloned into
    /// trendCalcParams.TrendSlotList, each flagged with whether it must be recalculated. Returns
    /// true only if at least one clone requires recalculation. A missing layout or slot list is
    /// created empty on dashboardPars, so callers always get non-null lists.
    /// </summary>
    private static bool CreateSlotList(ITrendLink tlink,
        TrendArrayCalcParameters trendCalcParams,
        DashboardConfigParameters dashboardPars,
        bool ArtifactStructureChanged,
        bool InputMode,
        out List<TrendSlotLayout> SeparatedTrendList)
    {
        bool RequestedTrendsAvailable = false;

        // Check diconnection conditions
        if (dashboardPars.Layout == null)
        {
            dashboardPars.Layout = new DashboardLayout();
        }
        if (dashboardPars.Layout.TrendSlotList == null)
        {
            dashboardPars.Layout.TrendSlotList = new List<TrendSlotLayout>();
        }
        // The calculation list is rebuilt from scratch on every call.
        trendCalcParams.TrendSlotList = new List<TrendSlotLayout>();

        SeparatedTrendList = new List<TrendSlotLayout>();
        if (dashboardPars.Layout.TrendSlotList != null)
        {
            foreach (TrendSlotLayout slotLayout in dashboardPars.Layout.TrendSlotList)
            {
                TrendKindParameters KindPar = slotLayout.KindPars;
                if (KindPar == null) continue;
                KindPar.SetMandatoryParameters();
                // Slots whose kind doesn't offer recalculation are left out of both lists.
                if (KindPar.RecalculateAvailable)
                {
                    bool CanRecalculate = true;
                    // With a link, only the linked slot can recalculate. Without one, OK-state
                    // slots are held back by Manual mode and, outside input mode, by the timer
                    // flag or by structure-dependent mode without a structure change. Slots in a
                    // non-OK state always can.
                    if (tlink != null)
                    {
                        if (slotLayout.InstanceID != tlink.Layout.InstanceID)
                        {
                            CanRecalculate = false;
                        }
                    }
                    else
                    {
                        if (slotLayout.ErrorState == TrendErrorState.OK)
                        {
                            if ((KindPar.RecalcMode & TrendRecalcMode.Manual) > 0)
                            {
                                CanRecalculate = false;
                            }
                            if (!InputMode)
                            {
                                if ((KindPar.RecalcMode & TrendRecalcMode.DireviatoryPartsTimer) > 0)
                                {
                                    CanRecalculate = false;
                                }
                                if ((KindPar.RecalcMode & TrendRecalcMode.AutomaticDependedStructureChange) > 0)
                                {
                                    if (!ArtifactStructureChanged) CanRecalculate = false;
                                }
                            }
                        }
                    }
                    // Event-suppressed occrrences depend on slots
                    // Session-links occurrences dont depend on slot properties
                    if ((KindPar.RecalcMode & TrendRecalcMode.OccurrenceDependentSingular) == TrendRecalcMode.OccurrenceDependentSingular)
                    {
                        // A slot carrying both flags is handled here, since this test comes first.
                        // Without a link, an occurrence-dependent slot is rebuilt only from a
                        // break, discard, incomplete or suppressed state.
                        if (CanRecalculate)
                        {
                            bool CalcOccurrence = false;
                            if ((slotLayout.ErrorState == TrendErrorState.DataProcessor_BreakedByUser)
                                || (slotLayout.ErrorState == TrendErrorState.DataProcessor_Discarded)
                                || (slotLayout.ErrorState == TrendErrorState.DataProcessor_Incompleted)
                                || (slotLayout.ErrorState == TrendErrorState.DataProcessor_Suppressed))
                            {
                                CalcOccurrence = true;
                            }
                            else if (tlink != null)
                            {
                                bool resolution = true;
                                if ((tlink.Layout.KindPars.RecalcMode & TrendRecalcMode.Manual) > 0)
                                {
                                    resolution = false;
                                }
                                if ((tlink.Layout.KindPars.RecalcMode & TrendRecalcMode.AutomaticDependedStructureChange) > 0)
                                {
                                    if (!ArtifactStructureChanged) resolution = false;
                                }
                                if (resolution) CalcOccurrence = true;
                            }
                            if (CalcOccurrence)
                                SeparatedTrendList.Add(slotLayout);
                        }
                    }
                    else if ((KindPar.RecalcMode & TrendRecalcMode.SessionLinked) == TrendRecalcMode.SessionLinked)
                    {
                        // Cross-session restricted (analytic)
                        if (slotLayout.ErrorState.RecalculateReasonable(InputMode))
                        {
                            // Example: in browse mode without a link, an OK slot with
                            // AutomaticDependedStructureChange and no structure change is still
                            // added, with RequiresRecalculation false, and does not make the
                            // method return true.
                            TrendSlotLayout cs = slotLayout.Clone() as TrendSlotLayout;
                            cs.RequiresRecalculation = CanRecalculate;
                            trendCalcParams.TrendSlotList.Add(cs);
                            if (cs.RequiresRecalculation)
                            {
                                RequestedTrendsAvailable = true;
                            }
                        }
                    }
                }
            }
        }

        return RequestedTrendsAvailable;
    }

    /// <summary>
    /// Prepares the trend session for a source session, reusing the one the document already has or
    /// creating one and adding it to the document's root session list. During input it shares the
    /// live input object and marks it autonomous. Otherwise it clones the input and destroys the
    /// clone's data sources. Parameters and view are cloned with display features turned off, while
    /// the depository object is shared, so occurrences are the same in both sessions.
    /// </summary>
    private static ObsaNor.Session CreateTrendSession(ObsaNor.Session sourceSession)
    {
        ObsaNor.Session TrendSession = null;
        ObsaNor.Session TrendSessionEx = sourceSession.ParentDoc.GetTrendSession(sourceSession);
        if (TrendSessionEx == null)
        {
            TrendSession = sourceSession.CreateTrendSession(); // Single-entry session-family
            TrendSession.ParentDoc.root.Sessions.Add(TrendSession);
        }
        else
        {
            TrendSession = TrendSessionEx;
        }
        if (TrendSession == null) return null;

        // Parameters are created on the source if absent, because their Inputing flag decides how
        // the input is attached.
        if (sourceSession.Parameters == null) sourceSession.Parameters = new SessionPersonalParameters();
        if (sourceSession.Parameters.Inputing)
        {
            TrendSession.Input = sourceSession.Input;
            TrendSession.Input.Autonomous = true;
        }
        else
        {
            TrendSession.Input = sourceSession.Input.Clone() as InputComposite;
            if (TrendSession.Input.DataSources != null)
                foreach (DataSource ds in TrendSession.Input.DataSources)
                {
                    ds.Destroy(false); // Close file for direct mode, incl. copy 
                }
            TrendSession.Input.Autonomous = false;
        }

        TrendSession.Parameters = sourceSession.Parameters.Clone() as SessionPersonalParameters;
        TrendSession.Parameters.Common_DerPanelInfoMode = DerivationPanelInfoValueMode.None;
        TrendSession.Parameters.Common_BoardScrollOperation = ViewOperationEx.Undefined;
        TrendSession.Parameters.IcaMode = ICAMode.Off;
        TrendSession.Parameters.WaterMarkMode = WaterMarkDrawMode.Suppressed;

        // Do not allow to create occurr ences using thechnical shallow session
        if (TrendSession.Parameters.ServiceOccMode == ServiceOccurrenceMode.Undefined)
        {
            // An existing service occurrence mode is kept; only Undefined is changed to
            // TrendInhibition.
            TrendSession.Parameters.ServiceOccMode = ServiceOccurrenceMode.TrendInhibition;
        }

        // Both sample counts start at zero on the trend session rather than copying the source's.
        TrendSession.Parameters.TotalExpandedSampleCountMax = 0;
        TrendSession.Parameters.TotalCollapsedSampleCountMax = 0;
        TrendSession.View = sourceSession.View.Clone() as ViewComposite; // Keeping origin selections for channels/derivations & aux recovery via MaterialOriginUID
        TrendSession.ViewOriginal = null;
        TrendSession.Depository = sourceSession.Depository;
        TrendSession.Parameters.MasterSamplingFrequency = sourceSession.Parameters.MasterSamplingFrequency;

        TrendSession.ParentDoc = sourceSession.ParentDoc;
        // Document references are updated only after ParentDoc is set on the trend session.
        TrendSession.ParentDoc.UpdateSessionReferences();
        return TrendSession;

    }

    /// <summary>
    /// Returns true when the trend kind is not allowed. HR and Pulse are allowed outside the input
    /// module, when browsing a recording with samples, or with the BFB feature. CFM needs the CFM
    /// feature. Other kinds follow the HR rule with the TRENDS feature and are restricted when the
    /// session is null. Example: in the input module during live input without BFB, an HR trend is
    /// restricted.
    /// </summary>
    public static bool TrendKindRestricted(TrendKind Kind, ObsaNor.Session _session)
    {
        bool result = false;
        switch (Kind.BaseType)
        {
            // HR based condition BFB
            case TrendBaseDataType.HR:
            case TrendBaseDataType.Pulse:
                {
                    bool Setup = !_session.Parameters.Inputing && (_session.Parameters.TotalCollapsedSampleCountMax > 0);
                    if (!Program.IsInputModule || Setup || Protector.Instance[RestrictedFeatures.BFB].IsEnabled)
                    {
                        result = true;
                    }
                    break;
                }
            // CFM
            case TrendBaseDataType.CFM:
                bool CFM_available = Protector.Instance[RestrictedFeatures.CFM].IsEnabled;
                if (CFM_available)
                {
                    result = true;
                }
                break;
            // any other
            default:
                if (_session != null)
                {
                    bool Setup = !_session.Parameters.Inputing && (_session.Parameters.TotalCollapsedSampleCountMax > 0);
                    if (!Program.IsInputModule || Setup || Protector.Instance[RestrictedFeatures.TRENDS].IsEnabled)
                    {
                        result = true;
                    }
                }
                break;
        }
        return !result;
    }
}
