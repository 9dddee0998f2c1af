/*
 * Declares the contracts that the biofeedback, media, dialog, ERP and grid-editor parts use to
 * call each other. Each contract is an interface made of methods, properties and events with no
 * code, and a caller works against that interface rather than a concrete class. One struct,
 * StimulusDetectorOutput, carries a detector's float debug value with a long stimulus time stamp.
 * Several signatures match one another, so a handler on one side can be passed straight to the
 * other. One example is the ERP controller's SetInfoToSave event and the startup observer's method
 * of the same name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ralvidor.EEG9.BioFeedback
{
    public interface IBioFeedbackControl
    {
        /// <summary>
        /// One call hands over the current value, the edge, the edge as a percent, the stage type
        /// and the Valid and Forced flags together. An implementer therefore receives one matching
        /// set per update rather than pieces in turn.
        /// </summary>
        void SetParameters(float Value_, float Edge_, float EdgePercent, Ralvidor.CommonData.Biofeedback.FeedbackProcessStageType StageType, bool Valid, bool Forced);
        void Destroy();
    }

    internal interface IPresenterForm
    {
        /// <summary>
        /// The implementer gives its owning DocumentForm and its full-screen mode, and redraws its
        /// layout or caption when asked.
        /// </summary>
        DocumentForm GetDocumentForm();
        PresenterFullScreenFormMode GetFormMode();
        void UpdateLayoutAndRedraw();
        void UpdateCaption();
    }
}

namespace Ralvidor.EEG9.Controls.Media
{
    public interface IVolumeSlider
    {
        bool Enabled { get; set; }
        float Volume { get; set; }
        String ToolTip { get; set; }
        /// <summary>
        /// Handlers get the sender first and then the new volume as a float.
        /// </summary>
        event Action<object, float> VolumeChanged;
    }
    public interface IMediaButton
    {
        bool Enabled { get; set; }
        bool Checked { get; set; }
        bool Visible { get; set; }

        /// <summary>
        /// Tag is an untyped object, so a caller can attach any data to a button and cast it back
        /// in its Click or mouse handlers.
        /// </summary>
        Object Tag { get; set; }
        String Text { get; set; }

        event EventHandler Click;
        event MouseEventHandler MouseUp;
        event MouseEventHandler MouseDown;
    }
}

namespace Ralvidor.EEG9.Dialogs
{
    public interface IPresenterParametersDlg
    {
        /// <summary>
        /// Setup returns a bool and keeps AcceptAction to call later. The edited values are read
        /// back through GetResultPars and GetResultCommonPars rather than returned here.
        /// </summary>
        bool Setup(Ralvidor.CommonData.PresenterDescription Description, Ralvidor.CommonData.PresenterParametersMediaSwitcher Pars, Ralvidor.CommonData.PresenterParametersCommon CommonPars, Action AcceptAction);
        void Destroy();
        Ralvidor.CommonData.PresenterParametersMediaSwitcher GetResultPars();
        Ralvidor.CommonData.PresenterParametersCommon GetResultCommonPars();
    }
}

namespace Ralvidor.EEG9.ERP
{
    internal interface IERPControllerSupervisor
    {
        void ERPTestLoadedAndReadyToStart(Ralvidor.CommonData.ERP.Test loaded_test, int num_trials_will_be_shown_to_user);
        void TrialWasPresentedToUser(TrialPresentedToUser presented_trial_description);
        /// <summary>
        /// The Post variant gets the same trial description as TrialWasPresentedToUser, plus the
        /// Session and EEGWindow the trial belongs to.
        /// </summary>
        void TrialWasPresentedToUserPost(TrialPresentedToUser presented_trial_description, Ralvidor.ObsaNor.Session toSession, EEGWindow window);
        /// <summary>
        /// errorStr defaults to null, so a caller can report an error code with no text.
        /// </summary>
        void ErrorOccured(ERPControllerErrors error, string errorStr = null);
        void PostProcessStarted();
        void TestFinished();
        void CommandAvailabilityOrStateChanged();
        void TrialTimeParamsWasCorrected(int trial_num, TrialPresentedToUser presented_trial_description);
        void DeleteTest();
    }

    internal interface IERPSessionDataFiller
    {
        /// <summary>
        /// The property has a setter only. A callback on a Session can be handed in, but it can't
        /// be read back through this interface.
        /// </summary>
        Action<Ralvidor.ObsaNor.Session> PreProcessInputData { set; }

        event EventHandler<GatheredDataEventArgs> EventGatheredData;
        event EventHandler<DataFlashedToDiskEventArgs> EventDataFlashedToDisk;
    }

    internal interface IERPStartupObserver
    {
        void StateChangedTo(ERPProgramStartingupState new_state);
        void LoadingCompletedOn(float percent_in_part_of_one);
        void UpdateResponceInfo(Ralvidor.CommonData.ERP.ResponceInfo responceInfo);
        void SetInfoToSave(Ralvidor.CommonData.ERP.Data.ReportCollector report, Ralvidor.CommonData.ERP.Data.EPSignalInfo signalInfo, string test, string error);
    }
}

namespace Ralvidor.EEG9.ERP.General
{
    /// <summary>
    /// Keeps one signal of T items. Reset clears it, StoreSignal takes any IEnumerable&lt;T&gt;,
    /// GetSignalLength gives its length as a long, and GetSignal returns the items.
    /// </summary>
    internal interface ISignalKeeper<T>
    {
        void Reset();
        void StoreSignal(IEnumerable<T> signal);
        long GetSignalLength();
        IEnumerable<T> GetSignal();
    }
}

namespace Ralvidor.EEG9.ERP.PresentationServiceControlling
{
    internal interface IERPGeneralyazedStateObserver
    {
        void StateChangedTo(ERPProgramState new_state);
    }

    internal interface IGetEPSignalInfo
    {
        Ralvidor.CommonData.ERP.Data.EPSignalInfo GetEPSignalInfo();
    }

    internal interface IPresentationServiceController
    {
        event EventHandler CalibrationStoped;
        event Action CommandPause;
        event Action EndCommandPause;
        event EventHandler ModuleFailed;
        /// <summary>
        /// The parameter list matches IERPStartupObserver.SetInfoToSave (report, signal info and
        /// two strings), so that method can be subscribed to this event directly.
        /// UpdateResponceInfo pairs with the observer in the same way.
        /// </summary>
        event Action<Ralvidor.CommonData.ERP.Data.ReportCollector, Ralvidor.CommonData.ERP.Data.EPSignalInfo, string, string> SetInfoToSave;
        event EventHandler ModuleStarted;
        event EventHandler ModuleStarting;
        event EventHandler ModuleStopped;
        event EventHandler StartСonstСomponentsDelete;
        event EventHandler<TestLoadEventArgs> TestLoad;
        event EventHandler<TestLoadingEventArgs> TestLoading;
        event EventHandler TestPaused;
        event EventHandler EndPause;
        event EventHandler<TrialStartedEventArgs> TrialStarted;
        event Action<Ralvidor.CommonData.ERP.ResponceInfo> UpdateResponceInfo;
        event EventHandler СalibrationResumed;

        Ralvidor.CommonData.ERP.Test CurrentTest { get; }
        int NumTrialsWillBeShowToUser { get; }
        bool Running { get; }
        Ralvidor.CommonData.ERP.ERPState State { get; set; }

        void Pause();
        void RealStart();
        void Resume();
        /// <summary>
        /// tickToSecondConverter turns a long tick count into seconds as a double and is supplied
        /// with the session parameters.
        /// </summary>
        void Start(Ralvidor.CommonData.ERPSessionParameters parameters, Func<long, double> tickToSecondConverter);
        void Stop();

        /// <summary>
        /// The EP signal info source is settable, so a controller can be given its IGetEPSignalInfo
        /// after it is built.
        /// </summary>
        IGetEPSignalInfo SignalInfoGetter { get; set; }
    }
}

namespace Ralvidor.EEG9.ERP.SignalProcessing
{
    internal interface IOnlineStimulusDetectorParameters : IStimulusDetectorParametersBase
    {
        float TrueSignalValue { get; }
        float FalseSignalValue { get; }
    }

    internal interface IPostProcStimulusDetectorParameters : IStimulusDetectorParametersBase
    {
        int MaxImpulseDurationInCounts { get; }
        int SteadyStateLengthInCounts { get; }
        /// <summary>
        /// Unlike the other members here, EdgeDetectorLatencyTicks is settable.
        /// </summary>
        int EdgeDetectorLatencyTicks { get; set; }
    }

    /// <summary>
    /// This interface does not extend IStimulusDetectorParametersBase, but it repeats several of
    /// its member names. Here TrashAngle and MsInSample have setters, and the thresholds and
    /// boolean levels are given in MKV.
    /// </summary>
    internal interface ISensorSignalDetectorParameters
    {
        float LowTrashHoldInMKV { get; }
        float HighTrashHoldInMKV { get; }
        float BooleanTrueSignalValueInMKV { get; }
        float BooleanFalseSignalValueInMKV { get; }
        ProbePoints ProbePoint { get; }
        int ImpulseDetectorLPFOrder { get; }
        int FirstStepAverageOrder { get; }
        float EdgeEqualityFactor { get; }
        Ralvidor.Essentials.UID SensorChannelID { get; }
        bool EnableUseDebugChannelID { get; }
        Ralvidor.Essentials.UID DebugChannelID { get; }
        float NoiseEdge { get; }
        double TrashAngle { get; set; }
        double MsInSample { get; set; }
    }

    internal interface IStimulusDetectorParametersBase
    {
        float HighTrashHold { get; }
        double TrashAngle { get; }
        double MsInSample { get; }
        float LowTrashHold { get; }
        int ImpulseDetectorLPFOrder { get; }
        int FirstStepAverageOrder { get; }
        float EdgeEqualityFactor { get; }
    }

    /// <summary>
    /// A struct with public fields, so copies are independent and default(StimulusDetectorOutput)
    /// has both fields at zero.
    /// </summary>
    internal struct StimulusDetectorOutput
    {
        public float debug_signal_value;
        public long StimulusTimeStamp;
    }
}

namespace Ralvidor.EEG9.ERP.TestFlow
{
    internal interface ITestFlowAnalyser
    {
        event EventHandler IsHaveMissedTrialsChanged;
        event EventHandler<GotPresentedTrialEventArgs> GotPresentedTrial;
        event EventHandler TestFinished;

        bool GetIsHaveMissedTrials();
        bool GetIsHaveRecvievedPresentationFinished();
        void Reset();
        void TrialPresented(TrialPresentedParam p);
        /// <summary>
        /// Each detection reports its moment as a TimeSpan. Missed trials are read through
        /// GetIsHaveMissedTrials, and IsHaveMissedTrialsChanged is raised on change.
        /// </summary>
        void VisualStimulusDetected(TimeSpan @when);
        void AudialStimulusDetected(TimeSpan @when);
        void PresentationFinished();
    }
}

namespace Ralvidor.EEG9.GridEditor
{
    public interface IListedGridProperty
    {
        /// <summary>
        /// Values are read and written by an int index, and GetDefaultValue gives the index's
        /// default.
        /// </summary>
        int GetListedProperty(int Index);
        void SetListedProperty(int Index, int Value);
        int GetDefaultValue(int Index);
    }
}

namespace Ralvidor.EEG9.Managers
{
    public interface IInstantMeasureAccessible
    {
        /// <summary>
        /// The (sender, args) signature lets this method be subscribed to an event whose handler
        /// takes InstantMeasuresInputEventArgsEx.
        /// </summary>
        void OnEventInstantMeasuresInput(object sender, InstantMeasuresInputEventArgsEx Args);
    }
}
