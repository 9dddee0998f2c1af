/*
 * Drives an audio player for biofeedback: a dispatcher wrapping a player is created on first use,
 * opened with the play list for rest or normal mode, and then steered by the stage condition and a
 * feedback factor. CheckStageConditions is the usual entry point. It decides whether a reset is
 * needed, calls Init, which opens or reopens the list through InitMediaDispatcher, and then passes
 * the stored factor to CheckFactor. CheckFactor turns the factor into a volume, an effect amount,
 * or a pause or resume, according to FactorMode. Player errors arrive through
 * OnMediaPlayer_ErrorOccurred, which updates the shared error code and asks the current presenter
 * to repaint.
 */
using System;
using System.Collections.Generic;

using Ralvidor.CommonData;
using Ralvidor.CommonData.PlayList;

using Ralvidor.EEG9.Media;
using Ralvidor.Media.Player;


namespace Ralvidor.EEG9.BioFeedback
{
    internal class MediaAudioSwitcher : MediaSwitcherBase
    {
        /// <summary>
        /// Set by Init from the result of InitMediaDispatcher; while it is false, CheckFactor only
        /// stores the factor and leaves the player alone.
        /// </summary>
        protected bool media_dispatcher_active;

        /// <summary>
        /// Volume used when the list is opened and, in Fade mode, the last factor applied; Init
        /// puts it back to full volume (1) before every open.
        /// </summary>
        protected float ActiveVolume = 1F;

        public MediaAudioSwitcher(BioFeedbackManager bfbMan, bool RestMode = false) :
            base(MediaSwitcherType.Audio, bfbMan, RestMode)
        {
        }

        /// <summary>
        /// This overload takes a factor mode argument but does not store it; FactorMode is set
        /// through its own property.
        /// </summary>
        public MediaAudioSwitcher(MediaSwitcherType SwitcherType,
            BioFeedbackManager bfbMan, FactorTreatMode FactorMode,
            bool RestMode = false) :
            base(SwitcherType, bfbMan, RestMode)
        {
        }

        /// <summary>
        /// The dispatcher is closed before the base clears the manager reference.
        /// </summary>
        public override void Destroy()
        {
            DestroyMediaPlayerDispatcher();
            
            base.Destroy();
        }

        public MediaPlayerDispatcher MediaDisp { get; protected set; }

        /// <summary>
        /// Overridable factory; this version builds a Wasapi player with effect support, which Init
        /// later detects through IAudioPlayerSFX.
        /// </summary>
        protected virtual MediaPlayerDispatcher Create()
        {
            WasapiAudioPlayerSFX player = new WasapiAudioPlayerSFX();
            MediaPlayerDispatcher retVal = new MediaPlayerDispatcher(player);
            return retVal;
        }

        /// <summary>
        /// Always returns true; whether the list really opened is kept in media_dispatcher_active
        /// and in the error code set by InitMediaDispatcher.
        /// </summary>
        public override bool Init(bool AutoPlayEnabled, bool ResetEnabled)
        {
            List<FilePlayListElement> FileList = null;
            if (playListPars != null)
            {
                FileList = playListPars.GetPlayList(RestMode);
            }

            // The dispatcher and its error handler are created only once, so repeated Init calls
            // do not add the handler again.
            if (MediaDisp == null)
            {
                MediaDisp = Create();

                MediaDisp.player.ErrorOccurredEvent += new Action<MediaFileErrorCode, string>(
                    OnMediaPlayer_ErrorOccurred);
            }

            ActiveVolume = 1F;

            bool media_dispatcher_active_new = false;
            
            if (InitMediaDispatcher(FileList, AutoPlayEnabled, ResetEnabled))
            {
                media_dispatcher_active_new = true;
            }

            // The effect is chosen again on each Init. Only Effect mode passes EffectID, cast to
            // AudioSpecialEffect; every other mode, including any not listed, sets None.
            IAudioPlayerSFX AudioSFX = MediaDisp.player as IAudioPlayerSFX;
            if (AudioSFX != null)
            {
                AudioSpecialEffect SFX_ID = AudioSpecialEffect.None;

                FactorTreatMode Mode = this.FactorMode;
                if (Mode == FactorTreatMode.Bypass ||
                    Mode == FactorTreatMode.Fade   ||
                    Mode == FactorTreatMode.Instant)
                {    // disable the on-flight effect applying for slight speed impact
                }
                else
                {
                    if (Mode == FactorTreatMode.Effect)
                    {
                        SFX_ID = (AudioSpecialEffect)EffectID;
                    }
                }

                AudioSFX.SetEffect(SFX_ID);
            }

            media_dispatcher_active = media_dispatcher_active_new;

            return true;
        }

        /// <summary>
        /// Does nothing when no dispatcher exists; afterwards MediaDisp is null, so the next Init
        /// creates a new one.
        /// </summary>
        private void DestroyMediaPlayerDispatcher()
        {
            if (MediaDisp != null)
            {
                MediaDisp.Close();
                MediaDisp = null;
            }
        }

        /// <summary>
        /// Returns true only when the presenter ends in the OK state; each exit records its result
        /// through SetErrorCode.
        /// </summary>
        protected virtual bool InitMediaDispatcher(List<FilePlayListElement> FileList, bool AutoPlayEnabled, bool ResetEnabled)
        {
            if (MediaDisp == null)
            {
                return SetErrorCode(PresenterErrorCode.PlayerDoesNotExists);
            }

            // A reset comes either from the caller or from a file list that differs from the
            // loaded one; with the same list and no forced reset, the player keeps its position.
            bool Reset = ResetEnabled;
            if (!Reset)
            {
                if (!MediaDisp.TheSameListAs(FileList))
                {
                    Reset = true;
                }
            }

            if (Reset)
            {
                // A reset closes the current list before anything else is decided, including the
                // Disabled and uninvolved cases that return early below.
                MediaDisp.Close();
            }

            if (playListPars.Mode == PresenterPlayListCustomizationMode.Disabled || !Involved)
            // Mode.Disabled ==> Nothing to do !     !!! Нічого не програватимемо, щоб не витрачати ресурси
            // Involved == false ==> Nothing to do ! !!! Нічого не програватимемо, бо презентер не задіяний у сцені
            {
                // The player's own error is cleared as well, so an earlier list error does not
                // stay attached to a presenter that plays nothing.
                MediaDisp.player.ClearErrorCode();
                return SetErrorCode(PresenterErrorCode.OK);
            }

            // A missing or empty list clears the dispatcher's list and records MediaListEmpty on
            // the player and, converted, on the presenter. For an audio switcher that is
            // AudioFileListEmpty, so the method returns false.
            if (FileList == null || FileList.Count == 0)
            {
                MediaDisp.ClearPlayList();

                MediaDisp.player.SetErrorCode(MediaFileErrorCode.MediaListEmpty);

                PresenterErrorCode PidgerotErrorCode = ConvertMediaErrorCodeToPresenterExtendedErrorCode(MediaFileErrorCode.MediaListEmpty);
                return SetErrorCode(PidgerotErrorCode);
            }

            // Only a Closed or Error dispatcher is opened. When called from Init, ActiveVolume is
            // 1 here, so playback starts at full volume.
            if (MediaDisp.State == PlayerState.Closed ||
                MediaDisp.State == PlayerState.Error)
            {
                try
                {
                    bool Result = MediaDisp.OpenFileList(FileList, AutoPlayEnabled, true, true, true, ActiveVolume);

                    // The presenter error mirrors the player's error code after the open; codes
                    // other than the four list errors convert to OK.
                    PresenterErrorCode resultError = ConvertMediaErrorCodeToPresenterExtendedErrorCode(MediaDisp.player.ErrorCode);
                    SetErrorCode(resultError);

                    return Result;
                }
                catch (Exception ex)
                {
                    // If the open throws, the dispatcher is closed, PlayerException is recorded,
                    // and the method returns false.
                    MediaDisp.Close();
                    return SetErrorCode(PresenterErrorCode.PlayerException);
                }
            }
            else if (MediaDisp.State == PlayerState.Playing ||
                MediaDisp.State == PlayerState.Paused ||
                MediaDisp.State == PlayerState.Stopped ||
                MediaDisp.State == PlayerState.Ended)
            {
                // An already loaded player in any of these states is left as it is and counts as
                // success.
                return SetErrorCode(PresenterErrorCode.OK);
            }

            // Any other state is reported as an unknown player error.
            return SetErrorCode(PresenterErrorCode.PlayerUnknownError);
        }

        /// <summary>
        /// Handler for the player's error event, subscribed once when Init creates the dispatcher.
        /// </summary>
        protected void OnMediaPlayer_ErrorOccurred(MediaFileErrorCode errorCode, string errorMessage)
        {
            PresenterErrorCode ErrCode_Old = this.errorCode;

            switch (errorCode)
            {
                // Pause, stop and end notifications return at once and never change the error code
                // or message.
                case MediaFileErrorCode.Paused:
                case MediaFileErrorCode.Stopped:
                case MediaFileErrorCode.Ended:
                    // Do nothing, not a error code
                    return;
                case MediaFileErrorCode.OK:
                    this.errorCode = PresenterErrorCode.OK;
                    break;
                // List errors are translated by switcher type, so an audio switcher reports the
                // Audio variants.
                case MediaFileErrorCode.MediaListDoesNotExists:
                case MediaFileErrorCode.MediaListEmpty:
                case MediaFileErrorCode.MediaListLoadError:
                case MediaFileErrorCode.MediaListNotSelected:
                    this.errorCode = ConvertMediaErrorCodeToPresenterExtendedErrorCode(errorCode);
                    break;
            }

            // A code not handled above keeps the old error code, but a new message still updates
            // it. The presenter repaints only when the code or the message actually changed.
            if (ErrCode_Old != this.errorCode ||
                this.errorMessage_ != errorMessage)
            {
                this.errorMessage_ = errorMessage;

                if (bfbMan != null && bfbMan.CurrentPresenter != null)
                {
                    bfbMan.CurrentPresenter.RenderAndUpdateParentContainer();
                }
            }
        }



        /// <summary>
        /// A reset comes from the caller, from a change of involvement, or from any move into or
        /// out of Off; moving between Valid, Invalid and Blank alone causes no reset.
        /// </summary>
        public override void CheckStageConditions(PresenterStageCondition newStageCondition, bool NewInvolved, bool ForcedResetEnabled)
        {
            if (playListPars == null)
            {
                return;
            }

            bool Reset = ForcedResetEnabled;

            if (NewInvolved != Involved)
            {
                Involved = NewInvolved;
                Reset = true;
            }

            bool stageCondInvolvedChange = false;
            if (newStageCondition != StageCondition)
            {
                if (newStageCondition == PresenterStageCondition.Off || StageCondition == PresenterStageCondition.Off)
                {
                    Reset = true;
                }

                // Leaving Off for any other condition makes Init run even when the new condition
                // is not Valid. The list is then loaded without autoplay, ready for when the stage
                // turns Valid.
                if (StageCondition == PresenterStageCondition.Off && newStageCondition != PresenterStageCondition.Off)
                {
                    stageCondInvolvedChange = true;
                }

                StageCondition = newStageCondition;
            }

            // Init runs on every call while the stage is Valid; with no reset and the same list,
            // InitMediaDispatcher leaves an open player as it is.
            if (StageCondition == PresenterStageCondition.Valid || stageCondInvolvedChange)
            {
                bool AutoplayEnabled = (StageCondition == PresenterStageCondition.Valid);
                Init(AutoplayEnabled, Reset);
            }

            // The stored factor is applied again so the new stage condition takes effect at once,
            // even when no new factor has arrived.
            CheckFactor(Factor);
        }

        /// <summary>
        /// Stores the factor even when no dispatcher exists, so the value is at hand once the
        /// player is created.
        /// </summary>
        public override void CheckFactor(float Factor)
        {
            this.Factor = Factor;

            if (MediaDisp == null)
            {
                return;
            }

            if (media_dispatcher_active)
            {
                // While Valid, the factor steers the player. Invalid or Blank pause a playing
                // player, and Off stops it.
                if (StageCondition == PresenterStageCondition.Valid)
                {
                    if (MediaDisp.State == PlayerState.Paused)
                    {
                        // Bypass ignores the factor and resumes at full volume.
                        if (FactorMode == FactorTreatMode.Bypass)
                        {
                            MediaDisp.player.Volume = 1f;
                            MediaDisp.Unpause();
                        }
                        else if (FactorMode == FactorTreatMode.Effect)
                        {
                            // Effect mode passes the factor to the effect when the player supports
                            // one, and keeps the volume at 1.
                            IAudioPlayerSFX Spc = MediaDisp.player as IAudioPlayerSFX;
                            if (Spc != null)
                            {
                                Spc.SetEffectFactor(this.Factor);
                            }

                            MediaDisp.player.Volume = 1f;
                            MediaDisp.Unpause();
                        }
                        else if (FactorMode == FactorTreatMode.Fade)
                        {
                            // Fade uses the factor directly as volume: a factor of 0.25 resumes at
                            // a quarter of full volume, and ActiveVolume keeps that value.
                            ActiveVolume = this.Factor;
                            MediaDisp.player.Volume = ActiveVolume;
                            MediaDisp.Unpause();           // уже була пауза
                        }
                        else if (FactorMode == FactorTreatMode.Instant)
                        {
                            // Instant treats any positive factor as on. A factor of 0.01 resumes
                            // at full volume, while 0 keeps the player paused.
                            if (Factor > 0f)
                            {
                                MediaDisp.player.Volume = 1f;
                                MediaDisp.Unpause();
                            }
                            else
                            {
                                MediaDisp.Pause();
                            }
                        }
                    }
                    else if (MediaDisp.State == PlayerState.Ended ||
                                    MediaDisp.State == PlayerState.Stopped ||
                                    MediaDisp.State == PlayerState.Closed)
                    {
                        // A finished, stopped or closed player is started again while the stage is
                        // Valid.
                        MediaDisp.Play(true);
                    }
                    else if (MediaDisp.State == PlayerState.Playing)
                    {
                        // While playing, each call updates the volume or the effect amount from
                        // the new factor.
                        if (FactorMode == FactorTreatMode.Bypass)
                        {
                            MediaDisp.player.Volume = 1F;
                        } 
                        else if (FactorMode == FactorTreatMode.Fade)
                        {
                            ActiveVolume = this.Factor;
                            MediaDisp.player.Volume = ActiveVolume;
                        }
                        else if (FactorMode == FactorTreatMode.Instant)
                        {
                            if (Factor > 0f)
                            {
                                MediaDisp.player.Volume = 1f;
                                MediaDisp.Unpause();
                            }
                            else
                            {
                                MediaDisp.Pause();
                            }
                        }
                        else if (FactorMode == FactorTreatMode.Effect)
                        {
                            IAudioPlayerSFX Spc = MediaDisp.player as IAudioPlayerSFX;
                            if (Spc != null)
                            {
                                Spc.SetEffectFactor(this.Factor);
                            }
                            MediaDisp.player.Volume = 1f;
                        }
                    }
                }
                else if (StageCondition == PresenterStageCondition.Invalid ||
                    StageCondition == PresenterStageCondition.Blank)
                {
                    if (MediaDisp.State == PlayerState.Playing)
                    {
                        // Every factor mode pauses here. Because the player is only paused, a
                        // later Valid stage resumes it from the same point through the Paused
                        // branch.
                        if (FactorMode == FactorTreatMode.Instant ||
                            FactorMode == FactorTreatMode.Bypass ||
                            FactorMode == FactorTreatMode.Effect)
                        {
                            MediaDisp.Pause();
                        }
                        else if (FactorMode == FactorTreatMode.Fade)
                        {
                            MediaDisp.Pause();
                        }
                    }
                }
                else if (StageCondition == PresenterStageCondition.Off)
                {
                    // Off stops the player; leaving Off later forces a reset in
                    // CheckStageConditions.
                    MediaDisp.Stop();
                }
            }
        }
    }
}
