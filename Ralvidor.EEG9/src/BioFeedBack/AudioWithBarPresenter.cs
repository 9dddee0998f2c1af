/*
 * Presents biofeedback as an upward gauge bar, with an audio switcher attached when the presenter
 * settings enable audio. The base class drives the hooks. InitPresenterProperties marks the
 * presenter as having settings and auto-showing its window. CreateSwitchers and CreateControl
 * build the audio switcher and the gauge, and DestroyControl releases the gauge. Stage changes in
 * LaunchStage and value updates in AdjustFeedbackParameters both push the current value and edge
 * into the gauge. In test mode the gauge also shows audio and calibration figures.
 */
using System;
using System.Windows.Forms;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;

namespace Ralvidor.EEG9.BioFeedback
{
    class AudioWithBarPresenter : MediaSwitcherPresenterEx
    {
        BioGaugeControl gaugeControl = null;

        protected override void InitPresenterProperties()
        {
            Props = new PresenterProperties()
            {
                SupportsSettings = true,
                WindowMode = PresenterWindowMode.AutoShow
            };
        }

        protected override void CreateSwitchers()
        {
            // Without a description no switchers are created.
            if (Description == null) return;

            PresenterParametersMediaSwitcher SettingsAudio = Description.PresenterParameters as PresenterParametersMediaSwitcher;
            // Audio is added only when the parameters are PresenterParametersMediaSwitcher with
            // audio enabled in their flags; those parameters must also be a
            // PresenterParametersFileList1, or the cast throws.
            if (SettingsAudio != null && ((PresenterParametersFileList1)SettingsAudio).Flags.AudioEnabled())
            {
                AddSwitcher(new MediaAudioSwitcher(docForm.BFBMan, false));
            }
        }

        public AudioWithBarPresenter(DocumentForm docForm, PresenterDescription Desc) : base(docForm, Desc) { }

        protected override IBioFeedbackControl CreateControl()
        {
            gaugeControl = new BioGaugeControl(GaugeWidthMode.Flexible);
            // The gauge takes a flexible width of 25, draws 3-pixel lines without an arrow, fills
            // upward and fills its host.
            gaugeControl.SetFlexibleWidth(25f);
            gaugeControl.Style.LineWidth = 3;
            gaugeControl.Style.DrawArrowEnabled = false;
            gaugeControl.Style.Mode = BarMode.Up;
            gaugeControl.SkinBackgroundColor = Skin.GetPanelBackColor();
            gaugeControl.Dock = DockStyle.Fill;
            return gaugeControl;
        }
        /// <summary>
        /// Destroys the gauge and drops the reference, so a second call does nothing.
        /// </summary>
        protected override void DestroyControl()
        {
            if (gaugeControl != null)
            {
                gaugeControl.Destroy();
                gaugeControl = null;
            }
        }

        public override void LaunchStage(PresenterStageCondition _condition)
        {
            // Base handling runs first so the presentation is started or stopped before the gauge
            // is updated.
            base.LaunchStage(_condition);
            if (gaugeControl != null)
            {
                // The banner shows the stage type name; a changed banner forces a repaint even
                // when the value state is unchanged.
                bool forced = gaugeControl.SetBanner(_presenterstageType.ToString());
                if (_condition == PresenterStageCondition.Valid)
                {
                    gaugeControl.SetParameters(Props.FeedbackValue, Props.Edge, Props.EdgePercent, FeedbackProcessStageType.Undefined, true, forced);
                }
                else
                {
                    // Outside a valid stage the gauge gets a zero value marked invalid and is
                    // always repainted.
                    gaugeControl.SetParameters(0, Props.Edge, Props.EdgePercent, FeedbackProcessStageType.Undefined, false, true);
                }
            }
        }

        /// <summary>
        /// The audio is adjusted first. The gauge is then updated, without forcing a repaint, only
        /// while the presentation is started.
        /// </summary>
        protected override void AdjustFeedbackParameters(FeedbackValueChangeLevel ChangeLevel)
        {
            MediaAudioSwitcher audio = GetSwitcher(MediaSwitcherType.Audio) as MediaAudioSwitcher;
            bool AdjustChildren = AdjustAudio(audio);

            if (State == BioFeedbackPresenterState.Started)
            {
                bool forced = false;
                if (gaugeControl != null)
                {
                    gaugeControl.SetParameters(Props.FeedbackValue, Props.Edge, Props.EdgePercent, FeedbackProcessStageType.Undefined, true, forced);
                    if (Program.TestModeEnabled)
                    {
                        if (audio != null)
                        {
                            // The test banners appear only when an audio switcher exists and the
                            // parameters are PresenterParametersAudioWithBar.
                            PresenterParametersAudioWithBar Settings = Description.PresenterParameters as PresenterParametersAudioWithBar;
                            if (Settings != null)
                            {
                                string txt = string.Format("{0} {1}-{2}", audio.Factor, Settings.VolumeFrom_fixed, Settings.VolumeTo);
                                gaugeControl.SetAudioParamsBanner(txt);

                                // Shows the low and high calibration values, the active and user
                                // edges, and the adjust mode as a number.
                                string Calstr = string.Format("CAL: {0:F1} - {1:F1}, AE: {2:F2}, UE: {3:F2}), B: {4}",
                                    bfbMan.BoundSession.BFBParameters.Adjust.CalibrationValueLow,
                                    bfbMan.BoundSession.BFBParameters.Adjust.CalibrationValueHigh,
                                    bfbMan.BoundSession.BFBParameters.Adjust.ActiveEdgeValue,
                                    bfbMan.BoundSession.BFBParameters.Adjust.UserEdgeValue,
                                    (int)bfbMan.BoundSession.BFBParameters.Adjust.Mode);
                                gaugeControl.SetCalibrationParamsBanner(Calstr);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always visible, without consulting GetErrorCode as the base does.
        /// </summary>
        public override bool IsValidForVisible()
        {
            return true;
        }

    }

}
