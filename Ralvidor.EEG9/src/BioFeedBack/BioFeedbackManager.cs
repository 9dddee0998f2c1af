/*
 * Runs biofeedback for one document form. It binds a session, prepares that session's biofeedback
 * parameters and protocol, and moves the presentation between calibrating, training, rest and
 * stopped stages. Each processed value goes into a ring calibration buffer, and the buffer's
 * statistics set the calibration bounds, the active edge and the success percentage. Presenters
 * are built from descriptions, linked to registered containers and shown in docked or full-screen
 * forms, while a scenario manager drives stages for non-manual programs. As an IPublishable it
 * writes a report on a background task: per-session header, stage and band tables with trend
 * pictures, then one joint trend of all sessions. Reset must bind a session before Setup, and
 * CalibrateValue relies on the buffer and parameters that Setup prepares.
 */
extern alias MediaLibraryContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;


using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.CommonData.RtfExport;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.GARLARAView.Dashboard;

using Ralvidor.Processing;
using Ralvidor.SharedTypes;

using Ralvidor.CommonData.Biofeedback;
using Ralvidor.EEG9.BioFeedBack;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Dialogs.BioFeedBack;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Protection;
using Ralvidor.Parameters;
using Ralvidor.EEG9.Dialogs.PlayList;
using Ralvidor.EEG9.Media;
namespace Ralvidor.EEG9.BioFeedback
{
    //======================================
    class BioFeedbackManager : IPublishable
    {
        /// <summary>
        /// Columns the stage table can hold. WriteStagesData picks Name, Duration, Edge,
        /// ValueAverage, Percent and Bands in that order, although its switches also handle Type,
        /// DateTime and Comment.
        /// </summary>
        public enum BFBColumnType
        {
            Type = 0,
            Name,
            DateTime,
            Duration,
            Edge,
            Percent,
            ValueAverage,
            Bands,
            Comment
        };

        /// <summary>
        /// Signature of the per-sample callback in GatherStagesSpectrumData: collapsed offset, band
        /// values for that offset, and whether the values count toward the stage sums. A last call
        /// with Valid false only closes the final stage.
        /// </summary>
        delegate void CheckStageStats(long offset, float[] values, bool Valid);

        /// <summary>
        /// Pixel size of the band gauge bitmap that GetReportCellContent draws into stage table
        /// cells. The coloured bars are drawn 18 px high from y = 1, inside the 20 px height.
        /// </summary>
        public const int GaugeWidth = 120;
        public const int GaugeHeight = 20;

        bool DebugMode = false;

        public DocumentForm docForm { get; private set; }
        /// <summary>
        /// feedbackStageType is the logical stage set by SwitchPresentationState.
        /// _PresenterStageType is what presenters and containers are told, which becomes DEAD_ZONE
        /// while not recording or while a scenario pauses between stages.
        /// </summary>
        FeedbackProcessStageType feedbackStageType = FeedbackProcessStageType.Unknown;
        FeedbackProcessStageType _PresenterStageType = FeedbackProcessStageType.Unknown;

        /// <summary>
        /// Tick totals since the last ResetEdgeStats: ticks on the tracked side of the active edge,
        /// and all ticks counted while a stage runs. CalibrateValue turns their ratio into
        /// EdgeSuccessPercent.
        /// </summary>
        long EdgeSuccessTickCount = 0;
        long EdgedTotalTickCount = 0;
        /// <summary>
        /// Set the first time the ready delay is reached after CreateCalibrationPointBuffer. It
        /// lets AddToCalibrationBuffer report readiness once per buffer rather than on every later
        /// call.
        /// </summary>
        bool calibrationPointBufferReady = false;
        /// <summary>
        /// Counts every value written since the buffer was created, not a ring position. The ring
        /// slot is this count modulo the buffer length, and statistics windows are measured back
        /// from it.
        /// </summary>
        int calibrationPointBufferPointer = 0;
        float[] calibrationPointBuffer = null;
        /// <summary>
        /// Calibration timings in milliseconds: data skipped at the start, the ready delay, the
        /// windows for a first and a repeated manual calibration, and the length of a timed
        /// automatic calibration. Each becomes points at 16 ms per point.
        /// </summary>
        int _Cal_SkipMS = 5000;
        /// <summary>
        /// Filled from _Cal_SkipMS when the buffer is created: 5000 ms gives 312 points.
        /// </summary>
        int _Cal_SkipPoints = 0;
        int _Cal_ReadyMS = 2000;
        int _Cal_ManualPrimaryAdjustMS = 20000;
        int _Cal_ManualSecondaryAdjustMS = 10000;
        int _Cal_AutoAdjustMS = 30000;

        /// <summary>
        /// Cleared while SwitchPresentationState relaunches presenters and set again in its finally
        /// block. Because the field is volatile, each read fetches the latest stored value instead
        /// of a cached one.
        /// </summary>
        volatile bool _AdjustEnabled = true;

        /// <summary>
        /// AutoCal_TicksCount grows while recording during an automatic calibration. Once it
        /// reaches AutoCal_TargetTicksCount the calibration completes. A target of -1 means the
        /// calibration has no timed end.
        /// </summary>
        long AutoCal_TicksCount = 0;
        long AutoCal_TargetTicksCount = 0;
        BFBCalibrationState _autoCal_State = BFBCalibrationState.None;
        /// <summary>
        /// Number of standard deviations placed on each side of the mean when ChangeCalibration
        /// computes fresh bounds. With the default 2.0 the bounds span four deviations.
        /// </summary>
        float AutoDeviationSpread = 2.0f;

        /// <summary>
        /// Created on demand by CheckRestPresenter after each presenter change and closed by
        /// DestroyRestPresenter.
        /// </summary>
        RestPresenter restPresenter = null;
        /// <summary>
        /// Containers added by RegisterContainer. The list stays null until the first registration,
        /// so every reader checks it for null.
        /// </summary>
        protected List<PresenterContainer> containerList = null;

        /// <summary>
        /// Supplied by PublishSetup. PublishSingleSession uses it to calculate each session's
        /// trends.
        /// </summary>
        TrendProcessingManager trendMan = null;

        /// <summary>
        /// Report-wide accumulators. CreateTotalBank builds them at the start of PublishTo and
        /// DestroyTotalBank drops them in its finally block. They hold the joint biofeedback trace,
        /// each session's markers shifted onto the joint axis, and one numbered marker per session.
        /// </summary>
        DataBankBioFeedback TotalBFBBank = null;
        List<Occurrence> TotalProbeList = null;
        List<Occurrence> TotalStageProbeList = null;

        /// <summary>
        /// Set from test mode at the start of PublishTo. When true, every session gets tables and
        /// spectra, not only the bound one.
        /// </summary>
        bool AllSessionsMode = false;
        BackgroundTaskLauncherEx launcher = null;
        /// <summary>
        /// Per-session publishing state set by PublishSingleSession: the bands matching the
        /// spectrum bank and the stages to report. The table writers, GatherStagesSpectrumData and
        /// the RTF cell callback all read it.
        /// </summary>
        BandSet ValidBands = null;
        List<BiofeedbackStage> ValidStageList = null;
        int TableIDInProgress = 0;
        int TableProgressErrorCode = 0;
        bool AllowAddOtherStages = false;

        //------------------------------
        public BioFeedbackManager(DocumentForm docForm)
        {
            //выполняется при создании объкта класса DocumentForm

            this.docForm = docForm;
            // FeedbackMan stays null until Setup provides one. The scenario manager keeps a
            // reference back to this manager.
            FeedbackMan = null;
            bfbScenarioManager = new BfbScenarioManager(this);

            // The presenter description list is refreshed first, so external presenters are known
            // before GetCurrentPresenter chooses one.
            UpdatePresentersList();
        }

        //------------------------------
        public void Destroy()
        {
            //выполняется при закрытии объекта класса DocumentForm – закрытие документа .mfdx

            DestroyCalibrationBuffer();
            // The calibration buffer is dropped first, then the current presenter is closed, and
            // the rest presenter is closed last.
            DestroyCurrentPresenter();
            DestroyRestPresenter();
        }

        #region session
        public Session BoundSession { get; private set; } = null;

        //------------------------------
        void CheckSession(Session session)
        {
            // Binding only stores the session. Parameters, protocol and calibration buffer are
            // prepared later by Setup, and a null session makes Setup return early.
            BoundSession = session;
        }

        //------------------------------
        public void Reset(Session session)
        {
            CheckSession(session);
        }

        //------------------------------
        public void UnlinkSession()
        {
            CheckSession(null);
        }
        #endregion

        //------------------------------
        public bool Restricted { get; private set; }

        //------------------------------
        public void CheckRestrictedState()
        {
            // Restricted mirrors the protection state of the biofeedback feature. Setup refreshes
            // it on each call, and while it is true neither settings property reports
            // availability.
            Restricted = !Protector.Instance[RestrictedFeatures.BFB].IsEnabled;
        }

        //------------------------------
        public void UpdatePresentersList()
        {
            Program.PresDescriptionList.CheckExternalPresenters();
        }

        //------------------------------
        public void UpdateContents()
        {
            // SetPresenter rebuilds only when the chosen description differs from the current one.
            // Container 0 is laid out again in either case.
            PresenterDescription newPresenter = GetCurrentPresenter();
            SetPresenter(newPresenter);
            var container = GetRegisteredContainer(0);
            if (container != null)
            {
                container.UpdateLayout();
            }
        }

        //------------------------------
        public bool AreScenarioSettingsAvailable
        {
            get
            {
                // Scenario settings are editable when not restricted and either the program is
                // empty or manual, or the scenario is not in progress. A paused, idle, stopped or
                // completed scenario therefore allows editing.
                if (Restricted)
                    return false;

                bool Result = bfbScenarioManager.IsEmptyOrManualProgram;
                if (Result)
                    return true;

                bool Started = bfbScenarioManager.State == ScenarioState.InProgress;
                return !Started;
            }
        }

        //------------------------------
        public bool ArePresenterSettingsAvailable
        {
            get
            {
                // Same rule as AreScenarioSettingsAvailable, with two more conditions: a current
                // presenter must exist and its properties must report settings support.
                if (Restricted)
                    return false;

                if (CurrentPresenter == null)
                    return false;

                bool HaveSettings = CurrentPresenter.Props.SupportsSettings;
                if (!HaveSettings)
                    return false;

                bool Result = bfbScenarioManager.IsEmptyOrManualProgram;
                if (Result)
                    return true;

                bool Started = bfbScenarioManager.State == ScenarioState.InProgress;
                return !Started;
            }
        }

        //------------------------------
        public FeedbackInstantManager FeedbackMan { get; private set; } = null;

        //------------------------------
        public void Setup(FeedbackInstantManager FeedbackMan, BioFeedbackCalcParameters configPars, bool ResetForNewSession)
        {
            // FeedbackMan is stored and edge stats are reset before any early return, so even a
            // call without a bound session or configuration leaves these two updated.
            this.FeedbackMan = FeedbackMan;

            ResetEdgeStats();
            CheckRestrictedState();

            if (BoundSession == null)
                return;

            if (configPars == null)
                return;

            if (BoundSession.BFBParameters == null)
            {
                // A full-set session without biofeedback parameters becomes an active session. The
                // else branch cannot run, because the outer check already found the parameters
                // null.
                if (BoundSession.Parameters.ExamMode == SessionExaminationMode.ModFullSet)
                {
                    if (BoundSession.BFBParameters == null)
                    {
                        BoundSession.Parameters.ExamMode = SessionExaminationMode.BioActive;
                    }
                    else
                    {
                        BoundSession.Parameters.ExamMode = SessionExaminationMode.BioPassive;
                    }
                }

                // Only BioActive and BioPassive sessions receive parameters here. Any other
                // examination mode returns below before protocol, buffer or stages are touched.
                if (BoundSession.Parameters.ExamMode == SessionExaminationMode.BioActive)
                {
                    //Create a new protocol

                    BoundSession.BFBParameters = new BiofeedbackParameters();
                    BoundSession.BFBParameters.SetDefaults();

                    BoundSession.BFBParameters.Validate();

                    BoundSession.BFBParameters.Adjust.Inherit(configPars.Adjust);
                    // Protocol choice, in order: the library item named by the configured file,
                    // then any library item, then a newly constructed protocol. A fresh default is
                    // always reached, so the protocol is never left unset.
                    BioProtocol DefaultProtocol = Program.BioProtList.GetLibraryItem_ByFileName(configPars.BioProtocolFilename, false);

                    if (DefaultProtocol == null)
                        DefaultProtocol = Program.BioProtList.GetAnyItem(true) as BioProtocol;

                    if (DefaultProtocol == null)
                        DefaultProtocol = new BioProtocol();    //Создание протокола по умолчанию, если нет ни одного

                    if (DefaultProtocol != null)
                    {
                        // The library protocol is cloned so session edits do not change the
                        // library item. Appointments not matching the configured mode are then
                        // removed.
                        BoundSession.BFBParameters.Protocol = DefaultProtocol.Clone() as BioProtocol;
                        BoundSession.BFBParameters.Protocol.RemoveOtherAppointments(configPars.AppointmentMode);
                    }
                }
                else if (BoundSession.Parameters.ExamMode == SessionExaminationMode.BioPassive)
                {
                    if (configPars.BFB_Parameters != null)
                    {
                        BoundSession.BFBParameters = configPars.BFB_Parameters.Clone() as BiofeedbackParameters;
                        BoundSession.BFBParameters.Protocol.RemoveOtherAppointments(configPars.AppointmentMode);
                        // A passive session copies configured parameters but drops the stage list,
                        // so stages from the configuration are not reused.
                        BoundSession.BFBParameters.StageList = null;
                    }

                    // A passive session inherits calibration adjustment from the preceding session
                    // when both sessions have biofeedback parameters.
                    var activeSession = BoundSession.ParentDoc.GetSequentSession(BoundSession.ID, -1);
                    // The session immediately before this one, found by an offset of -1 from its
                    // ID, supplies the calibration adjustment to inherit.
                    if (activeSession != null && BoundSession.BFBParameters != null)
                    {
                        BoundSession.BFBParameters.Validate();
                        if (activeSession.BFBParameters != null)
                        {
                            activeSession.BFBParameters.Validate();
                            BoundSession.BFBParameters.Adjust.Inherit(activeSession.BFBParameters.Adjust);
                        }
                    }
                }
                else
                {
                    return;
                }
            }

            // A passive session with no configured parameters still has none here, and setup stops
            // before stages or presenter are touched.
            if (BoundSession.BFBParameters == null)
                return;

            // UIDs are refreshed and the parameters validated before the instant manager receives
            // the protocol.
            BoundSession.BFBParameters.UpdateUIDS();
            BoundSession.BFBParameters.Validate();

            if (FeedbackMan != null)
            {
                FeedbackMan.SetupBioProtocol(BoundSession.BFBParameters);
                // A protocol error is reported through the error manager, but setup carries on
                // with the buffer, stages and presenter.
                if (FeedbackMan.ProtocolError != BioProtocolError.OK)
                {
                    string s = FeedbackMan.ProtocolError.ToString();
                    ErrorManager.ProcessError(EEG9ErrorCode.BFBbadProtocol, s);
                }
            }

            // The calibration buffer and tracking parameter are prepared only for live input or
            // unsecured input. Otherwise they are cleared.
            if (BoundSession.Parameters.Inputing || !BoundSession.Input.IsSecured())
            {
                // The master sampling frequency sizes the calibration buffer: the configured
                // seconds times this rate.
                int frequency = BoundSession.Parameters.MasterSamplingFrequency;
                CreateCalibrationPointBuffer(frequency);

                if (FeedbackMan != null)
                {
                    FeedbackMan.InitMainTrackingParameter(configPars, frequency);
                }
            }
            else
            {
                // Without live or unsecured input no calibration runs: the buffer becomes null,
                // and the main tracking parameter is cleared.
                ResetCalibrationPointBuffer();
                if (FeedbackMan != null)
                {
                    FeedbackMan.ClearMainParameter();
                }
            }

            // Offsets are recalculated first. UpdateBiofeedbackStages then reads each stage
            // marker's CollapsedOffset, and the true argument keeps stages of every type.
            BoundSession.Depository.RecalculateOffsets_(false, true);
            UpdateBiofeedbackStages(BoundSession, true);
            PresenterDescription newPresenter = GetCurrentPresenter();
            SetPresenter(newPresenter);

            // -1 marks values not yet computed for this session.
            BoundSession.BFBParameters.CurrentRAWValue = -1;
            BoundSession.BFBParameters.CurrentProcessedValue = -1;
            BoundSession.BFBParameters.EdgeSuccessPercent = -1;

            // A new session clears calibration progress: no ticks counted, no timed target and
            // state None. The next manual start will therefore begin with a timed calibration.
            if (ResetForNewSession)
            {
                AutoCal_TargetTicksCount = -1;
                AutoCal_TicksCount = 0;
                AutoCal_State = BFBCalibrationState.None;
                Debug.Assert(BoundSession.Parameters != null);

                // Previous calibration is reused only for passive sessions with a valid
                // calibration and only when the configuration allows it. Otherwise the next start
                // calibrates again.
                if (BoundSession.BFBParameters.Adjust.IsCalibrationValid
                    && (BoundSession.Parameters.ExamMode == SessionExaminationMode.BioPassive) && configPars.UsePreviousCalibration)
                {
                    AutoCal_State = BFBCalibrationState.OK;
                }
            }

            // The active edge starts at the user edge on every Setup call. In FixedEdge mode
            // CalibrateValue overwrites it on each value once calibration is OK.
            BoundSession.BFBParameters.Adjust.ActiveEdgeValue = BoundSession.BFBParameters.Adjust.UserEdgeValue;
        }

        //------------------------------
        public PresenterDescription GetCurrentPresenter()
        {
            // Prefers the configured presenter, then any available one, then the built-in
            // "audiobar" service item. The chosen file name is written back to the configuration
            // so the next call finds it directly.
            PresenterDescription Result = Program.PresDescriptionList.GetLibraryItem_ByFileName(Config.Data.ProcCalcPar.BioFeedbackPar.PresenterCompactFileName, true);

            // A configured and available presenter returns at once without touching the
            // configuration. A configured but unavailable one falls back to any available item.
            if (Result != null)
            {
                if (!Result.Available)
                {
                    Result = Program.PresDescriptionList.GetAnyAvailableItem();
                }
                else
                {
                    return Result;
                }
            }
            else
            {
                Result = Program.PresDescriptionList.GetAnyAvailableItem();
            }

            // When no item is available at all, the service item named "audiobar" is requested as
            // the last resort.
            if (Result == null)
            {
                Result = Program.PresDescriptionList.GetServiceItem("audiobar", true, true, true, AddItemFlags._lib_item_userpresenter);
            }

            Config.Data.ProcCalcPar.BioFeedbackPar.PresenterCompactFileName = Result.Parameters.CompactFileName;
            return Result;
        }

        //------------------------------
        public void Start(ScenarioProgram prog = null)
        {
            // With no program or a manual one, Start switches presentation on in manual mode. That
            // begins a timed calibration unless calibration is already OK.
            if (bfbScenarioManager.IsEmptyOrManualProgram)
            {
                SwitchPresentationState(FeedbackСontrolMode.Manual, StateSwitchMode.On, StateSwitchMode.Off, true, false);
            }
            else if (bfbScenarioManager.State == ScenarioState.Pause)
            {
                // While paused between stages, Start resumes the scenario and restarts it if
                // resuming left it in progress. Inside a stage, the pause is applied instead.
                if (!bfbScenarioManager.CurrentIsExecutingEntry)
                {
                    this.bfbScenarioManager.PauseScenario(PauseSource.PauseButton, false);
                    if (this.bfbScenarioManager.State == ScenarioState.InProgress)
                    {
                        bfbScenarioManager.StartScenario();
                    }
                }
                else
                {
                    this.bfbScenarioManager.PauseScenario(PauseSource.PauseButton, true);
                }
            }
            else if (bfbScenarioManager.State == ScenarioState.Idle
                  || bfbScenarioManager.State == ScenarioState.Complete
                  || bfbScenarioManager.State == ScenarioState.Stop)
            {
                // Starting a scenario from idle, complete or stopped resets the presenter first. A
                // Start while the scenario is already in progress matches no branch and only
                // rechecks the presenter window.
                ResetPresenter();
                bfbScenarioManager.StartScenario(prog);
            }

            // Runs after every branch, so the presenter window is opened or closed to match the
            // presenter's window mode.
            CheckShowPresenterForm();
        }

        //------------------------------
        public void SwitchPause(PauseSource pauseSource)
        {
            // Only Pause and InProgress act. In Pause the behaviour matches Start's pause branch;
            // in InProgress the scenario is paused; any other state does nothing.
            if (bfbScenarioManager.State == ScenarioState.Pause)
            {
                // Это пауза между этапами
                if (!bfbScenarioManager.CurrentIsExecutingEntry)
                {
                    this.bfbScenarioManager.PauseScenario(PauseSource.PauseButton, false);
                    if (this.bfbScenarioManager.State == ScenarioState.InProgress)
                    {
                        bfbScenarioManager.StartScenario();
                    }
                }
                else
                {
                    this.bfbScenarioManager.PauseScenario(PauseSource.PauseButton, true);
                }
            }
            else if (bfbScenarioManager.State == ScenarioState.InProgress)
            {
                this.bfbScenarioManager.PauseScenario(PauseSource.PauseButton, true);
            }
        }

        //------------------------------
        public void Stop(bool Force = false)
        {
            // Stopping mid-calibration keeps the calibration only if the bounds are already valid.
            if (AutoCal_State == BFBCalibrationState.InProgress)
            {
                // Expects a bound session with biofeedback parameters whenever calibration is in
                // progress, because the bounds' validity is read directly.
                if (!BoundSession.BFBParameters.Adjust.IsCalibrationValid)
                {
                    AutoCal_State = BFBCalibrationState.None;
                }
                else
                {
                    AutoCal_State = BFBCalibrationState.OK;
                }
            }

            // A manual stop switches to the stopped stage with StopAsAction true, so the stage
            // marker placed while recording gets the end text. A scenario stop is left to the
            // scenario manager.
            if (bfbScenarioManager.IsEmptyOrManualProgram)
            {
                SwitchPresentationState(FeedbackСontrolMode.Stop, StateSwitchMode.Off, StateSwitchMode.Off, true, true);
            }
            else
            {
                bfbScenarioManager.StopScenario(Force);
            }
        }

        //------------------------------
        public void End(bool DataWasAdded)
        {
            // With a scenario program the stop is always forced. A manual program goes through
            // Stop, with its calibration handling.
            if (bfbScenarioManager.IsEmptyOrManualProgram)
            {
                Stop();
            }
            else
            {
                bfbScenarioManager.StopScenario(true);
            }
        }

        //------------------------------
        public void Rest()
        {
            // Перевод презентации в режим отдыха.
            if (bfbScenarioManager.IsEmptyOrManualProgram)
            {
                // Presentation off in manual mode gives the REST stage. Calibration state and
                // scenario programs are not affected, and non-manual programs ignore the call.
                SwitchPresentationState(FeedbackСontrolMode.Manual, StateSwitchMode.Off, StateSwitchMode.Off, true, false);
                CheckShowPresenterForm();
            }
        }

        //------------------------------
        public FeedbackProcessStageType FeedbackStageType
        {
            get
            {
                return feedbackStageType;
            }
        }

        //------------------------------
        public FeedbackProcessStageType PresenterStageType
        {
            get
            {
                return _PresenterStageType;
            }
        }

        //------------------------------
        public bool InProgress
        {
            get
            {
                // True during training or rest, or while a calibration runs. A CALIBRATING stage
                // counts only through AutoCal_State being InProgress.
                return ((feedbackStageType == FeedbackProcessStageType.TRAINING)
                         || (feedbackStageType == FeedbackProcessStageType.REST)
                         || (AutoCal_State == BFBCalibrationState.InProgress));
            }
        }

        //------------------------------
        public bool AdjustEnabled
        {
            get
            {
                return _AdjustEnabled;
            }
            private set
            {
                _AdjustEnabled = value;
            }
        }


        //------------------------------
        public void SwitchPresentationState(FeedbackСontrolMode Mode,  StateSwitchMode presentationSwitchMode, StateSwitchMode calibrationSwitchMode,
            bool PlaceOccurrenceEnabled, bool StopAsAction)
        {
            // Without a bound session nothing changes, not even the stage.
            if (BoundSession == null)
                return;

            // Maps the control mode and the two switch requests to a new logical stage, stores it,
            // and derives the stage presenters see. Both presenters are then relaunched and the
            // container gets its stage parameters. A marker is placed only if the stage changed,
            // which is why the old stage is kept.
            FeedbackProcessStageType OldPST = this.feedbackStageType;
            FeedbackProcessStageType Pst = FeedbackProcessStageType.Unknown;

            if (Mode == FeedbackСontrolMode.Manual)
            {
                if (presentationSwitchMode == StateSwitchMode.On)
                {
                    // Manual On goes straight to training when calibration is already OK, skipping
                    // the timed calibration.
                    if (AutoCal_State == BFBCalibrationState.OK)
                    {
                        Pst = FeedbackProcessStageType.TRAINING;
                    }
                    else
                    {
                        // Manual start without a valid calibration always begins with a timed
                        // automatic calibration of _Cal_AutoAdjustMS, which is 30 s by default.
                        Pst = FeedbackProcessStageType.CALIBRATING;
                        AutoCal_State = BFBCalibrationState.InProgress;
                        AutoCal_TicksCount = 0;
                        AutoCal_TargetTicksCount = BoundSession.Parameters.SecondsToTicks(_Cal_AutoAdjustMS / 1000.0);
                    }
                }
                else if (presentationSwitchMode == StateSwitchMode.Off)
                {
                    // Manual Off means rest, whatever the current stage.
                    Pst = FeedbackProcessStageType.REST;
                }
                else if (feedbackStageType == FeedbackProcessStageType.UNKNOWN)
                {
                    // Unchanged keeps the current stage. CheckAutoCalibrationState relies on this
                    // when a calibration finishes outside a calibrating stage, which relaunches
                    // presenters in the same stage.
                    Pst = FeedbackProcessStageType.Unknown;
                }
                else
                {
                    Pst = this.feedbackStageType;
                }
            }
            else if (Mode == FeedbackСontrolMode.Scenario)
            {
                // In scenario mode the calibration request decides between training and an untimed
                // calibration. An Unchanged calibration request with presentation On leaves Pst at
                // Unknown, and the method then returns.
                if (presentationSwitchMode == StateSwitchMode.On)
                {
                    if (calibrationSwitchMode == StateSwitchMode.Off)
                    {
                        Pst = FeedbackProcessStageType.TRAINING;
                    }
                    else if (calibrationSwitchMode == StateSwitchMode.On)
                    {
                        Pst = FeedbackProcessStageType.CALIBRATING;
                        AutoCal_State = BFBCalibrationState.InProgress;
                        AutoCal_TicksCount = 0;
                        AutoCal_TargetTicksCount = -1;
                    }

                    // Scenario training that starts while calibration is still in progress first
                    // takes the bounds from the scenario's calibration length and marks
                    // calibration done.
                    if ((AutoCal_State == BFBCalibrationState.InProgress) && calibrationSwitchMode == StateSwitchMode.Off)
                    {
                        int Milliseconds = this.bfbScenarioManager.CalibrationMilliseconds;
                        this.ChangeCalibration(0, Milliseconds, BFBCalibrationBound.DoesNotMatter);
                        if (docForm != null)
                        {
                            docForm.ChangeTrendScale(new TrendKind(TrendBaseDataType.FLAG_BIOFEEDBACK, 0), 0, 0, false);
                        }

                        AutoCal_State = BFBCalibrationState.OK;
                    }
                }
                else if (presentationSwitchMode == StateSwitchMode.Off)
                {
                    Pst = FeedbackProcessStageType.REST;
                }
                else if (feedbackStageType == FeedbackProcessStageType.UNKNOWN)
                {
                    Pst = FeedbackProcessStageType.Unknown;
                }
                else
                {
                    Pst = feedbackStageType;
                }
            }
            else if (Mode == FeedbackСontrolMode.Stop)
            {
                // Stop maps to Unknown. Presenters are then relaunched for the stopped state and
                // the end marker may be placed.
                Pst = FeedbackProcessStageType.Unknown;
            }

            // Unknown is both the result of Stop and the fallback. Returning here still lets a
            // stop reach this point, because both spellings of the enum value are compared as
            // written.
            if (Pst == FeedbackProcessStageType.UNKNOWN)
                return;

            // The logical stage changes here, before presenters launch, so the switch below and
            // AddStage both see the new stage.
            feedbackStageType = Pst;
            // rPst starts equal to the logical stage and is replaced by DEAD_ZONE in the cases
            // below.
            FeedbackProcessStageType rPst = Pst;

            // The presenters see a dead zone while not recording or while a scenario pauses
            // between stages. The logical stage kept in feedbackStageType is unchanged.
            if (!BoundSession.SharedParameters.Recording)
            {
                if (rPst != FeedbackProcessStageType.Unknown)
                {
                    rPst = FeedbackProcessStageType.DEAD_ZONE;
                }
            }

            if (bfbScenarioManager != null)
            {
                if (!bfbScenarioManager.IsEmptyOrManualProgram && bfbScenarioManager.State == ScenarioState.Pause)
                {
                    rPst = FeedbackProcessStageType.DEAD_ZONE;
                }
            }

            _PresenterStageType = rPst;

            PresenterStageCondition stageCondition;
            // Slot 0 holds the presenter that is active in this stage and slot 1 the inactive one.
            // The inactive one is launched first so it can step down before the active one starts.
            BasePresenter[] presenterList = new BasePresenter[2];
            IMediaPlayerable MediaPlayerable = null;

            // The choice uses the logical stage, not rPst. Edge statistics restart on every
            // switch, so each stage's success percentage counts only its own ticks.
            switch (this.feedbackStageType)
            {
                case FeedbackProcessStageType.CALIBRATING:
                case FeedbackProcessStageType.REST:
                    ResetEdgeStats();
                    presenterList[0] = this.RestPresenter;
                    presenterList[1] = this.CurrentPresenter;
                    MediaPlayerable = this.RestPresenter;
                    break;
                case FeedbackProcessStageType.TRAINING:
                case FeedbackProcessStageType.DEAD_ZONE:
                    ResetEdgeStats();
                    presenterList[0] = this.CurrentPresenter;
                    presenterList[1] = this.RestPresenter;
                    MediaPlayerable = this.CurrentPresenter as IMediaPlayerable;
                    break;
                // A stopped state has no media target, so SetupMediaPlayerControl receives null
                // and detaches the player control.
                case FeedbackProcessStageType.Unknown:
                    ResetEdgeStats();
                    presenterList[0] = this.CurrentPresenter;
                    presenterList[1] = this.RestPresenter;
                    break;
            }

            try
            {
                // Adjustment is blocked while presenters change stage. The finally block makes
                // sure it is re-enabled even if a launch throws.
                AdjustEnabled = false;

                stageCondition = PresenterStageCondition.Unknown;
                if (presenterList[1] != null)
                {
                    stageCondition = presenterList[1].CheckStageConditions(rPst);
                    // The media player control is attached only to a presenter that accepted the
                    // stage as valid.
                    if ((presenterList[1] == MediaPlayerable) && (stageCondition != PresenterStageCondition.Valid))
                    {
                        MediaPlayerable = null;
                    }
                }

                PresenterStageCondition stageCondition2;
                stageCondition2 = PresenterStageCondition.Unknown;
                if (presenterList[0] != null)
                {
                    stageCondition2 = presenterList[0].CheckStageConditions(rPst);
                    if ((presenterList[0] == MediaPlayerable) && (stageCondition2 != PresenterStageCondition.Valid))
                    {
                        MediaPlayerable = null;
                    }
                }

                // The player control gets its dispatcher, or null, before either presenter
                // launches its stage.
                SetupMediaPlayerControl(MediaPlayerable);

                if (presenterList[1] != null)
                {
                    presenterList[1].LaunchStage(stageCondition);
                }

                if (presenterList[0] != null)
                {
                    presenterList[0].LaunchStage(stageCondition2);
                }
            }
            finally
            {
                AdjustEnabled = true;
            }

            // Stage parameters go to the current presenter's own host container, or to container 0
            // when it has none. The presenter-facing stage rPst is passed, so a dead zone is what
            // the container shows.
            PresenterContainer PresenterContainer = null;
            if (CurrentPresenter != null)
            {
                PresenterContainer = CurrentPresenter.GetHostContainer();
            }

            if (PresenterContainer == null)
            {
                PresenterContainer = GetRegisteredContainer(0);
            }

            if (PresenterContainer != null)
            {
                PresenterContainer.SetStageParameters(BoundSession, rPst, false);
            }

            // Only the presenter active in this stage adjusts its feedback parameters after
            // launch.
            if (presenterList[0] != null)
            {
                presenterList[0].AdjustFeedbackParameters();
            }

            // A stage marker is placed only when recording, when the stage really changed, and
            // never for a dead zone.
            if ((PlaceOccurrenceEnabled
                && BoundSession.SharedParameters.Recording
                && (feedbackStageType != FeedbackProcessStageType.DEAD_ZONE)
                && (feedbackStageType != OldPST)))
            {
                AddStage(presenterList[0], StopAsAction);
            }
        }

        //------------------------------
        public void SetupMediaPlayerControl(IMediaPlayerable playerable)
        {
            // A null playerable gives a null dispatcher, which clears any link the player control
            // had.
            MediaPlayerDispatcher dispatcher = null;
            if (playerable != null)
                dispatcher = playerable.GetMediaDispatcher();

            PlayerControl playerControl = bfbScenarioManager.GetPlayerControl();
            if (playerControl != null)
            {
                playerControl.SetMediaDispatcher(dispatcher);
            }
        }

        //------------------------------
        public void End()
        {
            // Overload without arguments: it only stops the current presenter's presentation if it
            // has started. Stage, calibration and scenario state are untouched.
            if ((CurrentPresenter != null) && (CurrentPresenter.State == BioFeedbackPresenterState.Started))
            {
                CurrentPresenter.PresentationStop();
            }
        }

        //------------------------------
        void AddStage(BasePresenter presenter, bool StopAsAction)
        {
            // The template text is set for the current stage. StopAsAction chooses the end text
            // for a stopped stage instead of a blank one.
            var template = GetStageOccurrenceTemplate(feedbackStageType, StopAsAction);
            string ProbeName = null;
            // Defaults used when no template exists: the stage is still added, with ID -1 and
            // DateTime.MinValue.
            DateTime ProbeTime = DateTime.MinValue;
            int ID = -1;

            if (template != null)
            {
                if (BoundSession.BFBParameters != null)
                {
                    // The new stage takes the current stage count as its ID, tying the occurrence
                    // marker to its entry in the stage list.
                    ID = BoundSession.BFBParameters.StageCount; //id из последовательности
                    template.ID = ID;
                }
                ProbeName = template.Text;
                ProbeTime = DateTime.Now;
            }

            if (docForm != null)
            {
                docForm.ProcessOccurrenceTemplate(template);
            }

            // The stage is recorded with the active presenter's description, or null when no
            // presenter is active, together with the ID and time shared with the marker.
            if (BoundSession.BFBParameters != null)
            {
                PresenterDescription pd = null;

                if (presenter != null)
                {
                    pd = presenter.Description;
                }

                BoundSession.BFBParameters.AddStage(feedbackStageType, pd, ID, ProbeTime);
            }
        }

        //------------------------------
        public bool EdgedPercentageCalculationEnabled { get { return feedbackStageType != FeedbackProcessStageType.UNKNOWN; } }

        //------------------------------
        void ResetEdgeStats()
        {
            // Called on every stage switch and on each Setup, so the percentage never spans two
            // stages.
            EdgeSuccessTickCount = 0;
            EdgedTotalTickCount = 0;
        }

        //------------------------------
        void ResetCalibrationPointBuffer()
        {
            // Unlike CreateCalibrationPointBuffer, this leaves the buffer null.
            // AddToCalibrationBuffer then stores nothing and the pointer stays at 0.
            calibrationPointBuffer = null;
            calibrationPointBufferPointer = 0;
        }

        //------------------------------
        public bool CalibrationPointBufferValid { get { return (calibrationPointBuffer != null) && (calibrationPointBufferPointer > calibrationPointBuffer.Length); } }

        //------------------------------
        int MillisecondsToCalibrationPoints(int ms)
        {
            // One calibration point stands for 16 ms, so 5000 ms of skip is 312 points and 2000 ms
            // of ready delay is 125 points.
            return ms / 16;
        }

        //------------------------------
        int CalibrationPointsToMilliseconds(int Points)
        {
            // Inverse of MillisecondsToCalibrationPoints: 125 points give 2000 ms.
            return Points * 16;
        }

        //------------------------------
        void CreateCalibrationPointBuffer(int SamplingFrequency)
        {
            // Example: 60 configured seconds at 250 Hz give a ring of 15000 points.
            int s = Config.Data.ProcCalcPar.BioFeedbackPar.CalibrationArrayLength_TotalSeconds;
            // The buffer holds the configured number of seconds at the sampling rate, falling back
            // to 1000 points when that product is not positive.
            int bufferSize = s * SamplingFrequency;
            if (bufferSize <= 0)
                bufferSize = 1000;
            // Skip points are recomputed here, so after each (re)creation
            // CalibrationDelayReadyRemainsMilliseconds counts down from the full 5000 ms.
            _Cal_SkipPoints = MillisecondsToCalibrationPoints(_Cal_SkipMS);

            // A new array replaces any earlier one, and pointer and ready flag restart, so
            // statistics never mix values from before and after the call.
            this.calibrationPointBuffer = new float[bufferSize];
            this.calibrationPointBufferPointer = 0;
            this.calibrationPointBufferReady = false;
        }

        //------------------------------
        void DestroyCalibrationBuffer()
        {
            // Leaves pointer and ready flag as they are. With the buffer null,
            // AddToCalibrationBuffer stores nothing and the pointer stops advancing.
            this.calibrationPointBuffer = null;
        }

        //------------------------------
        public int CalibrationDelayReadyRemainsMilliseconds
        {
            get
            {
                // Remaining skip time in milliseconds: 312 skip points minus 100 points received
                // gives 212 points, reported as 3392 ms.
                int PointCount = _Cal_SkipPoints - calibrationPointBufferPointer;
                if (PointCount > 0)
                {
                    int ms = CalibrationPointsToMilliseconds(PointCount);
                    return ms;
                }
                else
                {
                    return 0;
                }
            }
        }

        //------------------------------
        public bool IsCalibrationDelayReady
        {
            get
            {
                // 2000 ms is 125 points. The delay counts as ready once more than 125 values have
                // been added since the buffer was created, and skip points are not considered
                // here.
                int RPC = MillisecondsToCalibrationPoints(_Cal_ReadyMS);
                return this.CalibrationDelayBufferReady(RPC, false);
            }
        }

        //------------------------------
        public bool CalibrationDelayBufferReady(int RecentPointCount, bool ConsiderSkipPoints)
        {
            // The pointer counts every value ever added, so this asks whether more than the
            // requested number of points has arrived overall, not how many the ring still holds.
            int TestValue = this.calibrationPointBufferPointer - RecentPointCount;
            if (ConsiderSkipPoints)
            {
                // Example with skip points: 312 skip points and a request of 125 need more than
                // 437 values in total.
                return TestValue > _Cal_SkipPoints;
            }
            else
            {
                return TestValue > 0;
            }
        }

        //------------------------------
        DelayBufferParameters GetCalibrationDelayBufferParametersForMilliseconds(int ms, bool DeviationRequired)
        {
            int RPC = MillisecondsToCalibrationPoints(ms);
            return GetCalibrationDelayBufferParametersForPoints(RPC, DeviationRequired);
        }

        //------------------------------
        DelayBufferParameters GetCalibrationDelayBufferParametersForPoints(int RecentPointCount, bool DeviationRequired)
        {
            // Expects an existing buffer, because its length is read below. A request of zero or
            // less is raised to one point.
            if (RecentPointCount <= 0)
                RecentPointCount = 1;

            // The window cannot exceed the ring length, since older values have been overwritten.
            if (RecentPointCount > calibrationPointBuffer.Length)
                RecentPointCount = calibrationPointBuffer.Length;

            // The window ends at the pointer and reaches back RecentPointCount values, clamped at
            // 0. Pointer 100 with a request of 125 gives st 0 and count 100.
            int en = calibrationPointBufferPointer;
            int st = this.calibrationPointBufferPointer - RecentPointCount;
            if (st < 0)
                st = 0;

            int count = en - st;

            //min&max
            float min = float.MaxValue;

            float max = float.MinValue;

            float sum = 0;
            // Sums and squares are accumulated in float, so over long windows the running totals
            // lose precision before the deviation is derived from them.
            float sum2 = 0;

            if (count > 0)
            {
                for (int i = st; i < en; i++)
                {
                    // Indices run over the ever-growing pointer range and are wrapped into the
                    // ring here.
                    int ai = i % calibrationPointBuffer.Length;
                    float val = calibrationPointBuffer[ai];
                    if (val < min)
                        min = val;

                    if (val > max)
                        max = val;

                    sum += val;
                    if (DeviationRequired)
                    {
                        sum2 += val * val;
                    }
                }
            }

            // An empty window leaves min at float.MaxValue and max at float.MinValue, and passes a
            // zero count to SetSums.
            DelayBufferParameters Result = new DelayBufferParameters();
            Result.ValueMin = min;
            Result.ValueMax = max;
            Result.SetSums(sum, sum2, count);

            return Result;
        }

        //------------------------------
        bool AddToCalibrationBuffer(float newpvalue)
        {
            // True only on the first call after buffer creation where the ready delay is met.
            // Every other call, earlier or later, returns false.
            bool Result = false;

            if (calibrationPointBuffer != null)
            {
                int index;
                // The modulo wraps writes into the ring. With length 1000 the thousandth value
                // goes to index 0, overwriting the oldest one.
                index = this.calibrationPointBufferPointer % calibrationPointBuffer.Length;
                calibrationPointBuffer[index] = newpvalue;
                this.calibrationPointBufferPointer += 1;
            }

            // The ready check runs even without a buffer. In that case the pointer has not moved,
            // so the test fails.
            if (!calibrationPointBufferReady)
            {
                if (IsCalibrationDelayReady)
                {
                    calibrationPointBufferReady = true;
                    Result = true;
                }
            }

            return Result;
        }

        //------------------------------
        public BFBCalibrationState AutoCal_State
        {
            get
            {
                return _autoCal_State;
            }

            set
            {
                _autoCal_State = value;
            }
        }

        //------------------------------
        public bool CheckAutoCalibrationState(int Dir, BFBCalibrationBound bound, long ticks = -1)
        {
            // A tick count of -1 marks a manual request from the user. Any other value is an
            // automatic call from the data stream with the ticks elapsed since the previous call.
            bool Manual = (ticks == -1);

            // Валидно только для ручного режима
            if (!IsManualScenario && !Manual)
                return false;

            // Result tells the caller whether the bounds changed or the control panel should be
            // refreshed.
            bool Result = false;
            bool calibrationCompleted = false;

            if (Manual)
            {
                // Dir 0 asks for fresh bounds. Once calibration is OK a repeat uses the 10 s
                // window (625 points). Otherwise the 20 s window (1250 points) is used and
                // calibration is marked complete.
                if (Dir == 0)
                {
                    if (AutoCal_State == BFBCalibrationState.OK)
                    {
                        Result = ChangeCalibration(0, _Cal_ManualSecondaryAdjustMS, BFBCalibrationBound.DoesNotMatter);
                    }
                    else if (AutoCal_State == BFBCalibrationState.InProgress || AutoCal_State == BFBCalibrationState.None)
                    {
                        Result = ChangeCalibration(0, _Cal_ManualPrimaryAdjustMS, BFBCalibrationBound.DoesNotMatter);
                        AutoCal_State = BFBCalibrationState.OK;
                        calibrationCompleted = true;
                        // Forced true even when the bounds did not change, so the caller refreshes
                        // the slider after the first calibration.
                        Result = true;  //Надо обновить ползунок
                    }
                }
                else
                {
                    // Dir -1 or 1 nudges a single bound, and only after calibration is OK. Before
                    // that, the request is ignored and false is returned.
                    if (AutoCal_State == BFBCalibrationState.OK)
                    {
                        Result = ChangeCalibration(Dir, 0, bound);
                    }
                }
            }
            else
            {
                // Рассчитывается время автокалибровки
                if (AutoCal_State == BFBCalibrationState.InProgress)
                {
                    // A target of -1 means no timed target: scenario calibration is ended by the
                    // scenario itself, not by elapsed ticks.
                    if (AutoCal_TargetTicksCount != -1 && AutoCal_TicksCount >= AutoCal_TargetTicksCount)
                    {
                        // Timed completion uses the last 30 s of data (1875 points).
                        // CalibrateValue passes Dir 0 here, so both bounds are recomputed from
                        // mean and deviation.
                        Result = ChangeCalibration(Dir, _Cal_AutoAdjustMS, bound);
                        AutoCal_State = BFBCalibrationState.OK;
                        calibrationCompleted = true;
                    }
                    else
                    {
                        // Ticks count toward the automatic calibration only while recording, so
                        // paused time does not finish the calibration.
                        if (BoundSession.SharedParameters.Recording)
                            AutoCal_TicksCount += ticks;

                        Result = false;
                    }
                }
            }

            // Once calibration completes the trend scale is reset, and a calibrating stage is
            // switched on into training. Otherwise the state is left unchanged.
            if (calibrationCompleted)
            {
                docForm.ChangeTrendScale(new TrendKind(TrendBaseDataType.FLAG_BIOFEEDBACK, 0), 0, 0, false);
                // After completion the presenters are relaunched even if the stage stays the same.
                // A calibrating stage turns into training; any other stage is kept.
                StateSwitchMode key = StateSwitchMode.Unchanged;
                if (feedbackStageType == FeedbackProcessStageType.CALIBRATING)
                    key = StateSwitchMode.On;

                SwitchPresentationState(FeedbackСontrolMode.Manual, key, StateSwitchMode.Off, true, false);
            }

            return Result;
        }

        //------------------------------
        bool ChangeCalibration(int Dir, int Milliseconds, BFBCalibrationBound bound)
        {
            // Without a session or its parameters nothing changes and false is returned.
            if (BoundSession == null)
                return false;
            if (BoundSession.BFBParameters == null)
                return false;

            float OldCalibrationValueHigh = BoundSession.BFBParameters.Adjust.CalibrationValueHigh;
            float OldCalibrationValueLow = BoundSession.BFBParameters.Adjust.CalibrationValueLow;
            bool Result;

            if (Dir == 0)
            {
                // Recalibration from scratch: the bounds become mean ± AutoDeviationSpread
                // standard deviations of the recent buffer window. With mean 10, deviation 2 and
                // spread 2.0 the bounds are 6 and 14.
                DelayBufferParameters bufferParams = GetCalibrationDelayBufferParametersForMilliseconds(Milliseconds, true);
                // Mean and deviation come from the sums that DelayBufferParameters keeps for the
                // chosen window.
                double d = bufferParams.GetDeviation();
                double av = bufferParams.GetMean();
                float l = (float)(av - d * AutoDeviationSpread);
                float h = (float)(av + d * AutoDeviationSpread);
                // The low bound is clamped at zero, so a wide spread never yields a negative lower
                // calibration value.
                if (l < 0)
                    l = 0;
                BoundSession.BFBParameters.Adjust.SetCalibrationBounds(l, h);
            }
            else
            {
                float l = BoundSession.BFBParameters.Adjust.CalibrationValueLow;
                float h = BoundSession.BFBParameters.Adjust.CalibrationValueHigh;

                // Manual nudging moves one bound by a twentieth of the current range. With low 6
                // and high 14 a step is 0.4. A zero range is treated as 1 so a step still moves
                // the bound.
                float r = h - l;
                if (r == 0)
                    r = 1;

                float q = r / 20;

                // A non-zero Dir with bound DoesNotMatter enters neither branch, so the unchanged
                // bounds are written back.
                if (bound == BFBCalibrationBound.High)
                {
                    if (Dir == -1)
                        h -= q;
                    else if (Dir == 1)
                        h += q;
                }
                else if (bound == BFBCalibrationBound.Low)
                {
                    if (Dir == -1)
                        l -= q;
                    else if (Dir == 1)
                        l += q;
                }

                BoundSession.BFBParameters.Adjust.SetCalibrationBounds(l, h);
            }

            // Reports a change only when both bounds moved. A single-bound nudge leaves the other
            // bound equal, so this returns false for it.
            Result = (OldCalibrationValueHigh != BoundSession.BFBParameters.Adjust.CalibrationValueHigh)
                    && (OldCalibrationValueLow != BoundSession.BFBParameters.Adjust.CalibrationValueLow);

            return Result;
        }

        //------------------------------
        public void CalibrateValue(float procvalue, long Ticks)
        {
            // The value enters the ring buffer first, so every statistic below already includes
            // it. The return is true only on the call where the ready delay is first reached.
            bool _CalibrationReady = AddToCalibrationBuffer(procvalue);

            // Expects a bound session with biofeedback parameters. FeedbackMan is also read
            // whenever a stage is running.
            FeedbackAutoControlMode AutocontrolMode = BoundSession.BFBParameters.Adjust.Mode;
            float VV;

            // Auto mode recomputes the bounds on every call as mean ± one standard deviation of
            // the stored values, and marks calibration OK at once. Values 8, 10 and 12 give mean
            // 10, deviation 2 and bounds 8 to 12.
            if (AutocontrolMode == FeedbackAutoControlMode.Auto)
            {
                float AVG = 0;
                float DEV = 0;
                double DEV_sq = 0;

                // This walks the buffer from index 0 up to the write pointer or the buffer length,
                // whichever is smaller. After wrap-around that covers the whole ring, not only the
                // most recent points.
                for (int i = 0; i < calibrationPointBuffer.Length; i++)
                {
                    if (i >= calibrationPointBufferPointer)
                        break;

                    VV = calibrationPointBuffer[i];
                    AVG += VV;
                    DEV_sq += VV * VV;
                    DEV += 1;
                }

                float mean = AVG / DEV;
                // Sample standard deviation with n-1 in the divisor. With a single point this
                // divides zero by zero and yields NaN.
                float deviation = (float)Math.Sqrt((DEV_sq - AVG * AVG / DEV) / (DEV - 1));

                BoundSession.BFBParameters.Adjust.CalibrationValueLow = mean - deviation;
                BoundSession.BFBParameters.Adjust.CalibrationValueHigh = mean + deviation;

                AutoCal_State = BFBCalibrationState.OK;
            }

            // FixedEdge mode makes the edge follow the recent mean over AutoEdgeAveragingInterval
            // ms, mapped onto the calibrated scale. A calibrated mean of 0.6 with bias 5 gives an
            // edge of 0.65.
            if (AutocontrolMode == FeedbackAutoControlMode.FixedEdge)
            {
                int AutoAveragingInterval = BoundSession.BFBParameters.Adjust.AutoEdgeAveragingInterval;
                DelayBufferParameters s = GetCalibrationDelayBufferParametersForMilliseconds(AutoAveragingInterval, false);
                float av = (float)s.GetMean();
                if (AutoCal_State == BFBCalibrationState.OK)
                {
                    float newEdgeValue = BoundSession.BFBParameters.Adjust.GetCalibratedValue(av);

                    // The bias is held in percent, so a bias of 5 raises the edge by 0.05 on the
                    // calibrated 0..1 scale before clamping.
                    newEdgeValue += BoundSession.BFBParameters.Adjust.AutoEdgeBias / 100.0f;
                    if (newEdgeValue > 1)
                        newEdgeValue = 1;
                    if (newEdgeValue < 0)
                        newEdgeValue = 0;

                    BoundSession.BFBParameters.Adjust.ActiveEdgeValue = newEdgeValue;
                }
            }

            // While a stage runs, every call adds Ticks to the total, and adds them to the success
            // count when the value is on the tracked side. ABOVE counts values at or over the
            // edge, BELOW values at or under it.
            if (EdgedPercentageCalculationEnabled)
            {
                float CalibratedValue = BoundSession.BFBParameters.Adjust.GetCalibratedValue(procvalue);
                if (FeedbackMan.TrackingMode == BioTrackingMode.ABOVE)
                {
                    if (CalibratedValue >= BoundSession.BFBParameters.Adjust.ActiveEdgeValue)
                        EdgeSuccessTickCount += Ticks;
                }
                else if (FeedbackMan.TrackingMode == BioTrackingMode.BELOW)
                {
                    if (CalibratedValue <= BoundSession.BFBParameters.Adjust.ActiveEdgeValue)
                        EdgeSuccessTickCount += Ticks;
                }

                EdgedTotalTickCount += Ticks;
                // Success percentage is the share of ticks on the tracked side of the edge since
                // the last stats reset. With 300 successful ticks out of 1000 the value is 30.
                float Raw = ((float)EdgeSuccessTickCount * 100) / EdgedTotalTickCount;
                BoundSession.BFBParameters.EdgeSuccessPercent = Raw;
            }
            else
            {
                // -1 marks the percentage as not applicable while no stage is running.
                BoundSession.BFBParameters.EdgeSuccessPercent = -1;
            }
            // Called after EdgeSuccessPercent has been written for this value.
            BoundSession.BFBParameters.UpdateStageParameters();

            // Automatic calibration is checked after the stats update, so the panel refresh below
            // also covers a calibration that finished on this tick.
            if (CheckAutoCalibrationState(0, BFBCalibrationBound.DoesNotMatter, Ticks))
            {
                _CalibrationReady = true;
            }

            // The control panel is refreshed only when it is shown, either on the call that first
            // reaches the ready delay or when the calibration check reports a change.
            if (_CalibrationReady)
            {
                BioFeedbackControlForm form;
                form = docForm.GetDockableForm<BioFeedbackControlForm>(ContentType.BFBControlPanel);
                if (docForm.IsContentShowed(form))
                {
                    form.UpdateControls(BiofeedbackControlFormUpdateFlags.ALL);
                }
            }
        }

        //------------------------------
        public bool IsCurrentPresenterStarted { get { return (CurrentPresenter != null) && (CurrentPresenter.State == BioFeedbackPresenterState.Started); } }

        //------------------------------
        public BasePresenter CurrentPresenter { get; private set; } = null;

        //------------------------------
        public RestPresenter RestPresenter { get { return restPresenter; } }

        //------------------------------
        void CheckRestPresenter()
        {
            // The rest presenter uses the "rest" service item. When none exists, a blank
            // description of type RESERVED_ stands in. An existing rest presenter only re-reads
            // its parameters.
            if (restPresenter == null)
            {
                PresenterDescription PD = Program.PresDescriptionList.GetServiceItem("rest", true, true, true, AddItemFlags._lib_item_userpresenter);
                if (PD == null)
                {
                    PD = new PresenterDescription();
                    PD.PType = BioFeedbackPresenterType.RESERVED_;

                }
                restPresenter = new RestPresenter(docForm, PD);
                restPresenter.AdoptParameters();
                restPresenter.Setup();
            }
            else
            {
                restPresenter.AdoptParameters();
            }
        }

        //------------------------------
        void DestroyRestPresenter()
        {
            // Closed and cleared, so the next CheckRestPresenter builds a new one.
            if (restPresenter != null)
            {
                restPresenter.Close();
                restPresenter = null;
            }
        }

        //------------------------------
        bool TheSamePresenterDescription(PresenterDescription pd1, PresenterDescription pd2)
        {
            // Two null descriptions count as equal, and a single null does not. The remaining
            // checks compare type, assembly, item name and the parameter file and name.
            if ((pd1 == null) && (pd2 == null))
                return true;
            if ((pd1 != null) && (pd2 == null))
                return false;
            if ((pd2 != null) && (pd1 == null))
                return false;

            if (pd1.PType != pd2.PType)
                return false;
            if (pd1.AssemblyFile != pd2.AssemblyFile)
                return false;
            if (pd1.ItemName != pd2.ItemName)
                return false;

            if (pd1.Parameters.CompactFileName != pd2.Parameters.CompactFileName)
                return false;
            if (pd1.Parameters.Name != pd2.Parameters.Name)
                return false;

            return true;
        }
        //------------------------------
        public void SetPresenter(PresenterDescription requiredDesc)
        {
            //Основная инициализация presenter'а
            BasePresenter cp, oldPresenter;
            // Builds a new presenter only when the requested description differs from the current
            // one. The old presenter is detached from the container and closed before the new one
            // is linked.
            cp = oldPresenter = CurrentPresenter;

            // When the descriptions match, Replace stays false and cp remains the old presenter.
            // The block guarded by oldPresenter != cp is then skipped entirely, so no relinking or
            // layout happens.
            bool Replace = true;
            PresenterDescription pd = null;
            if (cp != null)
                pd = cp.Description;
            if (TheSamePresenterDescription(requiredDesc, pd))
                Replace = false;

            if (Replace)
            {
                // Passing a null description here throws: it differs from a non-null current
                // presenter and is then dereferenced.
                requiredDesc.ValidateParameters();

                // Создаём презентор
                switch (requiredDesc.PType)
                {
                    // Each presenter type maps to exactly one class. All receive the document form
                    // and the requested description.
                    case BioFeedbackPresenterType.AUDIO_FILE:
                        cp = new AudioPresenter(docForm, requiredDesc);
                        break;
                    case BioFeedbackPresenterType.AUDIO_FILE_AND_BARGRAPH:
                        cp = new AudioWithBarPresenter(docForm, requiredDesc);
                        break;
                    case BioFeedbackPresenterType.SLIDE_SHOW:
                        cp = new SlideShowPresenter(docForm, requiredDesc);
                        break;
                    case BioFeedbackPresenterType.INNER_BARGRAPH:
                        cp = new BarPresenter(docForm, requiredDesc);
                        break;
                    case BioFeedbackPresenterType.SCREEN_FADER:
                        cp = new ScreenFaderPresenter(docForm, requiredDesc);
                        break;
                    case BioFeedbackPresenterType.GAME_1_0_INTERNAL:
                        cp = new GameExercisePresenter(docForm, requiredDesc);
                        break;
                    case BioFeedbackPresenterType.VIDEO:
                        cp = new VideoPlayerPresenter(docForm, requiredDesc);
                        break;
                    case BioFeedbackPresenterType.GAME_1_0_EXTERNAL:
                        cp = new ZukorGamePresenter(docForm, requiredDesc);
                        break;

                    // An unknown type shows a message box and leaves cp null. A previous presenter
                    // is then closed and CurrentPresenter becomes null.
                    default:
                        System.Windows.MessageBox.Show("Presenter unknown");
                        cp = null;
                        break;
                }
            }

            // Container 0 is fetched once, then used to unlink the old presenter and to link the
            // new one.
            var container = GetRegisteredContainer(0);

            if (oldPresenter != cp)
            {
                if (oldPresenter != null)
                {
                    // The old presenter is unlinked from the container before it is closed.
                    oldPresenter.UpdateContainerLink(false, container, BoundSession, PresenterStageType);
                    oldPresenter.Close();
                    oldPresenter = null;
                }

                if (cp != null)
                {
                    try
                    {
                        // The wait cursor is shown during setup and restored in finally even if
                        // setup throws.
                        Application.UseWaitCursor = true;
                        docForm.Cursor = Cursors.WaitCursor;
                        cp.AdoptParameters(); // считываем в глобальные переменные
                        cp.Setup();           // Конструируем презентор для текущего типа данных (если это возможно)
                    }
                    finally
                    {
                        docForm.Cursor = Cursors.Default;
                        Application.UseWaitCursor = false;
                    }

                    cp.UpdateContainerLink(true, container, BoundSession, PresenterStageType);
                }

                CurrentPresenter = cp;
                // The rest presenter is created lazily or refreshed after each presenter change,
                // so it always exists alongside the current one.
                CheckRestPresenter();

                // Reports whether window availability or visibility changed, which decides whether
                // the form's commands are refreshed below.
                bool UpdateCommandsNeeded = CheckContainerStates();

                CheckShowPresenterForm();

                if (container != null)
                {
                    container.UpdateLayout();
                }

                if (UpdateCommandsNeeded)
                {
                    docForm.UpdateCommands();
                }
            }
        }

        //------------------------------
        public void ResetPresenter()
        {
            // Resets the presenter in place. Start calls this before starting a scenario from an
            // idle, stopped or completed state.
            if (CurrentPresenter != null)
            {
                CurrentPresenter.Reset();
            }
        }

        //------------------------------
        void DestroyCurrentPresenter()
        {
            if (CurrentPresenter != null)
            {
                CurrentPresenter.Close();
                CurrentPresenter = null;
            }
        }

        //------------------------------
        public void ShowPresenterSettingsForm()
        {
            if (CurrentPresenter != null)
            {
                CurrentPresenter.ShowSettingsDialog();
            }
        }

        //------------------------------
        #region ====== SCHEDULING ======
        public BfbScenarioManager bfbScenarioManager { get; private set; }

        //------------------------------
        public bool IsManualScenario
        {
            get
            {
                // Without a scenario manager the mode counts as manual.
                bool isManual = true;

                if (this.bfbScenarioManager != null)
                {
                    isManual = this.bfbScenarioManager.IsEmptyOrManualProgram;
                }
                return isManual;
            }
        }

        //------------------------------
        public bool ShowScenarioSettingsForm()
        {
            BiofeedbackScenarioEditForm setupForm = new BiofeedbackScenarioEditForm();
            setupForm.StartPosition = FormStartPosition.CenterScreen;

            // Callback handed to the edit form. It re-reads the rest presenter's parameters,
            // rechecks its stage conditions against the current presenter stage, and lays out
            // container 0 again.
            Action updateTempConditionAction = new Action(() =>
            {
                RestPresenter.AdoptParameters();
                RestPresenter.CheckStageConditions(PresenterStageType);
                var container = GetRegisteredContainer(0);
                if (container != null)
                {
                    container.UpdateLayout();
                }
            });

            // True only when the form's setup succeeds and the dialog closes with OK. If setup
            // fails, the dialog is not shown.
            if (setupForm.Setup(this, updateTempConditionAction) && setupForm.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        //------------------------------
        public void ReinitContainer(int MediaIndex, bool UpdateEnabled)
        {
            // Delegates to ComplexUpdate_ with both the command and the layout update enabled.
            ComplexUpdate_(MediaIndex, true, true);
        }

        //------------------------------
        public bool PresenterWindowAvailable { get; private set; } = false;

        //------------------------------
        public bool PresenterWindowShowed { get; private set; } = false;

        //------------------------------
        public bool AnyPresenterVisible { get { return ((containerList != null) && (containerList.Count > 0)); } }

        //------------------------------
        public bool CheckContainerStates()
        {
            // Local copies shadow the properties of the same names. They are compared with the
            // stored values at the end so the caller learns whether the commands need refreshing.
            bool PresenterWindowShowed = false;
            bool PresenterWindowAvailable = false;

            if (CurrentPresenter != null)
            {
                if (CurrentPresenter != null)
                {
                    PresenterWindowAvailable = CurrentPresenter.Props.WindowAvailable;
                }
            }

            // Counts every registered container.
            int fsCount = 0;

            if (containerList != null)
            {
                foreach (PresenterContainer container in containerList)
                {
                    BasePresenter pres = CurrentPresenter;
                    // The window mode is reset first, so a container whose parent is not a
                    // presenter form stays Unknown.
                    container.WindowMode = MediaWindowMode.Unknown;

                    IPresenterForm pf = container.Parent as IPresenterForm;
                    if (pf != null)
                    {
                        bool HitThroughEnabled = false;
                        // Only full-screen containers may pass mouse hits through, and only when
                        // the presenter asks for it.
                        if (pf is BiofeedbackPresenterFullScreenForm)
                        {
                            container.WindowMode = MediaWindowMode.FullScreen;
                            if (pres != null)
                            {
                                if (pres.Props.TransparentMouseContainer)
                                    HitThroughEnabled = true;
                            }
                            (pf as BiofeedbackPresenterFullScreenForm).TransparentHitEnabled_ = HitThroughEnabled;
                        }
                        else
                        {
                            container.WindowMode = MediaWindowMode.Standart;
                        }
                        container.TransparentHitEnabled = HitThroughEnabled;
                    }
                    {
                        // A container with index 0 marks the presenter window as shown, whether it
                        // sits in a docked or a full-screen form.
                        int Index = container.MediaIndex;

                        if (Index == 0)
                        {
                            PresenterWindowShowed = true;
                        }
                    }
                    fsCount++;
                }
            }

            bool UpdateRequired = (this.PresenterWindowShowed != PresenterWindowShowed)
                                  || (this.PresenterWindowAvailable != PresenterWindowAvailable);
            this.PresenterWindowShowed = PresenterWindowShowed;
            this.PresenterWindowAvailable = PresenterWindowAvailable;
            return UpdateRequired;
        }

        //------------------------------
        public void RegisterContainer(PresenterContainer container)
        {
            // The list is created on first use. The current presenter is linked to each new
            // container, and the window state flags are then recomputed.
            if (containerList == null)
                containerList = new List<PresenterContainer>();

            containerList.Add(container);
            if (CurrentPresenter != null)
            {
                CurrentPresenter.UpdateContainerLink(true, container, BoundSession, PresenterStageType);
            }
            CheckContainerStates();
        }

        //------------------------------
        void UnregisterContainer(PresenterContainer container)
        {
            if (containerList == null)
                return;

            // The presenter is unlinked while the container is still listed. Remove then drops the
            // first matching entry.
            if (CurrentPresenter != null)
            {
                CurrentPresenter.UpdateContainerLink(false, container, BoundSession, PresenterStageType);
            }
            containerList.Remove(container);
            CheckContainerStates();
        }

        //------------------------------
        public PresenterContainer GetRegisteredContainer(int MediaIndex)
        {
            if (containerList == null)
                return null;

            // Returns the first container with this index, or null when there is no list or no
            // match.
            foreach (PresenterContainer cont in containerList)
            {
                if (cont.MediaIndex == MediaIndex)
                {
                    return cont;
                }
            }
            return null;
        }

        //------------------------------
        public IPresenterForm GetContainerParentForm(PresenterContainer container)
        {
            if (container == null)
                return null;

            // A parent that is not a presenter form yields null.
            IPresenterForm Result = container.Parent as IPresenterForm;
            if (Result != null)
                return Result;
            else
                return null;
        }

        //------------------------------
        public void CheckShowPresenterForm()
        {
            if (CurrentPresenter != null)
            {
                // SwitchPresentationWindowState(0) is called only when the shown state differs
                // from what the presenter's window mode asks for: opened if hidden and available
                // for AutoShow, closed if shown for AutoHide.
                bool show = PresenterWindowShowed;
                // A presenter wanting the standard window opens it when it is hidden but
                // available. A full-screen-only presenter closes the docked window when it is
                // shown.
                if ((CurrentPresenter.Props.WindowMode & (PresenterWindowMode.AutoShow)) > 0)
                {
                    if ((!show) && (PresenterWindowAvailable))
                    {
                        SwitchPresentationWindowState(0);
                    }
                }
                else if ((CurrentPresenter.Props.WindowMode & (PresenterWindowMode.AutoHide)) > 0)
                {
                    if (show)
                    {
                        SwitchPresentationWindowState(0);
                    }
                }
            }
        }

        //------------------------------
        public void ComplexUpdate_(int MediaIndex)
        {
            ComplexUpdate_(MediaIndex, true, true);
        }

        public void ComplexUpdate_(int MediaIndex, bool UpdateCommandsEnabled, bool UpdateLayoutEnabled)
        {
            // For an index other than -1, the container's layout and its parent form's caption are
            // refreshed. -1 skips both and leaves only the command update.
            if (MediaIndex != -1)
            {
                PresenterContainer container = GetRegisteredContainer(MediaIndex);

                if (container != null)
                    container.UpdateLayout();

                IPresenterForm parentForm = GetContainerParentForm(container);
                if (parentForm != null)
                    parentForm.UpdateCaption();
            }

            if (UpdateCommandsEnabled)
            {
                docForm.UpdateCommands();
            }
        }

        //------------------------------
        public void DestroyContainers()
        {
            if (containerList != null)
            {
                // Containers are copied to a separate list first, because destroying one
                // unregisters it and would change containerList during the loop.
                List<PresenterContainer> tempList = new List<PresenterContainer>();
                foreach (PresenterContainer cont in containerList)
                {
                    IPresenterForm PresForm = null;
                    if (cont != null)
                    {
                        PresForm = GetContainerParentForm(cont);
                    }

                    // A container hosted full screen has its docked content state switched and its
                    // full-screen form closed before it is destroyed.
                    if (PresForm is BiofeedbackPresenterFullScreenForm)
                    {
                        docForm.SwitchContentState(GetContentType(cont.MediaIndex));
                        CloseFullScreenForm(cont.MediaIndex);
                    }

                    tempList.Add(cont);
                }

                foreach (PresenterContainer cont in tempList)
                {
                    DestroyContainer(cont);
                }
            }
        }

        //------------------------------
        public void DestroyContainer(int MediaIndex)
        {
            PresenterContainer cont = GetRegisteredContainer(MediaIndex);
            DestroyContainer(cont);
        }

        //------------------------------
        public void DestroyContainer(PresenterContainer con)
        {
            if (con != null)
            {
                // Unregistered first, so the presenter unlinks while the container still exists.
                // Then its contents are destroyed and the control is disposed.
                UnregisterContainer(con);
                con.DestroyContents();
                con.Dispose();
            }
        }

        //------------------------------
        ContentType GetContentType(int MediaIndex)
        {
            // Only index 0 has docked content. Every other index gives Unknown.
            if (MediaIndex == 0)
            {
                return ContentType.BFBPresentationPanel;
            }
            else
            {
                return ContentType.Unknown;
            }
        }

        //------------------------------
        public BiofeedbackPresenterFullScreenForm FSForm1 { get; private set; } = null;

        //------------------------------
        void CloseFullScreenForm(int MediaIndex)
        {
            // Only index 0 has a tracked full-screen form. Other indices do nothing.
            if (MediaIndex == 0)
            {
                FSForm1.Close();
                FSForm1 = null;
            }
        }

        //------------------------------
        public void SwitchPresentationWindowState(int Index)
        {
            // Ignored while the form is updating its commands.
            if (docForm.CommandsUpdating)
                return;

            PresenterContainer cont = GetRegisteredContainer(Index);
            IPresenterForm parentForm = null;
            if (cont != null)
            {
                parentForm = GetContainerParentForm(cont);
            }

            // With no container or a docked host, the docked content state is switched. A
            // full-screen host has its container destroyed and its form closed.
            if ((parentForm == null) || (parentForm is BioFeedbackPresentationForm))
            {
                docForm.SwitchContentState(GetContentType(Index));
            }
            else if (parentForm is BiofeedbackPresenterFullScreenForm)
            {
                DestroyContainer(Index);
                CloseFullScreenForm(Index);
            }
        }

        //------------------------------
        BiofeedbackPresenterFullScreenForm CreateFullScreenForm(PresenterContainer container, Rectangle bounds)
        {
            if (container == null)
                return null;
            // MediaIndex here is always 0, so every full-screen form is stored as FSForm1 whatever
            // the container's index.
            int MediaIndex = 0;

            BiofeedbackPresenterFullScreenForm fsform = new BiofeedbackPresenterFullScreenForm(docForm, bounds, PresenterFullScreenFormMode.Strandard, container.MediaIndex);
            try
            {
                // Layout is suspended while the container moves into the new form and resumed in
                // finally, even if setup throws.
                fsform.SuspendLayout();
                container.SuspendLayout();
                fsform.Text = Application.ProductName;
                fsform.ShowIcon = false;
                fsform.ShowInTaskbar = false;

                /*
                 Иначе полноэкранная форма не будет закрыта,
                 если главную форму закрыть, пока эта форма ещё открыта.
                 * */
                fsform.Owner = docForm;

                fsform.FormBorderStyle = FormBorderStyle.None;
                fsform.TopMost = false;
                fsform.Controls.Add(container);

                if (MediaIndex == 0)
                {
                    FSForm1 = fsform;
                }
            }
            finally
            {
                container.ResumeLayout();
                fsform.ResumeLayout();
            }
            // Shown only after layout has resumed, and the form is returned to the caller.
            fsform.Show();
            return fsform;
        }

        //------------------------------
        public void SwitchPresenterFullScreenState(int MediaIndex, Screen screen, bool CloseEnabled = true)
        {
            if (docForm.CommandsUpdating)
                return;

            PresenterContainer cont = GetRegisteredContainer(MediaIndex);
            IPresenterForm parentForm = null;

            if (cont != null)
            {
                parentForm = GetContainerParentForm(cont);
            }

            if (parentForm != null)
            {
                // Docked to full screen: a new form is created on the given screen, or on the
                // screen holding the docked form, and the docked form is hidden. Full screen to
                // docked: content is switched and the form closed if CloseEnabled is true.
                if (parentForm is BioFeedbackPresentationForm)
                {
                    // Falls back to the screen hosting the docked form when no screen is given.
                    Rectangle newBounds = new Rectangle(0, 0, 100, 100);
                    if (screen != null)
                    {
                        newBounds = screen.Bounds;
                    }
                    else
                    {
                        screen = Screen.FromControl(parentForm as Control);
                        newBounds = screen.Bounds;
                    }
                    var fsForm = CreateFullScreenForm(cont, newBounds);

                    (parentForm as DockableForm).Hide_();
                }
                else if (parentForm is BiofeedbackPresenterFullScreenForm)
                {
                    docForm.SwitchContentState(GetContentType(MediaIndex));
                    if (CloseEnabled)
                        CloseFullScreenForm(MediaIndex);
                }
            }
            // Window state flags are recomputed in every case, including when no container exists.
            CheckContainerStates();
        }

        //------------------------------
        public void OpenFullScreenForm(string MonitorName, int MediaIndex)
        {
            if (!String.IsNullOrEmpty(MonitorName))
            {
                Screen screen = null;

                // The screen is matched by device name. An empty name or no match does nothing.
                foreach (var s in Screen.AllScreens)
                {
                    if (s.DeviceName == MonitorName)
                    {
                        screen = s;
                        break;
                    }
                }

                if (screen != null)
                {
                    // A new container is registered first so the current presenter links to it
                    // before the full-screen form hosts it.
                    PresenterContainer container = new PresenterContainer(this, 0);
                    // The new container uses index 0, so it becomes the one
                    // GetRegisteredContainer(0) returns if no earlier container holds that index.
                    RegisterContainer(container);
                    if (container != null)
                    {
                        CreateFullScreenForm(container, screen.Bounds);
                        container.Dock = DockStyle.Fill;
                        container.Visible = true;
                    }
                }
            }
        }

        //------------------------------
        public void CheckPresentationState()
        {
            PresenterContainer PresenterContainer = GetRegisteredContainer(0);
            if (PresenterContainer != null)
            {
                // Re-applies the current presenter stage to container 0. The last argument is true
                // here, while SwitchPresentationState passes false.
                PresenterContainer.SetStageParameters(BoundSession, this.PresenterStageType, true);
            }
        }

        //------------------------------
        public void PublishSetup(TrendProcessingManager trendMan)
        {
            this.trendMan = trendMan;
        }

        //------------------------------
        RTFTitles IPublishable.GetRTFTitles()
        {
            RTFTitles Result = new RTFTitles();
            Result.Caption = Strings.Bio_Report_Title;
            Result.MethodDescription = Strings.Bio_Report_Description;
            return Result;
        }

        //------------------------------
        Color GetDissolvedStageColor(uint col)
        {
            // Converts a stored stage colour through GetDissolveColor with intensity 15 and alpha
            // kept. Table row backgrounds and the report's custom colours use it.
            return Color.FromArgb((int)GraphicUtility.GetDissolveColor(col, convertion_intensity: 15, Alpha: true));
        }

        //------------------------------
        void IPublishable.PreProcess(PublishDump Dump)
        {
            // Custom colours are added in the order calibration, training, rest, taken from the
            // configured stage templates.
            Dump.CustomColorList = new List<Color>();

            OccurrenceTemplate qq = null;
            qq = Config.Data.ProcCalcPar.BioFeedbackPar.GetStageOccurrenceTemplate_(FeedbackProcessStageType.CALIBRATING);
            Dump.CustomColorList.Add(GetDissolvedStageColor(qq.BackColor));

            qq = Config.Data.ProcCalcPar.BioFeedbackPar.GetStageOccurrenceTemplate_(FeedbackProcessStageType.TRAINING);
            Dump.CustomColorList.Add(GetDissolvedStageColor(qq.BackColor));

            qq = Config.Data.ProcCalcPar.BioFeedbackPar.GetStageOccurrenceTemplate_(FeedbackProcessStageType.REST);
            Dump.CustomColorList.Add(GetDissolvedStageColor(qq.BackColor));
        }

        //------------------------------
        void CreateTotalBank()
        {
            List<BFBTrackingParam> ParamList = Config.Data.ProcCalcPar.BioFeedbackPar.TrackingParamList;
            TotalBFBBank = new DataBankBioFeedback(new TrendKind(TrendBaseDataType.BASE_BIOFEEDBACK, 0));
            // Tracking parameters are cloned from the configuration. If cloning yields null, an
            // empty list is used, and the value array length then equals the parameter count.
            TotalBFBBank.TrackingParamList = BioFeedbackCalcParameters.GetClonedParamList(ParamList, Program.TestModeEnabled);
            if (TotalBFBBank.TrackingParamList == null)
                TotalBFBBank.TrackingParamList = new List<BFBTrackingParam>();

            int dim = TotalBFBBank.TrackingParamList.Count;
            TotalBFBBank.SetArrayLength(dim);
            TotalProbeList = new List<Occurrence>();
            this.TotalStageProbeList = new List<Occurrence>();
        }

        //------------------------------
        void DestroyTotalBank()
        {
            TotalBFBBank = null;
            TotalProbeList = null;
            TotalStageProbeList = null;
        }

        //------------------------------
        PublishDataFormat IPublishable.PublishTo(PublishDump Dump)
        {
            // Test mode reports every session in full; otherwise only the active session gets
            // tables and spectra.
            AllSessionsMode = Program.TestModeEnabled;

            Dump.DataFormat = PublishDataFormat.PICTURE_SINGLE_ITSELF;
            PublishDataFormat FormatWide = Dump.DataFormat;

            if (FormatWide == PublishDataFormat.UNKNOWN)
            {
                FormatWide = PublishDataFormat.PICTURE_SINGLE_INSIDE_TABLE;
            }

            if (BoundSession == null)
            {
                Dump.ErrorCode = PublishErrorCode.NO_DATA;
                return PublishDataFormat.UNKNOWN;
            }

            // Service sessions are skipped. SessionIndexList maps report order to document session
            // indices, and TotalSessionCount is its length.
            List<int> SessionIndexList = new List<int>();
            int TotalSessionCount = 0;
            GARLARADocument doc = docForm.DocumentFile;
            for (int i = 0; i < doc.root.Sessions.Count; i++)
            {
                Session ss = doc.root.Sessions[i];
                if (ss.IsService)
                    continue;

                TotalSessionCount++;
                SessionIndexList.Add(i);
            }

            ProgressOptions flags = ProgressOptions._pm_activate_all;
            flags |= ProgressOptions.VisualProgressEnabled;
            flags |= ProgressOptions.Foreground;

            if (Dump.rtf != null)
            {
                // The RTF writer calls GetReportCellContent for table cells. This lets stage "#i"
                // cells become gauge pictures and band header cells gain legend signs.
                Dump.rtf.GetCellContent = GetReportCellContent;
            }

            // результат извлечения сессий
            EEG9ErrorCode ErrorCode = EEG9ErrorCode.NO_ERROR;
            string ErrorMessage = null;
            launcher = new BackgroundTaskLauncherEx();
            try
            {
                CreateTotalBank();

                // Инициация прогресс-бара
                int MaxProgress = TotalSessionCount * 4 + 1;

                // Four progress steps per session plus one for the total: three sessions give a
                // range of 13.
                launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetRange, MaxProgress);
                launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Reset, 0);

                // The lambda runs on the launcher's task. It writes ErrorCode and ErrorMessage
                // captured from this method, and both are read after EndTask.
                bool captureWorks = launcher.SetTask(new BackgroundTaskLauncherEx.BackgroundTask(() => {
                    launcher.UpdateCulture();

                    //Создание отчета по всем сессиям
                    bool success = false;

                    for (int i = 0; i < SessionIndexList.Count; i++)
                    {
                        int SessionNUM = i + 1;
                        string SessionProgress = String.Format(Strings.Bio_Report_Progress_GatheringDataForSession, SessionNUM);
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetCaption, SessionProgress);
                        // Progress jumps to i*4 at each session's start. PublishSingleSession adds
                        // its own Step calls within that span.
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetProgress, i * 4);

                        Thread.Sleep(200);

                        int index = SessionIndexList[i];
                        Session session = doc.GetSession(index);
                        bool sessionIsActive = BoundSession == session;

                        string ErrorMessageLocal = null;
                        // An error in the active session aborts the report. Errors in other
                        // sessions are ignored and the loop continues.
                        ErrorCode = PublishSingleSession(Dump, doc, session, sessionIsActive, index, TotalSessionCount);

                        if (ErrorCode != EEG9ErrorCode.NO_ERROR)
                        {
                            if (sessionIsActive)
                            {
                                ErrorMessageLocal = String.Format(Strings.Bio_Report_Progress_sessionError, SessionNUM);

                                if (Program.TestModeEnabled)
                                {
                                    ErrorMessageLocal += String.Format(" [ID={0}]", session.ID);
                                }

                                ErrorMessage = ErrorMessageLocal;
                                break;
                            }
                            else
                            {
                                ErrorCode = EEG9ErrorCode.NO_ERROR;
                            }
                        }
                        else
                        {
                            // The index is compared against the count of non-service sessions,
                            // which differs from the session index when service sessions are
                            // present.
                            if (AllSessionsMode && (index < SessionIndexList.Count - 1))
                            {
                                Dump.rtf.WriteString("{\\par}");
                            }

                            success = true;
                        }
                    }

                    // The joint trend is written only when at least one session succeeded.
                    if (success)
                    {
                        string TargetProgress = Strings.Bio_Report_Progress_GatheringDataForTotal;
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetCaption, TargetProgress);
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Step, 0);

                        PublishTotal(Dump);

                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.EndMarquee, 0);
                    }
                }));

                if (captureWorks)
                {
                    // запускает собственно выполнение всего кода
                    launcher.BeginTask(flags, Strings.Bio_Report_Progress_Title);
                    launcher.EndTask();
                }

                // An error left here can come only from the active session, because errors from
                // other sessions were reset to NO_ERROR inside the loop.
                if (ErrorCode != EEG9ErrorCode.NO_ERROR)
                {
                    string msg = ErrorMessage == null ? " no message" : (ErrorMessage);
                    ErrorManager.ProcessError(ErrorCode, msg);
                    Dump.ErrorCode = PublishErrorCode.UNKNOWN;
                }
            }
            finally
            {
                // The total bank is dropped whether publishing succeeded or threw.
                DestroyTotalBank();
            }

            //перемонтаж исходной сессии
            docForm.AdoptMontage(BoundSession, true, false, true);
            // Other sessions were prepared with their own montage while publishing. The bound
            // session's montage is adopted again, and its offsets are recalculated.
            BoundSession.RecalculateOffsets();

            if (!BoundSession.Parameters.ExamMode.IsBiofeedback())
            {
                BoundSession.Parameters.ExamMode = SessionExaminationMode.BioPassive;
            }

            if (ErrorCode != EEG9ErrorCode.NO_ERROR)
            {
                return PublishDataFormat.UNKNOWN;
            }

            return FormatWide;
        }

        //------------------------------
        BiofeedbackStage GetNextValidStage(long offset)
        {
            // Возвращает стадию со смещением больше чем offset
            if (ValidStageList != null)
            {
                // Returns the first stage in list order whose end lies beyond offset. With offset
                // 0 this is the first stage with a positive end.
                foreach (BiofeedbackStage stg in ValidStageList)
                {
                    if (stg.NextProbeOffset > offset)
                    {
                        return stg;
                    }
                }
            }
            return null;
        }

        //------------------------------
        EEG9ErrorCode PublishSingleSession(PublishDump Dump, GARLARADocument docFile, Session session, bool IsActive, int sindex, int TotalIndexCount)
        {
            // Each error code ends this session's publishing. PublishTo aborts the report only
            // when the session is the active one.
            if (session.BFBParameters == null)
            {
                return EEG9ErrorCode.BFBunsupportedSession;
            }

            // Non-active sessions are prepared, given their own montage, forced into a biofeedback
            // mode and validated here. The active session is used as it is.
            if (!IsActive)
            {
                docForm.PrepareSessionBeforeOpen(session);
                docForm.AdoptAlienMontage(session, true, false);
                session.RecalculateOffsets();

                if (!session.Parameters.ExamMode.IsBiofeedback())
                {
                    session.Parameters.ExamMode = SessionExaminationMode.BioPassive;
                }
            
                session.BFBParameters.UpdateUIDS();
                session.BFBParameters.Validate();
            }

            if (session.Parameters.TotalExpandedSampleCountMax == 0)
            {
                return EEG9ErrorCode.BFBzeroLengthSession;
            }
            int MinDur = 60; // минимальная длительность записи в секундах
            // Sessions shorter than 60 s are rejected outside test mode. At 250 Hz that is 15000
            // ticks.
            long MinTicks = (long)(MinDur) * session.Parameters.MasterSamplingFrequency;
            if ((session.Parameters.TotalExpandedSampleCountMax < MinTicks) && (!Program.TestModeEnabled))
            {
                return EEG9ErrorCode.BFBshortSession;
            }

            // The bitwise OR evaluates both operands. Tables and spectra are produced for the
            // active session, or for every session in test mode.
            bool BAND_SPECTRUM_EnabledForThisSession = IsActive | AllSessionsMode;
            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Step, 0);
            // Stages are rebuilt with only training, calibration and rest kept, unless other
            // stages are allowed.
            ValidStageList = this.UpdateBiofeedbackStages(session, false);

            if (ValidStageList == null || ValidStageList.Count == 0)
            {
                return EEG9ErrorCode.BFBmissingStages;
            }
            // The first valid stage is the one that holds the first calibration data. Without it
            // there is nothing to report against.
            BiofeedbackStage qq = GetNextValidStage(0); //stage who contains first calibration data
            if (qq == null)
            {
                return EEG9ErrorCode.BFBnoCalibration;
            }

            // Создание и расчет трендов
            CreateDashboard(session, Dump.Params.BandsCompactFilename, false);

            // The parameters' TrendSlotList is reused after the tables, to reset the scales of
            // biofeedback trends.
            TrendArrayCalcParameters Params = Config.Data.ProcCalcPar.GetTrendCalculationParameters(true);

            ProgressOptions Flags = ProgressOptions.VisualProgressEnabled;

            Flags |= ProgressOptions.CancelDisabled;

            string ErrorMessage = null;
            // Trends for the dashboard are calculated with cancel disabled. Any error code returns
            // from this session at once.
            EEG9ErrorCode res = trendMan.CalculateShardedTrendsCore_Browse(dashboard, Params, null, true, Flags, out ErrorMessage);
            if (res != EEG9ErrorCode.NO_ERROR)
            {
                return res;
            }

            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Step, 0);
            // ValidBands is cleared, so bands found for a previous session never carry over to
            // this one.
            ValidBands = null;
            dashboard.LinkDataToTrends(false);

            // Получение спектра стадий
            if (BAND_SPECTRUM_EnabledForThisSession)
            {
                TrendSlotLayout SpectralDashSlot = dashboard.Pars.Layout.GetTrendSlotLayout(new TrendKind(TrendBaseDataType.INDEX, 0));
                if (SpectralDashSlot != null)
                {
                    if (session.Banks != null)
                    {
                        DataBankBands bank = session.Banks.GetCompatibleDataBank(SpectralDashSlot, true) as DataBankBands;
                        if (bank != null)
                        {
                            var TracerForSpectrumBank = session.Banks.GetTracer(bank.TracerGroupID, false);
                            if (TracerForSpectrumBank != null)
                            {
                                BandSet SourceBS = bank.OriginalBands;

                                BandSet BS = new BandSet();
                                if (SourceBS != null)
                                {
                                    foreach (Band B in SourceBS.Entries)
                                    {
                                        // Only validated bands that are not defined by an
                                        // expression are copied into the new band set.
                                        if ((B.EnabledState & ColumnEnabledState.VALIDATED) != 0 && (!B.ExpressionAssigned))
                                        {
                                            BS.Entries.Add(B.Clone() as Band);
                                        }
                                    }

                                    bool AddNameIndex = true;
                                    RequiredBandsMode m;
                                    m = SpectralDashSlot.GetBandsMode();

                                    ValidBands = BS.CreateBandsForTrend(ColumnEnabledState.VALIDATED, m, AddNameIndex);
                                    if (ValidBands.Entries.Count == 0)
                                        ValidBands = null;

                                    if (ValidBands != null)
                                    {
                                        // The bands are discarded when their count does not match
                                        // the bank's value array, so the per-stage averages cannot
                                        // be misaligned.
                                        if (ValidBands.Entries.Count != bank.ValuesArrayLength)
                                        {
                                            ValidBands = null;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                return EEG9ErrorCode.DataBankTracerNotFound;
                            }

                            if (ValidBands != null)
                            {
                                if (!GatherStagesSpectrumData(session, bank, TracerForSpectrumBank))
                                {
                                    return EEG9ErrorCode.BPbiofeedbackInternalError;
                                }
                            }
                            else
                            {
                                // Without matching bands the INDEX slot is removed from the
                                // layout, so this session's picture shows no spectrum trend.
                                dashboard.Pars.Layout.RemoveTrendSlotLayout(SpectralDashSlot.InstanceID);
                            }
                        }
                    }
                }
            }
            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Step, 0);

            if (BAND_SPECTRUM_EnabledForThisSession)
            {
                // The header, the stage table and the band table are written in that order. Each
                // table sets TableIDInProgress first, so the cell callback knows which one it is
                // formatting.
                WriteProtocolTitleData(Dump, session, sindex + 1, TotalIndexCount);

                // TableIDInProgress tells the RTF cell callback which table is being written: 0
                // for stages, 1 for bands.
                TableIDInProgress = 0;
                TableProgressErrorCode = 0;
                if (!WriteStagesData(Dump, session))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Clear();
                    sb.Append("{\\plain\\f250\\fs18\\qc ");
                    sb.Append(Strings.Bio_Report_NoStages);
                    sb.Append("\\par }");
                    Dump.rtf.WriteString(sb.ToString());
                }

                // Error code 1 means a stage had no band energy and 2 means its band values were
                // missing. Both are set by the cell callback while the table is written.
                if (TableProgressErrorCode > 0)
                {
                    string Phrase = "\\par\\plain\\ql * {0} ";
                    string Str = null;
                    switch (TableProgressErrorCode)
                    {
                        case 1:
                            Str = String.Format(Phrase, Strings.Bio_Report_Bands_Error);
                            break;
                        case 2:
                            Str = String.Format(Phrase, Strings.Bio_Report_NoBands);
                            break;
                    }
                    if (Str != null)
                    {
                        Dump.rtf.WriteString(Str);
                    }
                }

                TableIDInProgress = 1;
                TableProgressErrorCode = 0;
                WriteBandsData(Dump, session);
            }

            // Resets paragraph formatting and adds blank lines between the tables and the trend
            // picture.
            Dump.rtf.WriteString("\\pard \\ltrpar\\ql \\li0\\ri0\\rin0\\lin0\\itap0", false, 1);
            Dump.rtf.WriteString("{\\rtlch\\fcs1 \\f0\\fs24 \\par \\par }", false, 1);

            if (BAND_SPECTRUM_EnabledForThisSession)
            {
                // The dashboard is rebuilt from its parameters, which already reflect any slot
                // removed above, and data is linked again.
                DashboardBuilder.Rebuild(dashboard, dashboard.Pars);
                dashboard.LinkDataToTrends(false);
                foreach (TrendSlotLayout SL in Params.TrendSlotList)
                {
                    if ((SL.Kind.BaseType == TrendBaseDataType.FLAG_BIOFEEDBACK) || (SL.Kind.BaseType == TrendBaseDataType.BASE_BIOFEEDBACK))
                    {
                        // A biofeedback slot counts as manually scaled when its second scale value
                        // differs from the default. Only slots that are not manual get
                        // ChangeScale(0, 0).
                        bool Manual = false;
                        if ((SL.Adj_ValueScale != null) && (SL.Adj_ValueScale.__Values != null) && (SL.Adj_ValueScale.Dimensions == 2))
                        {
                            if (SL.Adj_ValueScale[1].Value != SL.Adj_ValueScale[1].DefaultValue)
                                Manual = true;
                        }
                        if (!Manual)
                        {
                            DashScrollerTrend tempScroller = dashboard.GetTrendSlot(SL);
                            if (tempScroller != null)
                            {
                                tempScroller.ChangeScale(0, 0);
                            }
                        }
                    }
                }
                TrendProcessingManager.AdjustAllTrends(dashboard, Params.TrendSlotList, true, true);
                dashboard.UpdateHeight(500, 500, false);
                dashboard.SetMasterBounds(null);
                dashboard.UpdateTimeParameters(true);
            }

            // Перенос данных основного тренда БОС в общий банк
            TrendSlotLayout SlotShredBfb = dashboard.Pars.Layout.GetTrendSlotLayout(new TrendKind(TrendBaseDataType.FLAG_BIOFEEDBACK, 0));
            if (SlotShredBfb != null)
            {
                if (session.Banks != null)
                {
                    Int64 Offset = 0;
                    // TransferElements receives the traced bank even if it is null. Markers are
                    // copied only when the bank exists.
                    DataBankTracedElements TracedBank = session.Banks.GetCompatibleDataBank(SlotShredBfb, false) as DataBankTracedElements;

                    // Each session's trace is appended to the total bank, and Offset is advanced
                    // so markers can be shifted onto the joint time axis.
                    TotalBFBBank.TransferElements(TracedBank, ref Offset);

                    if (TracedBank != null)
                    {
                        if (session.Depository.ProbeList != null)
                        {
                            foreach (Occurrence o in session.Depository.ProbeList)
                            {
                                GraphicOccurrence O2 = o.Clone() as GraphicOccurrence;
                                O2.UpdateDisplayedTitle(true, false);
                                // Each marker is shifted by the session's start on the joint axis:
                                // a marker at 1000 in a session starting at 50000 lands at 51000,
                                // with both offsets equal.
                                O2.ExpandedOffset = o.CollapsedOffset + Offset;
                                O2.CollapsedOffset = O2.ExpandedOffset;

                                TotalProbeList.Add(O2);
                            }
                        }

                        // A numbered marker is placed at the start of each session's block in the
                        // total trend.
                        GraphicOccurrence o3 = new GraphicOccurrence(GlobalOccurrenceType.STAGE_MARKER);
                        o3.Text = String.Format("#{0}", sindex + 1);
                        o3.DispStyle = OccurrenceDisplayStyle.TXT_RND_BAR_GBAR;
                        o3.BackColor = new ColorStorage(Color.Black).ToUint();
                        o3.UpdateDisplayedTitle(false, false);

                        o3.ExpandedOffset = Offset;
                        o3.CollapsedOffset = Offset;

                        this.TotalStageProbeList.Add(o3);
                    }
                }
            }

            if (BAND_SPECTRUM_EnabledForThisSession)
            {
                // ValidBands is cleared before the session picture is published into the report as
                // a picture inside a table.
                ValidBands = null;
                Dump.DataFormat = PublishDataFormat.PICTURE_SINGLE_INSIDE_TABLE;
                dashboard.PublishTo(Dump);
            }

            // The dashboard is destroyed after each session, so the next session or the joint
            // trend builds a new one.
            DestroyDashboard();
            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Step, 0);

            return EEG9ErrorCode.NO_ERROR;
        }

        //------------------------------
        bool GatherStagesSpectrumData(Session session, DataBankBands Bank, DataBankTracer tracer)
        {
            // Averages band values per stage. Samples are summed until the offset passes the
            // current stage's end, and the average is then stored in the stage ending there.
            if (ValidStageList == null)
            {
                return false;
            }

            int ValidBandsEntriesCount = 0;
            if ((ValidBands != null) && (ValidBands.Entries != null))
            {
                ValidBandsEntriesCount = ValidBands.Entries.Count;
            }

            // Each stage gets a fresh array sized to ValidBands, or null when there are no bands.
            // Stages with null arrays receive no averages.
            foreach (BiofeedbackStage qq in ValidStageList)
            {
                if (ValidBandsEntriesCount > 0)
                {
                    qq.BandValue = new Double[ValidBandsEntriesCount];
                }
                else
                {
                    qq.BandValue = null;
                }
            }

            // The first stage with a positive end sets the first boundary. Without one, nothing is
            // gathered and false is returned.
            long TargetStopOffset = session.Parameters.TotalCollapsedSampleCountMax;

            BiofeedbackStage stage = GetNextValidStage(0);
            if (stage != null)
            {
                TargetStopOffset = stage.NextProbeOffset;
            }
            else
            {
                return false;
            }

            // StageSum is sized to the bank's value array, which PublishSingleSession has already
            // checked against the band count.
            double[] StageSum = new double[Bank.ValuesArrayLength];
            Int32 StageTickCount = 0;

            CheckStageStats checkStage = new CheckStageStats(
                delegate(Int64 offset, Single[] values, Boolean Valid)
                {
                    // At a boundary the stage ending exactly there receives the averages, and the
                    // sums reset. The next boundary is the end of the next stage beyond this
                    // offset, or the session end. With stages ending at 1000 and 2500, a sample at
                    // 1000 closes the first.
                    if (offset >= TargetStopOffset)
                    {
                        BiofeedbackStage stageSave = null;
                        foreach (BiofeedbackStage bfbs in ValidStageList)
                        {
                            if (bfbs.NextProbeOffset == TargetStopOffset)
                            {
                                stageSave = bfbs;
                                break;
                            }
                        }

                        if ((stageSave != null) && (stageSave.BandValue != null))
                        {
                            for (int i = 0; i < StageSum.Length; i++)
                            {
                                // A stage with no valid samples divides by zero here, which gives
                                // NaN or infinity.
                                double vv = StageSum[i] / StageTickCount;
                                stageSave.BandValue[i] = vv;
                                StageSum[i] = 0.0;
                            }
                        }
                        StageTickCount = 0;

                        BiofeedbackStage sTemp = GetNextValidStage(offset);
                        if (sTemp != null)
                        {
                            TargetStopOffset = sTemp.NextProbeOffset;
                        }
                        else
                        {
                            TargetStopOffset = session.Parameters.TotalCollapsedSampleCountMax;
                        }
                    }

                    // The sample that crosses a boundary is added after the flush, so it counts
                    // toward the following stage.
                    if (Valid)
                    {
                        for (int i = 0; i < StageSum.Length; i++)
                        {
                            StageSum[i] += values[i];
                        }
                        StageTickCount++;
                    }
                }
            );

            int elementCount = Bank.DataElementCount;
            for (int i = 0; i < elementCount; i++)
            {
                DataElementArray el = Bank.GetDataElement(i) as DataElementArray;
                DataElementTrace tr = tracer.GetDataElement(i);
                Int64 cOffset = tr.CollapsedOffset;

                // Each element's offset comes from the tracer element with the same index, so bank
                // and tracer must list elements in step.
                checkStage(cOffset, el.ActiveValues, true);
            }
            // A final call at the session end flushes the last stage's sums.
            checkStage(session.Parameters.TotalCollapsedSampleCountMax, null, false);

            return true;
        }

        //------------------------------
        bool WriteProtocolTitleData(PublishDump Dump, Session session, int Index, int Total)
        {
            // Patient data is fetched honouring the report's option to hide private data.
            PatientInformation Pi = session.ParentDoc.GetPatientInformation(true, Dump.Params.HidePrivateDataEnabled);
            BioProtocol bp = session.BFBParameters.Protocol;

            // One header table is written for each test whose formula yields a band set. Tests
            // without one write nothing.
            foreach (BioProtocolTest test in session.BFBParameters.Protocol.TestList)
            {
                BioTestFormula fff = test.Formula;
                if (fff != null)
                {
                    BandSet BS = fff.GetBandSet();
                    if (BS != null)
                    {
                        // The band set takes the protocol name before the expression description
                        // is built from it.
                        BS.Parameters.Name = bp.Parameters.Name;

                        ExpressionArray EA = ExpressionArray.Create(BS, ColumnEnabledState.REGISTERED, ExpressionArrayDescriptionMode.FULL_DEFAULTPARAMTERNAMES_VALIDATE);

                        StringBuilder builder = new StringBuilder();

                        /* Стандартная информация о пациенте */
                        string prop = PatDataConst.GetStardardPatientInfoName((uint)PatInfoID.UID_PATIENT_SURNAME, ExternalApplicationMode.INDIFFERENT);
                        builder.Append("{\\plain\\f250\\fs18\\b\\ql ");
                        builder.AppendFormat("{0}: ", prop);
                        builder.Append("\\plain\\f250\\fs18\\ql ");
                        builder.Append(Pi.GetValue(PatInfoID.UID_PATIENT_SURNAME));

                        builder.Append("}");
                        builder.Append("{\\par}");

                        prop = PatDataConst.GetStardardPatientInfoName((uint)PatInfoID.UID_PATIENT_AGE_YEARS, ExternalApplicationMode.INDIFFERENT);
                        builder.Append("{\\plain\\f250\\fs18\\b\\ql ");
                        builder.AppendFormat("{0}: ", prop);
                        builder.Append("\\plain\\f250\\fs18\\ql ");
                        builder.Append(ConfigExtentions.GetPatientAgeString(Pi, session));

                        builder.Append("}");
                        builder.Append("{\\par}");

                        DateTime dt = session.Info.GlobalRecStartDateTime;

                        prop = PatDataConst.GetStardardPatientInfoName((uint)PatInfoID.UID_PATIENT_STUDY_DATE, ExternalApplicationMode.INDIFFERENT);
                        builder.Append("{\\plain\\f250\\fs18\\b\\ql ");
                        builder.AppendFormat("{0}: ", prop);
                        builder.Append("\\plain\\f250\\fs18\\ql ");
                        builder.Append(dt.ToShortDateString());

                        builder.Append("}");
                        builder.Append("{\\par}");

                        prop = PatDataConst.GetStardardPatientInfoName((uint)PatInfoID.UID_PATIENT_STUDY_TIME, ExternalApplicationMode.INDIFFERENT);
                        builder.Append("{\\plain\\f250\\fs18\\b\\ql ");
                        builder.AppendFormat("{0}: ", prop);
                        builder.Append("\\plain\\f250\\fs18\\ql ");
                        builder.Append(dt.ToLongTimeString());

                        builder.Append("}");
                        builder.Append("{\\par}");

                        // Информация о сессии
                        builder.Append(@"	");

                        /* Инфо о протоколе*/
                        builder.Append("{\\plain\\f250\\fs18\\b\\ql ");
                        builder.Append(Strings.Bio_Report_ProtocolName);
                        builder.Append(" ");
                        builder.Append("\\plain\\f250\\fs18\\ql ");
                        builder.Append(session.BFBParameters.Protocol.Parameters.Name);
                        builder.Append("}");
                        builder.Append("{\\par}");

                        // Описание формулы
                        if (EA != null)
                        {
                            // The criterion text uses the tracking mode requested with index 0,
                            // the same for every test written.
                            BioTrackingMode m = session.BFBParameters.Protocol.GetTrackingMode(0, false);
                            String condition = (m == BioTrackingMode.ABOVE) ? Strings.Bio_Report_Criteria_Above : Strings.Bio_Report_Criteria_Below;

                            builder.Append("{\\plain\\f250\\fs18\\b\\ql ");
                            builder.Append(Strings.Bio_Report_ProtocolFormula);
                            builder.Append(" ");
                            builder.Append("\\plain\\f250\\fs18\\ql ");
                            builder.Append(EA.Description.ToString());
                            builder.AppendFormat(" [{0}]", condition);
                            builder.Append("}");
                            builder.Append("{\\par}");
                        }

                        // Описание отведений
                        builder.Append("{\\plain\\f250\\fs18\\b\\ql ");
                        builder.Append(Strings.Bio_Report_Channels);
                        builder.Append(" ");
                        builder.Append("\\plain\\f250\\fs18\\ql ");
                        bool firstChannel = true;
                        // Channel names of all channel configurations are joined with commas, with
                        // no separator before the first.
                        foreach (BioTestChannelConfig cconfig in test.ChannelConfigList)
                        {
                            foreach (ChannelAppointment chap in cconfig.chapList)
                            {
                                if (!firstChannel)
                                    builder.Append(", ");
                                builder.Append(chap.Name);
                                firstChannel = false;
                            }
                        }

                        builder.Append("}");
                        builder.Append("{\\par}");

                        builder.Append("{\\plain\\f250\\fs18\\b\\ql ");
                        builder.Append(Strings.Bio_Report_Session);
                        builder.Append(":");
                        builder.Append(" ");
                        builder.Append("\\plain\\f250\\fs18\\ql ");
                        builder.AppendFormat(Strings.Bio_Report_SessionNumbers, Index, Total);

                        builder.Append("}");
                        builder.Append("{\\par}");
                        builder.Append("\t");

                        TableLayoutDescription layout = new TableLayoutDescription();
                        layout.AddColLayout(new ColLayout { LeftBorderWidth = -1, RightBorderWidth = -1 });
                        layout.AddRowLayout(new RowLayout { TopBorderWidth = -1, BottomBorderWidth = -1, TextAlign = TextAlign.CENTRE });

                        // The builder holds tab-separated cells and is written as a two-column
                        // table with the layout above.
                        Dump.rtf.WriteTable(builder.ToString(), 2, layout, RTFFile.TableFormat.Default);
                    }
                }
            }
            return true;
        }

        //------------------------------
        BioFeedbackPresenterItem GetPresenterItem(Session session, int PresenterID)
        {
            // Returns null when the session has no presenter item list.
            if (session.BFBParameters.PresenterItemList != null)
            {
                return session.BFBParameters.GetPresenterItem(PresenterID);
            }
            return null;
        }

        //------------------------------
        bool WriteStagesData(PublishDump Dump, Session session)
        {
            StringBuilder sb = new StringBuilder();

            // A default column and row layout is added first, then column 0 gets its own borders
            // and centred text.
            TableLayoutDescription TableLayout = new TableLayoutDescription();
            TableLayout.AddColLayout(new ColLayout { LeftBorderWidth = 10, RightBorderWidth = 10, });
            TableLayout.AddRowLayout(new RowLayout { TopBorderWidth = 10, BottomBorderWidth = 10 });
            TableLayout.AddColLayout(new ColLayout
            {
                Index = 0,
                LeftBorderWidth = 10,
                RightBorderWidth = 30,
                TextAlign = TextAlign.CENTRE
            });

            int RowIndex = 0;
            // Tracks the presenter of the last title row, so a new title row appears only when the
            // presenter changes between stages.
            int LastPresenterID = -1;

            Action<int> BeginPresenterModelTitle = new Action<int>((Index) =>
            {
                // Index -1 writes the title for the first stage with a reportable presenter and
                // stops there. Any other index writes a title only when the presenter differs from
                // the last one written.
                bool ExitOnFirstStage = (Index == -1);
                if (Index == -1)
                    Index = 0;

                // A call with -1 repeats until a title is written or the stages run out. Any other
                // index runs once. Presenters of type RESERVED_ and unknown IDs never get a title.
                do
                {
                    int id = -1;
                    BioFeedbackPresenterItem PI = null;

                    if (ValidStageList.Count > Index)
                    {
                        id = ValidStageList[Index].PresenterID;
                        PI = this.GetPresenterItem(session, id);
                    }

                    if ((PI != null) && (id != LastPresenterID) && (PI.PType != BioFeedbackPresenterType.RESERVED_))
                    {
                        String XName = null;
                        // Title rows are grey single-cell rows naming the presenter type. An
                        // internal game shows its described name in brackets.
                        sb.AppendFormat(@"\cf{0} ", RTFFile.GetColorIndex(Color.Gray));

                        if (PI.PType == BioFeedbackPresenterType.GAME_1_0_INTERNAL)
                        {
                            PresenterDescription PD = Program.PresDescriptionList.GetItem(PI.PType, PI.Name);
                            if (PD != null)
                            {
                                XName = PD.Parameters.Name;
                            }
                            else
                            {
                                XName = PI.Name;
                            }

                            XName = String.Format("{0} ({1})", Strings.Bio_Report_BFB_GameType, XName);
                        }
                        else
                        {
                            PresenterDescription PD = Program.PresDescriptionList.GetItem(PI.PType);
                            if (PD != null)
                            {
                                XName = PD.Parameters.Name;
                            }
                        }

                        if (String.IsNullOrEmpty(XName))
                        {
                            XName = PI.PType.ToString();
                        }

                        sb.AppendFormat("{0}: {1}", Strings.Bio_Report_BFB_Type, XName);
                        sb.Append(@"	");

                        TableLayout.AddRowLayout(new RowLayout
                        {
                            Index = RowIndex,
                            Shading = 0,
                            SingleCol = true,
                            TextAlign = TextAlign.LEFT
                        });
                        RowIndex++;
                        LastPresenterID = id;
                    }

                    Index++;
                } while ((LastPresenterID == -1) && ((ExitOnFirstStage == true) && (Index < ValidStageList.Count)));
            }
            );

            // The title of the first stage with a reportable presenter precedes the header row.
            BeginPresenterModelTitle(-1);

            // When units go in the header, cells hold bare numbers. Otherwise each cell carries
            // its own unit.
            bool Units = Dump.Params.GetMeasureUnitsInColumn(Dump.Target);

            List<BFBColumnType> columns = new List<BFBColumnType>();
            columns.Add(BFBColumnType.Name);
            columns.Add(BFBColumnType.Duration);
            columns.Add(BFBColumnType.Edge);
            columns.Add(BFBColumnType.ValueAverage);
            columns.Add(BFBColumnType.Percent);
            columns.Add(BFBColumnType.Bands);

            // Header row: one caption per column, with the unit on a new line when requested, and
            // each cell ended by a tab.
            for (int i = 0; i < columns.Count; i++)
            {
                MeasureUnits Munits = MeasureUnits.NONE;

                BFBColumnType col = columns[i];
                switch (col)
                {
                    case BFBColumnType.Type:
                        sb.Append("_Type");
                        break;
                    case BFBColumnType.Name:
                        sb.Append(Strings.Bio_Report_ProbeName);
                        break;
                    case BFBColumnType.DateTime:
                        sb.Append(Strings.Bio_Report_ProbeTime);
                        break;
                    case BFBColumnType.Duration:
                        sb.Append(Strings.Bio_Report_ProbeDuration);
                        Munits = MeasureUnits.SECONDS;
                        break;
                    case BFBColumnType.Edge:
                        sb.Append(Strings.Bio_Report_Edge);
                        Munits = MeasureUnits.PERCENTS;
                        break;
                    case BFBColumnType.ValueAverage:
                        sb.Append(Strings.Bio_Report_ProbeAverageValue);
                        break;
                    case BFBColumnType.Percent:
                        sb.Append(Strings.Bio_Report_ProbeEfficiency);
                        Munits = MeasureUnits.PERCENTS;
                        break;
                    case BFBColumnType.Bands:
                        sb.Append(Strings.Bio_Report_Bands);
                        break;
                    case BFBColumnType.Comment:
                        sb.Append(Strings.Bio_Report_Comment);
                        break;
                }
                if (Units && (Munits != MeasureUnits.NONE))
                {
                    switch (Munits)
                    {
                        case MeasureUnits.PERCENTS:
                            sb.Append(System.Environment.NewLine);
                            sb.Append("(%)");
                            break;
                        case MeasureUnits.SECONDS:
                            sb.Append(System.Environment.NewLine);
                            sb.AppendFormat("({0})", CommonStrings.Sec);
                            break;
                    }
                }
                sb.Append(@"	");
            }

            TableLayout.AddRowLayout(new RowLayout
            {
                Index = RowIndex,
                TopBorderWidth = 10,
                BottomBorderWidth = 30,
                Shading = 1500,
                TextAlign = TextAlign.CENTER
            });
            RowIndex++;

            // First pass: per-column extremes over the rows that will be written, used by
            // AssignColor to mark minimum and maximum cells.
            double MinProbeEfficiency = double.MaxValue; 
            double MaxProbeEfficiency = double.MinValue;

            double MinProbeAverageValue = double.MaxValue;
            double MaxProbeAverageValue = double.MinValue;

            // Seeded with int limits rather than long limits, because durations in ticks are
            // stored as long.
            long MinDuration = int.MaxValue;
            long MaxDuration = int.MinValue;
            for (int i = 0; i < ValidStageList.Count; i++)
            {
                BiofeedbackStage stage = ValidStageList[i];
                GraphicOccurrence o = session.Depository.GetCurrentProbeForID(stage.ID) as GraphicOccurrence;
                if (o != null)
                {
                    DateTime pt = o.AbsoluteDateTime;
                    long Duration = o.CollapsedLength;
                    // Zero-length markers are skipped outside test mode. The same test is used in
                    // both passes, so extremes and rows cover the same stages.
                    if (Program.TestModeEnabled || (Duration != 0))
                    {
                        for (int j = 0; j < columns.Count; j++)
                        {
                            BFBColumnType col = columns[j];
                            switch (col)
                            {

                                case BFBColumnType.Duration:
                                    if (Duration < MinDuration)
                                        MinDuration = Duration;
                                    if (Duration > MaxDuration)
                                        MaxDuration = Duration;
                                    break;

                                case BFBColumnType.ValueAverage:
                                    if (stage.AverageValue < MinProbeAverageValue)
                                        MinProbeAverageValue = stage.AverageValue;
                                    if (stage.AverageValue > MaxProbeAverageValue)
                                        MaxProbeAverageValue = stage.AverageValue;
                                    break;

                                case BFBColumnType.Percent:
                                    if (stage.EdgePercent < MinProbeEfficiency)
                                        MinProbeEfficiency = stage.EdgePercent;
                                    if (stage.EdgePercent > MaxProbeEfficiency)
                                        MaxProbeEfficiency = stage.EdgePercent;
                                    break;
                            }
                        }
                    }
                }
            }

            // Второй проход по этапам. построение таблицы данных
            Boolean ALLFailed = false;
            for (int i = 0; i < ValidStageList.Count; i++)
            {
                BiofeedbackStage stage = ValidStageList[i];
                GraphicOccurrence o = session.Depository.GetCurrentProbeForID(stage.ID) as GraphicOccurrence;
                if (o != null)
                {
                    DateTime pt = o.AbsoluteDateTime;
                    long Duration = o.CollapsedLength;
                    if (Program.TestModeEnabled || (Duration != 0))
                    {
                        // Despite its name, this becomes true once any row is written and decides
                        // whether the table is emitted.
                        ALLFailed = true;
                        // A title row goes before row i whenever its presenter differs from the
                        // last one titled.
                        BeginPresenterModelTitle(i);

                        for (int j = 0; j < columns.Count; j++)
                        {
                            String probeName = stage.ProbeName == null ? "-" : stage.ProbeName; 
                            BFBColumnType col = columns[j];
                            switch (col)
                            {
                                case BFBColumnType.Type:
                                    ClearColor(sb);
                                    sb.Append(stage.StageType);
                                    break;
                                case BFBColumnType.Name:
                                    ClearColor(sb);
                                    sb.Append(probeName);
                                    break;
                                case BFBColumnType.DateTime:
                                    ClearColor(sb);
                                    sb.Append(pt.ToString("HH:mm:ss"));
                                    break;
                                case BFBColumnType.Duration:
                                    {
                                        // Duration is converted from ticks to seconds with the
                                        // session's parameters.
                                        double seconds = session.Parameters.TicksToSeconds(Duration);
                                        this.AssignColor(sb, Duration, MinDuration, MaxDuration );
                                        bool OmitUnit = true;
                                        ShowTimeOptions flags = ShowTimeOptions.SuppressHour00 | ShowTimeOptions.UseSecondFractions | ShowTimeOptions.SecondFractionsExplicitMode2;
                                        string res = null;

                                        if (Units)
                                        {
                                            res = String.Format("{0}", seconds);
                                        }
                                        else
                                        {
                                            res = String.Format("{0} {1}", seconds, CommonStrings.Sec);
                                        }

                                        sb.Append(res);
                                    }
                                    break;
                                case BFBColumnType.Edge:
                                    ClearColor(sb);
                                    sb.Append(stage.ShowEdge(!Units));
                                    break;
                                case BFBColumnType.ValueAverage:
                                    this.AssignColor(sb, stage.AverageValue, MinProbeAverageValue, MaxProbeAverageValue);
                                    sb.Append(stage.AverageValue.ToString("G4"));
                                    break;
                                case BFBColumnType.Percent:
                                    AssignColor(sb, stage.EdgePercent, MinProbeEfficiency, MaxProbeEfficiency);
                                    sb.Append(CommonProc.ShowBFBEdgePercent(stage.EdgePercent, !Units));
                                    break;
                                case BFBColumnType.Bands:
                                    ClearColor(sb);
                                    // The Bands cell holds only "#index". The cell callback
                                    // replaces it with a gauge picture for that stage.
                                    sb.AppendFormat("#{0}", i);
                                    break;
                                case BFBColumnType.Comment:
                                    ClearColor(sb);
                                    sb.Append(" ");
                                    break;
                            }
                            sb.Append("	");
                        }

                        // Each written row gets its stage colour, and training rows get shading
                        // 800.
                        TableLayout.AddRowLayout(new RowLayout
                        {
                            Index = RowIndex,
                            TopBorderWidth = 10,
                            BottomBorderWidth = 10,
                            BackColor = GetDissolvedStageColor(stage.ProbeColor),
                            Shading = stage.StageType == FeedbackProcessStageType.TRAINING ? 800 : 0,
                            TextAlign = TextAlign.DEFAULT
                        });
                        RowIndex++;
                    }
                }
            }

            if (ALLFailed)
            {
                // Subtable limits handed to the writer, which splits the table when it has too
                // many columns.
                RTFFile.TableFormat fmt = new RTFFile.TableFormat
                {
                    max_cols_in_subtable = 8,
                    min_cols_to_use_subtables = 7
                };
                string s = sb.ToString();
                Dump.rtf.WriteTable(s, columns.Count, TableLayout, fmt);

                sb.Append("{\\par}");
            }
            else
            {
                return false;
            }
            return true;
        }

        //------------------------------
        bool WriteBandsData(PublishDump Dump, Session session)
        {
            StringBuilder sb = new StringBuilder();

            // Without bands or stages no band table is written.
            if (ValidBands == null || ValidBands.Entries == null || ValidBands.Entries.Count == 0)
            {
                return false;
            }

            if (ValidStageList == null)
            {
                return false;
            }

            MeasureUnits Units = MeasureUnits.POWER_IN_MV2;
            bool ForceUnits = Dump.Params.GetMeasureUnitsInColumn(Dump.Target);

            sb.Append(Strings.Bio_Report_ProbeName);
            sb.Append("	");

            foreach (Band BD in ValidBands.Entries)
            {
                // Service bands get no header column and, in the loop below, no value cells.
                if (BD.ServiceMode == BandServiceMode.NONE)
                {
                    sb.Append("#");
                    sb.Append(" ");
                    String xx = BD.Name;
                    sb.Append(xx);
                    sb.Append(Environment.NewLine);

                    string Dsc = BD.GetDescription(true);
                    sb.Append(Dsc);
                    if (ForceUnits)
                    {
                        string ss = UnitFactorConvert.FormatUnitsForTableHeAder(Units);
                        if (!String.IsNullOrEmpty(ss))
                        {
                            ss = String.Format(", ({0})", ss);
                        }
                        sb.Append(ss);
                    }
                    sb.Append("	");
                }
            }

            sb.Append(Environment.NewLine);
            TableLayoutDescription layout = new TableLayoutDescription();
            layout.AddColLayout(new ColLayout
            {
                LeftBorderWidth = 10,
                RightBorderWidth = 10,
            });
            layout.AddRowLayout(new RowLayout
            {
                TopBorderWidth = 10,
                BottomBorderWidth = 10
            });

            layout.AddColLayout(new ColLayout
            {
                Index = 0,
                LeftBorderWidth = 10,
                RightBorderWidth = 30,
                TextAlign = TextAlign.CENTRE
            });

            layout.AddRowLayout(new RowLayout
            {
                Index = 0,
                TopBorderWidth = 10,
                BottomBorderWidth = 30,
                Shading = 1500,
                TextAlign = TextAlign.CENTER
            });

            #region //вычисляем мин и макс значения для каждого параметра БОС
            bool ALLFailed = false;
            double[] min_values = new double[ValidBands.Entries.Count];
            double[] max_values = new double[ValidBands.Entries.Count];
            for (int i = 0; i < ValidBands.Entries.Count; ++i)
            {
                min_values[i] = double.MaxValue;
                max_values[i] = double.MinValue;
            }

            // Per-band extremes over all stages that have band values, used to colour the cells.
            for (int i = 0; i < ValidStageList.Count; ++i)
            {
                BiofeedbackStage stage = ValidStageList[i];
                if (stage.BandValue != null)
                {
                    for (int j = 0; j < ValidBands.Entries.Count; ++j)
                    {
                        if (stage.BandValue[j] < min_values[j])
                            min_values[j] = stage.BandValue[j];

                        if (stage.BandValue[j] > max_values[j])
                            max_values[j] = stage.BandValue[j];
                    }
                }
            }
            #endregion

            #region //Построение кодированного полосового спектра
            for (int i = 0; i < ValidStageList.Count; ++i)
            {
                BiofeedbackStage stage = ValidStageList[i];
                String probeName = stage.ProbeName == null ? "-" : stage.ProbeName; 
                sb.Append(probeName);
                sb.Append("	");

                // Set for any stage, so the table is written whenever the stage list is not empty.
                // A stage without band values still writes its name cell but gets no row layout.
                ALLFailed = true;

                if (stage.BandValue != null)
                {
                    for (int j = 0; j < ValidBands.Entries.Count; ++j)
                    {
                        Band bd = ValidBands.Entries[j];
                        if (bd.ServiceMode == BandServiceMode.NONE)
                        {
                            // Bands are written in reverse order, so the column order matches the
                            // gauge and header layout.
                            int index = ValidBands.Entries.Count - j - 1;
                            double value = stage.BandValue[index];
                            AssignColor(sb, value, min_values[index], max_values[index]);
                            MeasureUnits Un = Units;
                            if (ForceUnits)
                            {
                                // In forced-unit mode the unit factor for 1.0 is used, and the
                                // unit passes through only when it is decibels. Here it is always
                                // POWER_IN_MV2, so NONE is used.
                                int UnitIndex = UnitFactorConvert.GetStandardUnitFactorIndex(1.0, Units);
                                if (Un != MeasureUnits.POWER_IN_DECIBEL_PXX)
                                {
                                    Un = MeasureUnits.NONE;
                                }

                                sb.Append(UnitFactorConvert.ShowValue(value, Un, UnitIndex, false, UnitFormatMode.BANDS_HORTABLE_FB));
                            }
                            else
                            {
                                sb.Append(UnitFactorConvert.ShowValue(value, Un, -1, true, UnitFormatMode.BANDS_HORTABLE_FB));
                            }
                            sb.Append("	");
                        }
                    }

                    // Row i + 1, because row 0 is the header row.
                    layout.AddRowLayout(new RowLayout
                    {
                        Index = i + 1,
                        TopBorderWidth = 10,
                        BottomBorderWidth = 10,
                        BackColor = this.GetDissolvedStageColor(stage.ProbeColor),
                        Shading = stage.StageType == FeedbackProcessStageType.TRAINING ? 800 : 0,
                        TextAlign = TextAlign.DEFAULT
                    });
                }
            }
            #endregion
            if (ALLFailed)
            {
                RTFFile.TableFormat fmt = new RTFFile.TableFormat
                {
                    max_cols_in_subtable = 6,
                    min_cols_to_use_subtables = 5,
                    min_cols_in_last_subtable = 4
                };

                string s = sb.ToString();
                Dump.rtf.WriteTableSmart(s, layout, fmt);

                sb.Append("{\\par}");
            }
            else
            {
                return false;
            }

            return true;
        }

        //------------------------------
        void AssignColor(StringBuilder sb, Double value, Double ValueMin, Double ValueMax)
        {
            Boolean found = false;

            // Highlighting applies only when the range is real: minimum values turn blue and
            // maximum values red. Equal extremes or NaN leave the colour plain.
            if ((ValueMin < ValueMax) && (!CommonProc.AlmostEqual(ValueMin, ValueMax, 0.0001))
                && (!Double.IsNaN(value)) )
            {
                if (CommonProc.AlmostEqual(value, ValueMin, 0.0001))
                {
                    sb.AppendFormat(@"\cf{0} ", Ralvidor.CommonData.RtfExport.RTFFile.GetColorIndex(Color.Blue));
                    found = true;
                }
                if (CommonProc.AlmostEqual(value, ValueMax, 0.0001))
                {
                    sb.AppendFormat(@"\cf{0} ", Ralvidor.CommonData.RtfExport.RTFFile.GetColorIndex(Color.Red));
                    found = true;
                }
            }
            if (!found)
            {
                ClearColor(sb);
            }
        }

        //------------------------------
        void ClearColor(StringBuilder sb)
        {
            // Resets formatting and selects colour 0, so one cell's highlight does not leak into
            // the next.
            sb.Append(@"\plain\cf0 ");
        }

        //------------------------------
        public StringBuilder GetReportCellContent(RTFFile rtf, string Text, int Col, int Row)
        {
            StringBuilder res = new StringBuilder();
            // The session comes from the dashboard, so the callback relies on a dashboard existing
            // while tables are written.
            Session session = dashboard.BoundSession;

            if (TableIDInProgress == 0)
            {
                if ((session != null) && (session.BFBParameters != null))
                {
                    if (ValidStageList != null)
                    {
                        int index = -1;
                        if (!String.IsNullOrEmpty(Text))
                        {
                            // Stage cells hold "#i". Trimming '#' and parsing "#3" selects stage
                            // 3.
                            string tmp = Text.Trim(new char[] { '#' });
                            Int32.TryParse(tmp, out index);
                        }

                        if ((index >= 0) && (index < ValidStageList.Count))
                        {
                            BiofeedbackStage stage = ValidStageList[index];
                            if ((stage.BandValue != null) && (ValidBands != null))
                            {
                                // Band values below 0.001 are ignored, so tiny bands do not take
                                // up gauge width.
                                double s = 0.001;
                                // maxInd and maxEnergy track the strongest band, and sum is the
                                // total over bands at or above the threshold.
                                int maxInd = -1;
                                double sum = 0;
                                double maxEnergy = 0.0;
                                for (int j = 0; j < stage.BandValue.Length; ++j)
                                {
                                    if (stage.BandValue[j] >= s)
                                    {
                                        sum += stage.BandValue[j];
                                        if (stage.BandValue[j] > maxEnergy)
                                        {
                                            maxEnergy = stage.BandValue[j];
                                            maxInd = j;
                                        }
                                    }
                                }

                                // A picture is drawn only when some band reached the threshold.
                                // Otherwise error code 1 is set and a centred asterisk is written.
                                if (sum > 0)
                                {
                                    using (Bitmap bmp = new Bitmap( BioFeedbackManager.GaugeWidth, BioFeedbackManager.GaugeHeight ))
                                    {
                                        using (Graphics grp = Graphics.FromImage(bmp))
                                        {
                                            grp.FillRectangle(Brushes.White, new Rectangle(0, 0, BioFeedbackManager.GaugeWidth, BioFeedbackManager.GaugeHeight));

                                            double xInd = 0;
                                            for (int j = 0; j < ValidBands.Entries.Count; j++)
                                            {
                                                // The value index runs backwards while the band
                                                // colour is taken forwards, so bar order matches the
                                                // table's reversed columns.
                                                int ind = ValidBands.Entries.Count - j - 1;

                                                double val = stage.BandValue[ind];
                                                if (val >= s)
                                                {
                                                    Band band = ValidBands.Entries[j];
                                                    // Each band takes a share of the 120 px gauge width
                                                    // proportional to its share of the total. A band
                                                    // holding 25% gets 30 px.
                                                    double relval = val / sum;
                                                    if (relval != 0)
                                                    {
                                                        const int W = BioFeedbackManager.GaugeWidth;
                                                        double x = W * relval;
                                                        Rectangle r = new Rectangle(
                                                            CommonProc.FloorDown(xInd),
                                                            1, 
                                                            CommonProc.CeilUp(x), 
                                                            18
                                                            );
                                                        using (Brush bb = new SolidBrush( band.Color.ToColor() ) )
                                                        {
                                                            grp.FillRectangle(bb, r);
                                                        }
                                                        // Bars are placed left to right. Each starts where
                                                        // the previous one ended, rounded down, with its
                                                        // width rounded up.
                                                        xInd += x;
                                                    }
                                                }
                                            }
                                        }

                                        // The bitmap becomes RTF picture text. A null result
                                        // leaves the cell empty.
                                        StringBuilder pict = rtf.GetPictureText_(bmp, Color.Transparent, 1, 1, 0);
                                        if (pict != null)
                                        {
                                            res.Append(pict);
                                        }
                                    }
                                }
                                else
                                {
                                    TableProgressErrorCode = 1;
                                    res.Append("\\qc *");
                                }
                            }
                            else
                            {
                                TableProgressErrorCode = 2;
                                res.Append("\\qc *");
                            }
                        }
                    }
                }
            }
            else
            {
                // Band table: column 0 holds stage names, so column c gets the legend sign of band
                // c - 1.
                int ind = Col - 1;
                if (ValidBands != null &&  ind >= 0 && ind < ValidBands.Entries.Count)
                {
                    Band band = ValidBands.Entries[ind];
                    res.Append(rtf.GetLegendSign(10, band.Color.ToColor()));
                    res.Append(" ");
                }
            }

            return res;
        }

        //------------------------------
        void PublishTotal(PublishDump Dump)
        {

            // The session's data banks are swapped for the total trend and restored in finally.
            ObsaNor.DataBankArray Sav = BoundSession.Banks;
            BoundSession.ValidateDataBanks();
            try
            {
                CreateDashboard(BoundSession, Dump.Params.BandsCompactFilename, true);
                TrendKind TK = new TrendKind(TrendBaseDataType.BASE_BIOFEEDBACK, 0);
                TrendSlotLayout SlotShred = dashboard.Pars.Layout.GetTrendSlotLayout(TK);
                if (SlotShred != null)
                {
                    EEG9ErrorCode res = EEG9ErrorCode.NO_ERROR;

                    // The session's banks are refreshed and the joint bank is added as a value
                    // bank, so the total slot finds its data.
                    BoundSession.Banks.UpdateSessionData(BoundSession, true);
                    BoundSession.Banks.AddValueBank(TotalBFBBank);

                    // The tracer group ID is the base type plus its modification, the same key
                    // used to look up tracers.
                    int TracerGroupID = (int)TK.BaseType + TK.Modification;
                    List<Wrapper> wl = BoundSession.Banks.GetWrapperList(SlotShred);

                    TotalBFBBank.SetChannelConfiguration(SlotShred, wl);
                    TotalBFBBank.InstanceID_ = SlotShred.InstanceID;

                    DataBankTracedElements DBB = TotalBFBBank;
                    if (DBB != null)
                    {
                        DBB.TracerGroupID = TracerGroupID;
                    }
                    DataBankTracer tr = TotalBFBBank.Tracer;
                    // Without a tracer the method returns here, and the finally block still
                    // restores the banks and destroys the dashboard.
                    if (tr == null)
                    {
                        return;
                    }
                    DataElementTrace dd = tr.GetLastDataElement();
                    if (dd != null)
                    {
                        // The trend's length is the last traced offset. Zero means nothing to
                        // publish.
                        dashboard.Pars.TotalSamplesMaxOverride = dd.CollapsedOffset;
                    }
                    else
                    {
                        dashboard.Pars.TotalSamplesMaxOverride = 0;
                    }

                    if (dashboard.Pars.TotalSamplesMaxOverride == 0)
                    {
                        res = EEG9ErrorCode.PublishZeroLength;
                    }

                    if (res == EEG9ErrorCode.NO_ERROR)
                    {
                        //Здесь делается общая надставка - подразделение стадий по сессиям
                        if (TotalStageProbeList != null)
                        {
                            GraphicOccurrence LastStageOcurrence = null;
                            foreach (GraphicOccurrence o in TotalStageProbeList)
                            {
                                if (LastStageOcurrence != null)
                                {
                                    // Each session marker is stretched up to the next marker's
                                    // start. The last one runs to the maximum offset so it covers
                                    // the rest of the trend.
                                    LastStageOcurrence.CollapsedLength = LastStageOcurrence.ExpandedLength = o.ExpandedOffset - LastStageOcurrence.ExpandedOffset;
                                }
                                LastStageOcurrence = o;
                            }
                            if (LastStageOcurrence != null)
                            {
                                // Int64.MaxValue minus the offset keeps offset plus length at
                                // exactly Int64.MaxValue, so the sum cannot overflow.
                                LastStageOcurrence.CollapsedLength = LastStageOcurrence.ExpandedLength = Int64.MaxValue - LastStageOcurrence.ExpandedOffset;
                            }
                        }

                        dashboard.LinkDataToTrends(false);
                        Boolean CorrectScale = false;
                        // The joint trend's scale is adjusted without correction, unlike
                        // per-session trends.
                        TrendProcessingManager.AdjustSingleTrend(dashboard, SlotShred, CorrectScale, false, true);

                        // назначение надставки.
                        DashScrollerTrend dst = dashboard.GetTrendSlot(TrendKind.BiofeedbackTotal);
                        if (dst != null)
                        {
                            List<Filler> flst = dst.GetFillers();
                            if (flst != null)
                            {
                                foreach (Filler p in flst)
                                {
                                    FillerIntervalCustomOccurrences icoc = p as FillerIntervalCustomOccurrences;
                                    if (icoc != null)
                                    {
                                        // Fillers at the top of the trend get the session markers
                                        // and all others get the stage markers.
                                        if (p.Grouping.PercentTop == 0)
                                        {
                                            icoc.SetOccurrenceList(TotalStageProbeList);
                                        }
                                        else
                                        {
                                            icoc.SetOccurrenceList(TotalProbeList);
                                        }
                                    }
                                }
                            }
                        }

                        // Height, bounds and time parameters are set before the picture is
                        // published.
                        dashboard.UpdateHeight(500, 500, false);
                        dashboard.SetMasterBounds(null);
                        dashboard.UpdateTimeParameters(true);
                        Dump.DataFormat = PublishDataFormat.PICTURE_SINGLE_INSIDE_TABLE;
                        dashboard.PublishTo(Dump);
                    }
                }
            }
            finally
            {
                BoundSession.SetDataBanks(Sav);
                DestroyDashboard();
            }
        }

        //------------------------------
        void IPublishable.PostProcess()
        {

        }

        //------------------------------
        PublishParametersType IPublishable.GetPublishParametersType()
        {
            return PublishParametersType.BIOFEEDBACK;
        }

        //------------------------------
        public DashboardTrendsCompound dashboard { get; private set; } = null;

        //------------------------------
        void CreateDashboard(Session session, String BandsCompactFileName, bool TotalMode)
        {
            // The minimal clone option is written into the shared configuration before cloning and
            // stays set afterwards.
            Config.Data.DashboardPar.CloneOptions = DashboardCloneOptions.Minimal;
            DashboardConfigParameters DPars = Config.Data.DashboardPar.Clone() as DashboardConfigParameters;
            if (DPars.Layout == null)
            {
                DPars.Layout = new DashboardLayout();
            }

            TrendKindParameters L_ts;
            TrendKindParameters L_bpss;

            // The DSA and INDEX kinds get wideness 200 and the biofeedback kinds 250.
            TrendKindParameters L_dsa = DPars.GetTrendKindParameters(TrendBaseDataType.DSA, true);
            L_dsa.CommonWideness = 200;

            TrendKindParameters L_index = DPars.GetTrendKindParameters(TrendBaseDataType.INDEX, true);
            L_index.CommonWideness = 200;

            L_ts = DPars.GetTrendKindParameters(TrendBaseDataType.FLAG_BIOFEEDBACK, true);
            L_ts.CommonWideness = 250;
            // The BASE_BIOFEEDBACK kind receives the FLAG_BIOFEEDBACK parameters first and is then
            // widened separately.
            DPars.SetTrendKindParameters(TrendBaseDataType.BASE_BIOFEEDBACK, L_ts);

            L_bpss = DPars.GetTrendKindParameters(TrendBaseDataType.BASE_BIOFEEDBACK, true);
            L_bpss.CommonWideness = 250;

            // Total mode has one BASE_BIOFEEDBACK slot. Session mode has the biofeedback flag
            // trend plus DSA and INDEX slots using the report's band file.
            if (TotalMode)
            {
                DPars.Layout.TrendSlotList = new List<TrendSlotLayout>();
                TrendSlotLayout SlotShred = new TrendSlotLayout(new TrendKind(TrendBaseDataType.BASE_BIOFEEDBACK, 0));
                SlotShred.UserPrimaryUID = UID.DASHBOARD_TRACE_BIOFEEDBACK;
                SlotShred.StatusBarEnabled = false;
                SlotShred.Title = Strings.Bio_Report_Trend_BFB + " " + Strings.Bio_Report_Trend_BFB_Total;
                DPars.Layout.TrendSlotList.Add(SlotShred);
            }
            else
            {
                DPars.Layout.TrendSlotList = new List<TrendSlotLayout>();
                TrendSlotLayout TS = new TrendSlotLayout(new TrendKind(TrendBaseDataType.FLAG_BIOFEEDBACK, 0));
                TS.UserPrimaryUID = UID.DASHBOARD_TRACE_BIOFEEDBACK;
                TS.StatusBarEnabled = false;
                TS.Title = Strings.Bio_Report_Trend_BFB;
                DPars.Layout.TrendSlotList.Add(TS);

                TrendSlotLayout SlotShred = new TrendSlotLayout(new TrendKind(TrendBaseDataType.DSA, 0));
                SlotShred.UserPrimaryUID = UID.DASHBOARD_TRACE_BIOFEEDBACK;
                SlotShred.Title = Strings.Bio_Report_Trend_DSA;
                SlotShred.BandsCompactFileName = BandsCompactFileName;
                DPars.Layout.TrendSlotList.Add(SlotShred);

                SlotShred = new TrendSlotLayout(new TrendKind(TrendBaseDataType.INDEX, 0));
                SlotShred.UserPrimaryUID = UID.DASHBOARD_TRACE_BIOFEEDBACK;
                SlotShred.Title = Strings.Bio_Report_Trend_Index;
                SlotShred.BandsCompactFileName = BandsCompactFileName;
                DPars.Layout.TrendSlotList.Add(SlotShred);
            }

            // A static panel without time line, navigation, update or mode buttons, and with no
            // info sections, for drawing into the report.
            DPars.PanelMode = DashboardMode.STATIC;
            DPars.Layout.TimeLineEnabled = false;
            DPars.SetSystemScaleFactor(Ralvidor.EEG9.SizingAndSpacing.systemScaleFactor);

            DPars.Layout.AdvancedModeEnabled = true;
            DPars.NavigationButtonsEnabled = false;
            DPars.UpdateButtonEnabled = false;
            DPars.DerPanelModeButtonEnabled = false;
            DPars.TrendsForSessionAvailable = true;

            if (DPars.Layout.TrendSlotList != null)
            {
                foreach (TrendSlotLayout SL in DPars.Layout.TrendSlotList)
                {
                    SL.InfoSectionList = null;
                }
            }

            //ВСЕГДА НАДО ЭТО ДЕЛАТЬ
            DPars.ValidateLayout();
            DPars.ValidateKinds();
            DPars.ValidateCalcParams();

            // Scale auto-correction is switched off after validation, so validation cannot
            // overwrite it.
            L_ts.AutoCorrectScaleAfterRecalc = false;
            L_bpss.AutoCorrectScaleAfterRecalc = false;

            //====== ФОРМИРОВАНИЕ ДАШБОРДА ===========
            dashboard = new DashboardTrendsCompound(session, Config.Data.PlotPar, Config.Data.InputDefPar, DPars);
            // The dashboard takes the session and cloned parameters, and the program's resource
            // strings and trend restriction check.
            dashboard.TestModeEnabled = Program.TestModeEnabled;
            dashboard.GetResourceString_ = new GetString(Strings.ResourceManager.GetString);
            dashboard.GetTrendResticted_ = TrendProcessingManager.TrendKindRestricted;
            dashboard.TabStop = false;
            dashboard.Dock = DockStyle.None;
            // The width is fixed at 800 with a nominal height of 10. UpdateHeight sets the final
            // heights before publishing.
            dashboard.Size = new Size(800, 10);
            RebuildEntireDashboard(false);
            dashboard.Rearrange();
        }

        //------------------------------
        public void RebuildEntireDashboard(bool UpdateCurrentValuesEnabled, bool RebuildInfoArea = false )
        {
            if (dashboard != null)
            {
                try
                {
                    // Layout is suspended during the rebuild and resumed in finally. The
                    // program-wide trend, scale, band, matrix and filter lists are attached before
                    // DashboardBuilder runs.
                    dashboard.SuspendLayout();

                    dashboard.mainHardwareResource = ResourceCommon.GetMainMasterResource(BoundSession);
                    dashboard.Pars.TrendDescList = Program.TrendDescList;
                    dashboard.Pars.GradientScaleList = Program.GradientScaleList;
                    dashboard.Pars.BandSetList = Program.BandSetList;
                    dashboard.Pars.MatrixList = Program.AverageMatrixList;
                    dashboard.Pars.FirSpecList = Program.FirSpecificationList;

                    // Дополнительный обход с целью принудительного обновления Info - секций
                    if ( RebuildInfoArea && dashboard.Pars.Layout.TrendSlotList != null)
                    {
                        foreach (TrendSlotLayout SL in dashboard.Pars.Layout.TrendSlotList)
                        {
                            SL.InfoSectionList = null;
                        }
                    }
                    //========
                    DashboardBuilder.Rebuild(dashboard, dashboard.Pars);

                    dashboard.LinkDataToTrends(UpdateCurrentValuesEnabled);
                }
                finally
                {
                    dashboard.ResumeLayout(true);
                }
            }
        }

        //------------------------------
        void DestroyDashboard()
        {
            if (dashboard != null)
            {
                // Control contents are destroyed and the reference is cleared, so the next
                // CreateDashboard starts clean.
                dashboard.DestroyControlContents();
                dashboard = null;
            }
        }

        //------------------------------
        public OccurrenceTemplate GetStageOccurrenceTemplate(FeedbackProcessStageType stageType, bool StopAsAction)
        {
            // The template's text is set for the requested stage. Any other stage type keeps its
            // configured text.
            OccurrenceTemplate templ = Config.Data.ProcCalcPar.BioFeedbackPar.GetStageOccurrenceTemplate_(stageType);

            switch (stageType)
            {
                case FeedbackProcessStageType.CALIBRATING:
                    templ.Text = Strings.BiofeedbackScenarioEditForm_Occ_Calibration;
                    break;
                case FeedbackProcessStageType.TRAINING:
                    templ.Text = Strings.BiofeedbackScenarioEditForm_Occ_Training;
                    break;
                case FeedbackProcessStageType.REST:
                    templ.Text = Strings.BiofeedbackScenarioEditForm_Occ_Resting;
                    break;
                case FeedbackProcessStageType.Unknown:
                    if (StopAsAction)
                    {
                        templ.Text = Strings.BiofeedbackScenarioEditForm_Occ_End;
                    }
                    else
                    {
                        // A stop that is not an action gets a single space as text.
                        templ.Text = " ";
                    }
                    break;
            }
            return templ;
        }

        //------------------------------
        bool StageAllowed_(BiofeedbackStage stage)
        {
            // A null stage is never allowed.
            if (stage != null)
            {
                if (stage.StageType == FeedbackProcessStageType.TRAINING
                  || stage.StageType == FeedbackProcessStageType.CALIBRATING
                  || stage.StageType == FeedbackProcessStageType.REST)
                {
                    return true;
                }
                // Only training, calibration and rest stages are reported unless other stages are
                // explicitly allowed.
                return AllowAddOtherStages;
            }
            return false;
        }

        //------------------------------
        public List<BiofeedbackStage> UpdateBiofeedbackStages(Session session, bool AllStagesEnabled)
        {
            List<BiofeedbackStage> res = new List<BiofeedbackStage>();
            if (session == null)
                return res;

            BiofeedbackParameters bfb = session.BFBParameters;
            ObjectDepository depo = session.Depository;
            BioFeedbackCalcParameters planPars = Config.Data.ProcCalcPar.BioFeedbackPar;

            // Stage ends start at the locked session length. Each stage found later moves the
            // previous stage's end to its own start.
            long Last = session.Parameters.LockedTotalCollapsedSampleCountMax;
            // Every stage's end starts at the locked session length. Markers at 0, 5000 and 9000
            // in a 12000-sample session give ends 5000, 9000 and 12000.
            long Stub = Last;
            if (bfb != null)
            {
                if (bfb.StageList != null)
                {
                    bool Forward = true;
                    BiofeedbackStage sPrev = null;
                    foreach (BiofeedbackStage stage in bfb.StageList)
                    {
                        // Stages are looked up by ID. Those without a current marker are not
                        // returned and get no offsets here.
                        GraphicOccurrence o = depo.GetCurrentProbeForID(stage.ID) as GraphicOccurrence;
                        if (o != null)
                        {
                            stage.ProbeOffset = o.CollapsedOffset;
                            stage.NextProbeOffset = Last;

                            if ((AllStagesEnabled) || (StageAllowed_(stage)))
                            {
                                res.Add(stage);
                            }

                            if (sPrev != null)
                            {
                                sPrev.NextProbeOffset = stage.ProbeOffset;
                            }

                            // Marker text and colour are rewritten from the template with
                            // StopAsAction true, so a stop stage shows the end text. The stage
                            // then copies the marker's name and colour.
                            OccurrenceTemplate temp = GetStageOccurrenceTemplate(stage.StageType, true);
                            if (temp != null)
                            {
                                o.BackColor = temp.BackColor;
                                o.Text = temp.Text;
                            }

                            stage.ProbeName = o.Text;
                            stage.ProbeColor = o.BackColor;
                        }
                        else
                        {
                            // Once a stage has no marker, later stages no longer become the
                            // previous stage, so the last linked stage keeps its end.
                            Forward = false;
                        }

                        if (Forward)
                        {
                            sPrev = stage;
                        }

                    }
                }
            }

            return res;
        }

        //---------------------------------
        public void AdjustSmoothFactor(int smoothFactor, int SamplingFrequency)
        {
            // The instant manager's main parameter is re-initialised with the new smoothing factor
            // and rate, then the matching tracking parameter of the active biofeedback trend
            // shard.
            docForm.InstantMan.FeedbackMan.ReinitMainParam(Config.Data.ProcCalcPar.BioFeedbackPar, smoothFactor, SamplingFrequency);
            if (docForm.TrendMan != null)
            {
                if (docForm.TrendMan.ActiveTrendShardProcessor != null)
                {
                    TrendShardBioFeedBack TSB = docForm.TrendMan.ActiveTrendShardProcessor.GetTrendShard(TrendKind.Biofeedback, false) as TrendShardBioFeedBack;
                    if (TSB != null)
                    {
                        List<BFBTrackingParam> BFP = TSB.GetActiveTrackingParamList();
                        if (BFP != null)
                        {
                            foreach (BFBTrackingParam P in BFP)
                            {
                                // Only the first main tracking parameter is re-smoothed.
                                if (P.Main)
                                {
                                    P.CalculateSmoothFactorValue(smoothFactor);
                                    P.Init(true, SamplingFrequency);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        //---------------------------------
        public void ShowLicenseSettingsForm()
        {
            docForm.ShowApplicationOptions(typeof(LicenseKeyOptionsPageEx), ApplicationOptionsFlags.Single);
        }

        //---------------------------------
        public void UpdateBiofeedbackControlFormButtons()
        {
            BioFeedbackControlForm form = docForm.GetDockableForm<BioFeedbackControlForm>(ContentType.BFBControlPanel);
            // Buttons are updated only when the control panel is shown.
            if (docForm.IsContentShowed(form))
            {
                form.UpdateControlButtons();
            }
        }

        //---------------------------------
        public void UpdateDependentControls()
        {
            BioFeedbackControlForm form;
            form = docForm.GetDockableForm<BioFeedbackControlForm>(ContentType.BFBControlPanel);
            if (docForm.IsContentShowed(form))
            {
                // All controls of the shown panel are updated, and its player's controls too when
                // a player exists.
                form.UpdateControls(false, BiofeedbackControlFormUpdateFlags.ALL);
                if (form.Player != null)
                    form.Player.UpdateControls();
            }
        }
    }
}
