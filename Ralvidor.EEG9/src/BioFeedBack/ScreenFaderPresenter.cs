/*
 * Dims a chosen monitor with a black, click-through top-most form and scales the volume of a
 * chosen audio mixer session during feedback training. The constructor lists the screens and
 * mixers once. AdoptParameters then resolves the saved display and mixer ids against those lists,
 * and SetParameters creates and places the dimming form. CheckStageConditions stores the stage
 * type and updates the form, and LaunchStage, which must run after it, starts or stops the
 * presentation, mutes or restores the mixer and records the volume before training. While started,
 * AdjustFeedbackParameters maps the feedback value and edge to a fade percent, which becomes the
 * form's opacity, and to a mixer volume.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.Media;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Forms = System.Windows.Forms;

namespace Ralvidor.EEG9.BioFeedback
{
    /// <summary>
    /// Implement screen dimmer.
    /// VideoXFade for picture & audio mixer volume adjustments
    /// </summary>
    class ScreenFaderPresenter : BasePresenter
    {
        /// <summary>
        /// Set by AdoptParameters and by the dialog's OK action, and reloaded from Description in
        /// UpdateDimmingFormState; SetParameters reads it.
        /// </summary>
        private PresenterParametersScreenFader Pars = null;

        // video fade
        private int volumeFrom;    // From fade for video
        /// <summary>
        /// Recorded on entering Feedback and written back to the mixer when Feedback ends; it also
        /// scales the training volume range.
        /// </summary>
        private int mixerVolumeBeforeTraining = 100;   // Mixer volume before training start

        private int volumeTo = 100;     // To fade for video
        /// <summary>
        /// Cache of the mixer volume; the MixerVolume getter refreshes it from CurrentMixer on each
        /// read.
        /// </summary>
        private int mixervolume;   // Current mixer volume
        private int fadeFrom = 0;       // From fade for audiomixer
        private int fadeTo = 70;        // To fade for audiomixer
        /// <summary>
        /// A fade percent from 0 to 100 that GetCurrentOpacity divides by 100 to get the form
        /// opacity.
        /// </summary>
        private int currentFade;   // Current fade

        // UI 
        private BiofeedbackPresenterFullScreenForm dimmingForm = null;
        /// <summary>
        /// The container inside dimmingForm; GetHostContainer returns it, so it is null until
        /// SetDimmingForm runs and again after DestroyDimmingForm.
        /// </summary>
        private PresenterContainer dimmingContainer = null;


        // Device mixers
        private AudioMixerManager audioMixerManager = null;

        protected override void InitPresenterProperties()
        {
            // Gdi resources of all common presenters are disabled latter in Setup()
            // ...in GetGdiResourcesUsage()
            Props = new PresenterProperties
            {
                RenderEnabled = false,
                SupportsFullScreen = false,
                TransparentMouseContainer = true,
                SupportsSettings = true,
                WindowMode = PresenterWindowMode.AutoShow | PresenterWindowMode.HorDockEnabled
            };

        }


        /// <summary>
        /// Both lists are filled by UpdateScreenslist and UpdateMixersList, each with a leading
        /// "disabled" placeholder entry.
        /// </summary>
        public readonly List<ScreenItem> ScreenItems = new List<ScreenItem>();
        public readonly List<AudioMixerItem> MixerItems = new List<AudioMixerItem>();

        internal ScreenFaderPresenter(DocumentForm docForm, PresenterDescription Desc)
                                : base(docForm, Desc)
        {
            // It seems that never enumerates turned OFF monitors.
            UpdateScreenslist();
            // Must enumerate mixers at the far init. No need to relocate to Adopt Params..
            UpdateMixersList();
        }

        /// <summary>
        /// A screen counts as enabled only when it carries a Forms.Screen, so the "Disabled"
        /// placeholder turns video fading off.
        /// </summary>
        private bool VideoAdjustEnabled { get { return CurrentScreen != null && CurrentScreen.IsEnabled; } }
        private bool AudioAdjustEnabled { get { return CurrentMixer != null && CurrentMixer.IsEnabled; } }

        public ScreenItem CurrentScreen { get; private set; }
        public AudioMixerItem CurrentMixer { get; private set; }


        /// <summary>
        /// Sets the ranges, then the screen, then the mixer, and writes the ids it resolved back
        /// into Pars.
        /// </summary>
        private void SetParameters()
        {
            // The lower bounds are reset to 0 first so that the To setters, which clamp against
            // From, accept any value from 0 to 100; From is then clamped at or below To. Example:
            // VolumeTo 80 and VolumeFrom_fixed 90 give to 80 and from 80.
            volumeFrom = 0;
            fadeFrom = 0;
            VolumeTo = Pars.VolumeTo;
            VolumeFrom = Pars.VolumeFrom_fixed;
            FadeTo = Pars.FadeTo;
            FadeFrom = Pars.FadeFrom;


            var screenId = Pars.DisplayId;
            // An empty display id means the primary screen, looked up by its device name.
            if (string.IsNullOrEmpty(screenId))
            {
                var DefaultScreen = System.Windows.Forms.Screen.PrimaryScreen;
                screenId = DefaultScreen.DeviceName;
            }

            // An unknown id falls back to the first entry, which is the "Disabled" placeholder
            // when screens were found.
            CurrentScreen = ScreenItems.FirstOrDefault(i => i.Id == screenId) ?? ScreenItems.FirstOrDefault();
            SetScreen(CurrentScreen);
            Pars.DisplayId = CurrentScreen?.Id ?? "";


            var mixerId = Pars.AudioId;
            // With no saved mixer id, the first enabled session reported by the manager is used,
            // or else its first session.
            if (string.IsNullOrEmpty(mixerId) && audioMixerManager != null)
            {
                var list = audioMixerManager.Items;
                if (list != null && list.Count > 0)
                {
                    var enabledItem = list.FirstOrDefault(i => i.IsEnabled) ?? list.First();
                    mixerId = enabledItem?.Name;
                }
            }

            // The lookup is by Name, and a name that is not found falls back to the placeholder at
            // the head of MixerItems.
            CurrentMixer = MixerItems.FirstOrDefault(i => i.Name == mixerId) ?? MixerItems.FirstOrDefault();
            UpdateMixerItem(CurrentMixer);
            Pars.AudioId = CurrentMixer?.Name ?? "";
        }


        public override void AdoptParameters()
        {
            if (Description != null)
            {
                Description.ValidateParameters();
                Pars = Description.PresenterParameters as PresenterParametersScreenFader;
            }

            if (Pars != null)
            {
                SetParameters();
            }
        }


        public override void Setup(bool InitEnabled)
        {
            // Setup has an effect only in the Closed state, so repeated calls do nothing.
            if (State != BioFeedbackPresenterState.Closed)
                return;

            base.Setup(InitEnabled);
        }

        public override void Close()
        {
            // The mixer manager is disposed and the dimming form destroyed before the base class
            // closes.
            CleanupMixers();
            DestroyDimmingForm();
            base.Close();
        }


        public override PresenterStageCondition CheckStageConditions(FeedbackProcessStageType _presenterstageType, bool ForcedResetEnabled)
        {
            this._presenterstageType = _presenterstageType;
            PresenterStageCondition Condition = PresenterStageCondition.Invalid;

            // Only Feedback is Valid and Off gives Off; every other stage, Rest included, is
            // Invalid for this presenter.
            if (_presenterstageType == FeedbackProcessStageType.Feedback)
            {
				Condition = PresenterStageCondition.Valid;
            }
            else
                if (_presenterstageType == FeedbackProcessStageType.Off)
                Condition = PresenterStageCondition.Off;

            // The form's visibility and opacity follow every stage check, even when the condition
            // is Invalid.
            UpdateDimmingFormState();
            return Condition;
        }


        public override void LaunchStage(PresenterStageCondition _condition)
        {
            // Starts from the current device volume, so stages that change nothing below write the
            // same volume back.
            int newMixerVolume = MixerVolume;
            bool mute = false;

            if (_presenterstageType == FeedbackProcessStageType.Feedback)
            {
                if (State != BioFeedbackPresenterState.Started)
                {
                    PresentationStart();
                    mute = false;
                    // Recorded just after starting, so the volume the user had before training is
                    // the one restored later.
                    mixerVolumeBeforeTraining = MixerVolume;
                }
            }
            else
            {
                if (State == BioFeedbackPresenterState.Started)
                {
                    PresentationStop();
                    mute = false;
                    if (newMixerVolume != mixerVolumeBeforeTraining)
                    {
                        // Leaving Feedback while started restores that pre-training volume, even
                        // if the feedback drove it down.
                        newMixerVolume = mixerVolumeBeforeTraining; // it's a safe place to return sound; main feedback presenter can be muted
                    }
                }
            }

            // Mute mixer when recordings paused
            if (_presenterstageType == FeedbackProcessStageType.Rest ||
                _presenterstageType == FeedbackProcessStageType.Baseline ||
                _presenterstageType == FeedbackProcessStageType.InstTraining)
                mute = true;


            // Check topmost phases that ignore screen dimming
            // Dimming must be always OFF during movie and slides.
            if (_presenterstageType == FeedbackProcessStageType.Off)
                mute = false;


            // Adjust volume if continiuos training is in progress
            if (_presenterstageType == FeedbackProcessStageType.Feedback)
                newMixerVolume = GetAdjustedAudioVolume();


            MixerVolume = newMixerVolume;
            CurrentMixer.Mute = mute;
        }


        /// <summary>
        /// Passes the feedback, the edge and the fade range to GetFadeFactor and truncates the
        /// result to an int percent.
        /// </summary>
        private int GetAdjustedVideoFade()
        {
            float feedback = Props.FeedbackValue;
            float edge = Props.Edge;

            int volume = (int)GetFadeFactor(feedback, edge, FadeFrom, FadeTo);

            return volume;
        }


        private int GetAdjustedAudioVolume()
        {
            float feedback = Props.FeedbackValue;
            float edge = Props.Edge;


            // Without a recorded pre-training volume the range is taken as plain percentages.
            int from = VolumeFrom;
            int to = VolumeTo;
            
            if (mixerVolumeBeforeTraining > 0)
            {
                // The range is scaled to the volume before training with integer division.
                // Example: pre-training volume 60, VolumeFrom 20 and VolumeTo 80 give from 12 and
                // to 48.
                from = mixerVolumeBeforeTraining * VolumeFrom / 100;
                to = mixerVolumeBeforeTraining * VolumeTo / 100;
            }

            int volume = (int)GetVolumeFactor(feedback, edge, from, to, mixerVolumeBeforeTraining);

            return volume;
        }


        protected override void AdjustFeedbackParameters(BasePresenter.FeedbackValueChangeLevel ChangeLevel)
        {
            // Visual & Audio updates - push the pictures, videos, animation, audio.
            if (ChangeLevel == BasePresenter.FeedbackValueChangeLevel.EgdePercentChanged)
                return;

            if (State == BioFeedbackPresenterState.Started)
            {
                if (VideoAdjustEnabled)
                    CurrentFade = GetAdjustedVideoFade();

                if (AudioAdjustEnabled)
                    MixerVolume = GetAdjustedAudioVolume();


                // In test mode the host container is also refreshed so that the overlay text is
                // redrawn.
                if (Program.TestModeEnabled)
                {
                    var container = GetHostContainer();
                    if (container != null)
                        container.Refresh();
                }


                dimmingForm.Refresh();
            }           
        }


        #region Parameters Properties

        private int VolumeTo
        {
            get { return volumeTo; }

            set
            {
                // Clamped into the range from VolumeFrom to 100, so the To bound is never below
                // the From bound.
                if (value > 100) value = 100;
                if (value < VolumeFrom) value = VolumeFrom;

                if (volumeTo != value)
                {
                    volumeTo = value;
                }
            }
        }

        private int VolumeFrom
        {
            get { return volumeFrom; }

            set
            {
                // Clamped into the range from 0 to VolumeTo, which mirrors the VolumeTo setter.
                if (value > VolumeTo) value = VolumeTo;
                if (value < 0) value = 0;

                if (volumeFrom != value)
                {
                    volumeFrom = value;
                }
            }
        }

        /// <summary>
        /// 0 - 100
        /// </summary>
        public int MixerVolume
        {
            get
            {
                // Each read re-reads the device, so a volume the user changed outside the program
                // is seen.
                if (CurrentMixer != null)
                    mixervolume = CurrentMixer.Volume;

                return mixervolume;
            }

            set
            {

                // Writes to the device only when the value differs from the cache and from the
                // device's current volume.
                if (mixervolume != value)
                {
                    mixervolume = value;
                    if (CurrentMixer != null)
                    {
                        var v = CurrentMixer.Volume;
                        if (v != mixervolume)
                        {
                            CurrentMixer.Volume = mixervolume;
                        }
                    }
                }

            }
        }

        private int FadeTo
        {
            get { return fadeTo; }

            set
            {
                // The same clamping as VolumeTo, here for the fade range: from FadeFrom up to 100.
                if (value > 100) value = 100;
                if (value < FadeFrom) value = FadeFrom;

                if (fadeTo != value)
                {
                    fadeTo = value;
                }
            }
        }

        private int FadeFrom
        {
            get { return fadeFrom; }

            set
            {
                // Clamped into the range from 0 to FadeTo.
                if (value > FadeTo) value = FadeTo;
                if (value < 0) value = 0;

                if (fadeFrom != value)
                {
                    fadeFrom = value;
                }
            }
        }

        private int CurrentFade
        {
            get { return currentFade; }

            set
            {
                // Only a changed fade percent updates the form opacity.
                if (currentFade != value)
                {
                    currentFade = value;
                    UpdateOpacity();
                }
            }
        }

        #endregion



        #region Render

        public override void RenderSpecialEffect()
        {
            UpdateOpacity();
        }

        public override void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle destRect)
        {
            // The presenter's own drawing is a plain black fill of the destination rectangle.
            g.FillRectangle(System.Drawing.Brushes.Black, destRect);
        }

        public override void RenderAndUpdateParentContainer()
        {
            RenderSpecialEffect();

            var container = GetHostContainer();
            if (container != null)
            {
                container.Render(true);
                container.UpdateErrorControl();
            }
        }

        #endregion




        /// <summary>
        /// Compose and show ScreenFaderSettingsDlg
        /// </summary>
        /// <returns></returns>
        public override bool ShowSettingsDialog()
        {
            // Missing parameters are replaced with defaults, but parameters of another type return
            // false without showing the dialog.
            if (Description == null)
                return false;

            if (Description.PresenterParameters == null)
            {
                Description.PresenterParameters = new PresenterParametersScreenFader();
            }

            PresenterParametersScreenFader pars = Description.PresenterParameters as PresenterParametersScreenFader;
            if (pars == null)
                return false;

            // The dialog also edits the rest presenter's common parameters, which the rest
            // presenter's playback then uses.
            var restPres = docForm.BFBMan.RestPresenter;

            PresenterParametersCommon restPars = restPres.Description.PresenterParameters as PresenterParametersCommon;

            bool restGuiDisabled = (restPres.Description.PresenterParameters as PresenterParametersCommon).RestSettingsIntergated;


            ScreenFaderSettingsDlg dlg = new ScreenFaderSettingsDlg(Description.PType, this, true, restGuiDisabled);

            // Runs only when the user accepts: both parameter sets are stored and marked as
            // modified by the user, Pars is refreshed, and the dependent presenters are updated.
            Action okAction = () =>
            {
                Description.PresenterParameters = dlg.GetResultPars();
                Description.Parameters.Status = LibraryItemStatus.DataModifiedByUser;

                // also set picture adjusted to RestPresenter
                // так как при следующем вызове диалога внутри Setup есть инициализация из RestPresenter а она данные в свою очередь из библиотеки
                restPres.Description.PresenterParameters = dlg.GetResultCommonPars();
                restPres.Description.Parameters.Status = LibraryItemStatus.DataModifiedByUser;


                Pars = Description.PresenterParameters as PresenterParametersScreenFader;

                UpdateDependentPresenters(restPres);
            };


            bool returnValue = false;
            try
            {
                // Returns true only when the dialog setup succeeds and the user presses OK; the
                // finally block destroys the dialog on every path.
                if (dlg.Setup(Description, pars, restPars, okAction) && (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK))
                {
                    return true;
                }
            }
            finally
            {
                dlg.Destroy();
            }

            return returnValue;
        }



        private void SetDimmingForm(ScreenItem screenItem)
        {
            Forms.Screen dialogScreen = null;
            if (screenItem != null)
                dialogScreen = screenItem.Screen;


            // A small placeholder rectangle is used when there is no real screen; in every case
            // the form is shown with opacity 0 until a stage sets it.
            Rectangle bounds = new Rectangle(10, 10, 100, 100);
            double opacity = 0;
            if (dialogScreen != null)
            {
                bounds = dialogScreen.Bounds;
            }
            else
            {
                opacity = 0;
            }

            // The form and its container are built once and reused; later calls only move it and
            // reset its opacity.
            if (dimmingForm == null)
            {
                dimmingForm = new BiofeedbackPresenterFullScreenForm(docForm, Rectangle.Empty, PresenterFullScreenFormMode.DimmingForm, 0);
                PresenterContainer container = null;

                try
                {
                    dimmingForm.SuspendLayout();

                    dimmingForm.Text = System.Windows.Forms.Application.ProductName;
                    dimmingForm.Opacity = opacity;
                    dimmingForm.BackColor = Color.Black;
                    dimmingForm.FormBorderStyle = Forms.FormBorderStyle.None;
                    dimmingForm.StartPosition = Forms.FormStartPosition.Manual;
                    dimmingForm.Owner = docForm;
                    dimmingForm.ShowIcon = false;

                    dimmingForm.ShowInTaskbar = false;
                    dimmingForm.TopMost = true;

                    container = new PresenterContainer(docForm.BFBMan, PresenterContainerMode.FullScreen);
                    container.Dock = System.Windows.Forms.DockStyle.Fill;
                    // Transparent hit testing on both the container and the form lets mouse clicks
                    // pass through the dimming layer.
                    container.TransparentHitEnabled = true;

                    dimmingForm.Controls.Add(container);

                    dimmingContainer = container;
                    dimmingForm.TransparentHitEnabled_ = true;

                    // Once the setup is done the form is left without an owner, while staying
                    // top-most and out of the taskbar.
                    dimmingForm.Owner = null;

                }
                finally
                {
                    dimmingForm.ResumeLayout();
                }
            }


            if (dimmingForm != null)
            {
                dimmingForm.Bounds = bounds;
                dimmingForm.Opacity = opacity;
                dimmingForm.Visible = true;
            }
        }


        private void DestroyDimmingForm()
        {
            if (dimmingContainer != null)
            {
                // The container's contents are destroyed before the form is closed, and both
                // fields are cleared so that the next SetDimmingForm builds a new form.
                dimmingContainer.DestroyContents();
                dimmingContainer = null;
            }

            if (dimmingForm != null)
            {
                dimmingForm.Close();
                dimmingForm = null;
            }
        }


        private void UpdateDimmingFormState()
        {
            if (dimmingForm == null)
                return;

            bool visible = false;
            // Rest, Baseline and InstTraining show the form at 50%, or at 0 when the secondary
            // picture list is in Original mode; Feedback uses the current fade; other stages hide
            // it.
            double opacity = 0.5;       // 0 - 100%

            // With no screen selected, the form's state is not touched at all.
            if (VideoAdjustEnabled)
            {
                // Hide shade of fader form while recording when fade from == 0
                dimmingContainer.DropShadowEnabled = _presenterstageType != FeedbackProcessStageType.Feedback;

                if (_presenterstageType == FeedbackProcessStageType.Rest
                    || _presenterstageType == FeedbackProcessStageType.Baseline
                    || _presenterstageType == FeedbackProcessStageType.InstTraining)
                {
                    Pars = Description.PresenterParameters as PresenterParametersScreenFader;
                    if (Pars != null && Pars.SecondaryPicturePlayList != null && Pars.SecondaryPicturePlayList.Mode == PresenterPlayListCustomizationMode.Original)
                    {
                        opacity = 0;
                    }
                    visible = true;
                }
                else if (_presenterstageType == FeedbackProcessStageType.Feedback)
                {
                    opacity = GetCurrentOpacity();
                    visible = true;
                }

                dimmingForm.Opacity = opacity;

                if (visible && !dimmingForm.Visible)
                {
                    dimmingForm.Visible = true;
                }
                else if (!visible && dimmingForm.Visible)
                {
                    dimmingForm.Visible = false;
                }
            }
        }


        public void SetOpacity(double opacity)
        {
            if (dimmingForm == null)
                return;

            if (!dimmingForm.Visible)
                return;

            if (_presenterstageType == FeedbackProcessStageType.Feedback)
            {
                // Opacity is applied only in Feedback and is clamped to the range 0 to 0.99, so
                // the form never becomes fully opaque; a hidden form ignores the call.
                if (opacity > 0.99)
                    opacity = 0.99;
                else if (opacity < 0)
                    opacity = 0;

                dimmingForm.Opacity = opacity;
            }
        }


        private double GetCurrentOpacity()
        {
            // Example: a fade of 45 gives an opacity of 0.45.
            return currentFade / 100d;
        }


        private void UpdateOpacity()
        {
            var f = GetCurrentOpacity();
            SetOpacity(f);
        }


        #region Helpers

        public void UpdateScreenslist()
        {
            ScreenItems.Clear();

            var screens = Forms.Screen.AllScreens;
            List<ScreenItem> items = new List<ScreenItem>();
            if (screens != null)
            {
                // The placeholder has no Screen, so ScreenItem.IsEnabled is false for it; it is
                // added only when AllScreens returns an array.
                items.Add(new ScreenItem() { Id = "Disabled", Name = Strings.Biofeedback_SettingsDlg_FaderDisabled });

                foreach (var screen in screens)
                {
                    var item = new ScreenItem
                    {
                        Id = screen.DeviceName,
                        Name = screen.DeviceName
                    };

                    item.Screen = screen;
                    items.Add(item);
                }
            }

            ScreenItems.AddRange(items);
        }

        /// <summary>
        /// Also creates or moves the dimming form, which happens only for a non-null item.
        /// </summary>
        public void SetScreen(ScreenItem screenitem)
        {
            CurrentScreen = screenitem;
            if (CurrentScreen != null)
            {
                SetDimmingForm(CurrentScreen);
            }
        }

        public void UpdateMixersList()
        {
            // The old manager is disposed before a new one is created, so only one manager holds
            // mixer resources at a time.
            CleanupMixers();
            MixerItems.Clear();

            audioMixerManager = new AudioMixerManager();

            if (audioMixerManager != null)
            {
                var procId = -1;
                using (var p = Process.GetCurrentProcess())
                {
                    procId = p.Id;
                }

                // The manager is given the current process id, which is read once and then
                // released by the using block.
                audioMixerManager.Update(procId);
                MixerItems.Add(new AudioMixerItem(Strings.Biofeedback_SettingsDlg_FaderDisabled));
                MixerItems.AddRange(audioMixerManager.Items);
            }
        }

        private void CleanupMixers()
        {
            if (audioMixerManager != null)
            {
                audioMixerManager.Dispose();
                audioMixerManager = null;
            }
        }

        private void UpdateMixerItem(AudioMixerItem item)
        {
            if (item != null)
            {
                CurrentMixer = item;
            }
        }

        public void ResetMixers()
        {
            if (audioMixerManager != null)
            {
                audioMixerManager.Reset();
            }
        }

        #endregion



        public override PresenterContainer GetHostContainer()
        {
            return dimmingContainer;
        }

        public override string GetOverlayText()
        {
            // Example: "FADE: 45 MIXERVOLUME: 60", where the volume is read live from the mixer.
            return "FADE: " + currentFade.ToString() + " MIXERVOLUME: " + MixerVolume.ToString();
        }

    }


    /// <summary>
    /// One selectable display: Id matches Pars.DisplayId, and IsEnabled is true only when a real
    /// Forms.Screen is attached.
    /// </summary>
    public class ScreenItem
    {
        public string Id { get; set; } = "";
        public string Name { get; set; }
        public Forms.Screen Screen { get; set; }

        public bool IsEnabled { get { return Screen != null; } }
    }

}
