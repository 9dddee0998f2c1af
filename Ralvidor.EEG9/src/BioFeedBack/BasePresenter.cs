/*
 * Base for biofeedback presenters, holding the document form, its biofeedback manager and the
 * instant-measure synchronization context, with a state that moves from Closed through Stopped to
 * Started. Setup creates the control through CreateControl, and Close tears it down through
 * DestroyControl after stopping the presentation. PresentationStart registers with the
 * instant-measure manager. OnEventInstantMeasuresInput normalizes each input into Props and calls
 * AdjustFeedbackParameters on the synchronization context when something changed. Stage handling
 * takes two steps: CheckStageConditions records the stage and returns a condition, then
 * LaunchStage starts or stops the presentation from the recorded stage.
 */
using System;
using System.Drawing;
using Ralvidor.EEG9.Managers;
using System.Threading;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.CommonData.Biofeedback;

namespace Ralvidor.EEG9.BioFeedback
{
    class BasePresenter : IInstantMeasureAccessible
    {
        bool DebugMode = false;

        protected DocumentForm docForm;

        /// <summary>
        /// Set only when a document form is passed to the constructor, like SyncContext; both stay
        /// null otherwise.
        /// </summary>
        protected BioFeedbackManager bfbMan;
        public BioFeedbackPresenterState State { get; protected set; }

        protected SynchronizationContext SyncContext;
        public PresenterProperties Props { get; protected set; }

        /// <summary>
        /// Default properties: no settings and no window preference. Called from the base
        /// constructor, so an override runs before the subclass constructor body.
        /// </summary>
        protected virtual void InitPresenterProperties()
        {
            Props = new PresenterProperties()
            {
                SupportsSettings = false,
                WindowMode = PresenterWindowMode.DoesNotMatter
            };
        }

        /// <summary>
        /// Biofeedback with presentation is always supported. Presentation alone is treated as
        /// Rest, and Rest is supported only while the rest presenter may not show pictures; any
        /// other stage is unsupported. The Rest case needs a non-null docForm.
        /// </summary>
        public virtual bool CanSupportStageType(FeedbackProcessStageType stageType)
        {
            if (stageType == FeedbackProcessStageType.PresentationAndBiofeedback) return true;
            if (stageType == FeedbackProcessStageType.Presentation) stageType = FeedbackProcessStageType.Rest;
            if (stageType == FeedbackProcessStageType.Rest)
            {
                RestPresenter restPresenter = docForm.BFBMan.RestPresenter;
                return restPresenter.ShowPicturesAllowed == false;
            }
            return false;
        }

        public PresenterDescription Description { get; private set; }

        internal BasePresenter(DocumentForm docForm, PresenterDescription Description)
        {
            this.Description = Description;

            this.docForm = docForm;
            if (this.docForm != null)
            {
                bfbMan = this.docForm.BFBMan;
                SyncContext = this.docForm.InstantMan.SyncContext;
            }
            InitPresenterProperties();
            // A new presenter starts Closed; Setup moves it to Stopped.
            State = BioFeedbackPresenterState.Closed;
        }

        public virtual void AdoptParameters()
        {
        }
        public void Setup()
        {
            Setup(true);
        }

        public virtual void Setup(bool InitEnabled)
        {
            // Acts only from Closed, so a second call does nothing and the control is created
            // once.
            if (State != BioFeedbackPresenterState.Closed) return;

            BFBControl = CreateControl();
            State = BioFeedbackPresenterState.Stopped;
        }

        public virtual void Close()
        {
            if (State == BioFeedbackPresenterState.Closed) return;
            // A running presentation is stopped first, so the presenter is unlinked from the
            // instant-measure manager before its control is destroyed and the container link is
            // dropped.
            if (State == BioFeedbackPresenterState.Started) PresentationStop();

            DestroyControl();
            BFBControl = null;
            _container = null;

            State = BioFeedbackPresenterState.Closed;
        }

        public IBioFeedbackControl BFBControl { get; protected set; }


        protected virtual IBioFeedbackControl CreateControl()
        {
            return null;
        }
        protected virtual void DestroyControl()
        {
        }

        public virtual void PresentationStart()
        {
            // Registers this presenter with the instant-measure manager until PresentationStop
            // unlinks it.
            docForm.InstantMan.LinkClient(this);
            State = BioFeedbackPresenterState.Started;
        }
        public virtual void PresentationStop()
        {
            docForm.InstantMan.UnlinkClient(this);
            State = BioFeedbackPresenterState.Stopped;
        }

        public virtual void Reset()
        {
            if (Props != null)
                Props.ResetFeedbackParameters();
        }

        /// <summary>
        /// Bit flags combined in OnEventInstantMeasuresInput; All is 0x01 + 0x02 + 0x04 = 0x07.
        /// </summary>
        public enum FeedbackValueChangeLevel : byte
        {
            None = 0x00,
            ValueChanged = 0x01,
            EgdeChanged = 0x02,
            EgdePercentChanged = 0x04,
            All = ValueChanged + EgdeChanged + EgdePercentChanged,
        };

        /// <summary>
        /// Stage recorded by the last CheckStageConditions call and read by LaunchStage and
        /// UpdateDependentPresenters.
        /// </summary>
        protected FeedbackProcessStageType _presenterstageType = FeedbackProcessStageType.Idle;

        public PresenterStageCondition CheckStageConditions(FeedbackProcessStageType _presenterstageType)
        {
            return CheckStageConditions(_presenterstageType, false);
        }

        /// <summary>
        /// Records the stage, then maps biofeedback with presentation to Valid, Idle to Off and
        /// every other stage to Invalid.
        /// </summary>
        public virtual PresenterStageCondition CheckStageConditions(FeedbackProcessStageType _presenterstageType, bool ForcedResetEnabled)
        {
            this._presenterstageType = _presenterstageType;
            PresenterStageCondition _condition = PresenterStageCondition.Invalid;

            if (_presenterstageType == FeedbackProcessStageType.PresentationAndBiofeedback)
            {
                _condition = PresenterStageCondition.Valid;
            }
            else if (_presenterstageType == FeedbackProcessStageType.Idle)
            {
                _condition = PresenterStageCondition.Off;
            }
            return _condition;
        }

        /// <summary>
        /// Uses the stage recorded by CheckStageConditions, not the condition argument: biofeedback
        /// with presentation starts a presentation that is not running, and any other stage stops a
        /// started one.
        /// </summary>
        public virtual void LaunchStage(PresenterStageCondition _condition)
        {
            if (_presenterstageType == FeedbackProcessStageType.PresentationAndBiofeedback)
            {
                if (State != BioFeedbackPresenterState.Started) PresentationStart();
            }
            else
            {
                if (State == BioFeedbackPresenterState.Started) PresentationStop();
            }
        }

        public void AdjustFeedbackParameters()
        {
            AdjustFeedbackParameters(FeedbackValueChangeLevel.All);
        }

        protected virtual void AdjustFeedbackParameters(FeedbackValueChangeLevel ChangeLevel)
        {
        }

        /// <summary>
        /// Falls from fadeTo at a value of 0 toward fadeFrom as the value nears the edge, and is 0
        /// at or above the edge. Example: value 0.25, edge 0.5, fadeFrom 0, fadeTo 1 gives 1 -
        /// 0.25*1/0.5 = 0.5.
        /// </summary>
        protected float GetFadeFactor(float Value, float Edge, float fadeFrom, float fadeTo)
        {
            float fadeFactor = 0;
            if (Edge > Value && Value != 1)
                fadeFactor = fadeTo - Value * (fadeTo - fadeFrom) / Edge;
            return fadeFactor;
        }
        /// <summary>
        /// Rises linearly from volumeFrom at 0 toward volumeTo at the edge; at or above the edge,
        /// or with a zero edge, it is volumeOver. Example: value 0.25, edge 0.5, from 0.2, to 0.6
        /// gives 0.25*0.4/0.5 + 0.2 = 0.4.
        /// </summary>
        protected float GetVolumeFactor(float Value, float Edge, float volumeFrom, float volumeTo, float volumeOver)
        {
            float volume = volumeOver;
            if (Edge > Value && Edge != 0)
                volume = Value * (volumeTo - volumeFrom) / Edge + volumeFrom;
            return volume;
        }

        public enum PresenterErrorType : int
        {
            Global = 0,
            Exception = 1,
            Settings = 2
        }

        public virtual void OnEventInstantMeasuresInput(object sender, InstantMeasuresInputEventArgsEx Args)
        {
            // Input without a session is ignored; a Reset command clears the feedback values and
            // stops there.
            if (Args.session == null) return;

            if (Args.Command == InstantMeasuresCommand.Reset)
            {
                Props.ResetFeedbackParameters();
                return;
            }

            Session session = Args.session;
            double CurrentRawValue = session.BFBParameters.CurrentRAWValue;
            float CurrentProcessedValue = session.BFBParameters.CurrentProcessedValue;
            // A processed value of -1 with a non-negative raw value falls back to the raw value.
            if (CurrentRawValue >= 0 && CurrentProcessedValue == -1)
            {
                CurrentProcessedValue = (float)CurrentRawValue;
            }

            float feedback = session.BFBParameters.Adjust.GetCalibratedValue(CurrentProcessedValue);

            BioTrackingMode TrackingMode = bfbMan.FeedbackMan.TrackingMode;

            // The calibrated value is clamped to 0..1 before inversion, so the mirrored value also
            // stays in range.
            if (feedback < 0) feedback = 0;
            if (feedback > 1) feedback = 1;

            if (TrackingMode == BioTrackingMode.InverseTraking)
                feedback = 1 - feedback;

            float Edge = (float)session.BFBParameters.Adjust.ActiveEdgeValue;
            if (Edge < 0) Edge = 0;
            if (Edge > 1) Edge = 1;

            // Mirroring the edge like the value flips the over and under comparison: value 0.3 and
            // edge 0.6 become 0.7 and 0.4, so the value is now over.
            if (TrackingMode == BioTrackingMode.InverseTraking)
                Edge = 1 - Edge;

            float EdgePercent = (float)session.BFBParameters.EdgeSuccessPercent;
            if (EdgePercent < 0) EdgePercent = 0;
            if (EdgePercent > 100) EdgePercent = 100;

            // Each Update call that returns true adds its flag, so ChangeLevel names exactly the
            // quantities those calls reported.
            FeedbackValueChangeLevel ChangeLevel = FeedbackValueChangeLevel.None;
            if (Props.UpdateFeedbackValue(feedback))
                ChangeLevel |= FeedbackValueChangeLevel.ValueChanged;
            if (Props.UpdateEdge(Edge))
                ChangeLevel |= FeedbackValueChangeLevel.EgdeChanged;
            if (Props.UpdateEdgePercent(EdgePercent))
                ChangeLevel |= FeedbackValueChangeLevel.EgdePercentChanged;

            // Nothing is adjusted while the manager disables adjusting, when nothing changed, or
            // when there is no synchronization context. Send runs the adjustment on the context's
            // thread and blocks this thread until it finishes.
            if (bfbMan.AdjustEnabled && ChangeLevel != 0)
            {
                if (SyncContext != null)
                    SyncContext.Send(delegate (object state)
                    {
                        AdjustFeedbackParameters(ChangeLevel);
                    }, null);
            }
        }

        /// <summary>
        /// Default drawing fills the target with a flat colour and writes a fixed marker text at
        /// the surface origin; subclasses override it.
        /// </summary>
        public virtual void Draw(Graphics g, Rectangle destRect)
        {
            g.FillRectangle(Brushes.Cornsilk, destRect);
            g.DrawString("???????????????????", SystemFonts.DefaultFont, Brushes.Black, 0, 0);
        }

        public virtual void RenderSpecialEffect()
        {
        }

        /// <summary>
        /// Renders this presenter's container and updates its error display. Without a container it
        /// hands off to the manager's current presenter, but only when that presenter has its own
        /// container.
        /// </summary>
        public virtual void RenderAndUpdateParentContainer()
        {
            PresenterContainer container = GetHostContainer();
            if (container != null)
            {
                container.Render(true);
                container.UpdateErrorControl();
            }
            else
            {
                if (docForm.BFBMan.CurrentPresenter != null)
                {
                    container = docForm.BFBMan.CurrentPresenter.GetHostContainer();
                    if (container != null)
                        (docForm.BFBMan.CurrentPresenter as BasePresenter).RenderAndUpdateParentContainer();
                }
            }
        }

        public virtual bool ShowSettingsDialog()
        {
            return false;
        }

        /// <summary>
        /// Each presenter adopts its parameters before its stage is re-checked with the recorded
        /// stage; the stage is only re-checked, not launched. Then the host container re-lays out
        /// and the manager updates dependent controls.
        /// </summary>
        protected void UpdateDependentPresenters(RestPresenter restPresenter)
        {
            this.AdoptParameters();
            this.CheckStageConditions(_presenterstageType, false);
            restPresenter.AdoptParameters();
            restPresenter.CheckStageConditions(_presenterstageType, false);
            PresenterContainer container = (this as BasePresenter).GetHostContainer();
            if (container != null)
                container.UpdateLayout();
            docForm.BFBMan.UpdateDependentControls();
        }
        public virtual PresenterContainer GetHostContainer()
        {
            return _container;
        }
        protected PresenterContainer _container;
        /// <summary>
        /// The State parameter hides the State property here. Linking stores the container and
        /// unlinking clears it. In both cases the stage is re-checked and launched, so linking
        /// during biofeedback with presentation starts the presentation, and unlinking during any
        /// other stage stops it.
        /// </summary>
        public virtual void UpdateContainerLink(bool State, PresenterContainer container, Session session, FeedbackProcessStageType _StageType)
        {
            if (container != null)
            {
                if (State)
                {
                    container.Link(this);
                }
                else
                {
                    container.Unlink();
                }
            }

            if (State)
                _container = container;
            else
                _container = null;

            bool ForcedResetEnabled = false;
            PresenterStageCondition _condition = CheckStageConditions(_StageType, ForcedResetEnabled);
            LaunchStage(_condition);

        }

        /// <summary>
        /// Visible only when GetErrorCode reports OK.
        /// </summary>
        public virtual bool IsValidForVisible()
        {
            string ErrorMessage = null;
            return GetErrorCode(ref ErrorMessage) == PresenterErrorCode.OK;
        }

        public virtual PresenterErrorCode GetErrorCode(ref string ErrorMessage)
        {
            return PresenterErrorCode.OK;
        }
        /// <summary>
        /// Returns null when there is no error. With IncludeCode the result is the code text, plus
        /// the message on a new line when IncludeMessage is set and the message is not empty.
        /// Without IncludeCode the result is that message or an empty string.
        /// </summary>
        public string GetFormattedError(bool IncludeCode, bool IncludeMessage)
        {
            string ErrorMessage = null;
            PresenterErrorCode errorCode = GetErrorCode(ref ErrorMessage);
            if (errorCode == PresenterErrorCode.OK) return null;
            if (IncludeCode)
            {
                if (!string.IsNullOrEmpty(ErrorMessage) && IncludeMessage) return string.Format("{0}\n{1}", errorCode.GetPresenterErrorString(true), ErrorMessage);
                return string.Format("{0}", errorCode.GetPresenterErrorString(true));
            }
            else
            {
                if (!string.IsNullOrEmpty(ErrorMessage) && IncludeMessage) return ErrorMessage;
                return "";
            }
        }

        public virtual PresenterErrorType GetPresenterErrorType()
        {
            return PresenterErrorType.Settings;
        }


        /// <summary>
        /// Test text that includes the current local time, so it differs from call to call.
        /// </summary>
        public virtual string GetOverlayText()
        {
            DateTime now = DateTime.Now;

            return "PRESENTER OVERLAY TEST " + now.ToString();
        }

        public string GetDescriptionTitle()
        {
            return ToString();
        }

       

        /// <summary>
        /// Falls back to a fixed text when there is no description.
        /// </summary>
        public override string ToString()
        {
            if (Description != null)
                return Description.ToString();
            return "EXER NULL";
        }
    }
}
