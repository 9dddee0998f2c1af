/*
 * Connects the generic media-player interface to a game exercise that plays video. MFMVideoPlayer
 * turns position, length and file operations into string commands sent through
 * IBFBExercise.ExecuteCommand, and keeps its own timer and State for position tracking.
 * MediaVideoSwitcher holds an exercise and wraps a new MFMVideoPlayer in a MediaPlayerDispatcher
 * when asked to create one. VideoPlayerPresenter adds that switcher, gives it the presenter's
 * exercise_ after setup, and sends distortion settings to the game. It also turns game callbacks
 * into player effects: an end-of-playback position raises completion, and error reports set the
 * player's error code.
 */
using System;
using System.IO;
using GameContracts;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.BioFeedback
{
    /// <summary>
    /// Has no local decoder: reading or setting the position, reading the length and opening or
    /// closing a file each become an ExecuteCommand call on the exercise.
    /// </summary>
    public class MFMVideoPlayer : Ralvidor.Media.Player.PlayerEx
    {
        private IBFBExercise exercise;

        public MFMVideoPlayer(IBFBExercise exercise)
        {
            this.exercise = exercise;
        }

        public override double CurrentMilliseconds
        {
            get
            {
                if (Valid)
                {
                    // A null reply from the exercise falls back to 0 through the null-coalescing
                    // operator.
                    return exercise?.ExecuteCommand("GETPOSITION", null) ?? 0;
                }
                else
                {
                    return 0;
                }
            }

            set
            {
                if (Valid)
                {
                    // The position is cut to whole milliseconds before sending, so 1500.7 is sent
                    // as 1500.
                    exercise?.ExecuteCommand("SETPOSITION", (int)value);
                }
            }
        }

        public override double TotalMilliseconds
        {
            get
            {
                if (Valid)
                {
                    return exercise?.ExecuteCommand("GETTOTAL", null) ?? 0;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Valid depends only on having an exercise, so without one both getters return 0 and the
        /// setter does nothing.
        /// </summary>
        public override bool Valid
        {
            get
            {
                return exercise != null;
            }
        }

        public override bool OpenFile(string fileName, long PreTotal, double InitialProgress, bool LoopEnabled, bool PositionTrackingEnabled)
        {
            SetErrorCode(Ralvidor.Media.Player.MediaFileErrorCode.Uninitialized);

            // Reopening while a file is loaded, playing or stopped closes it first, which also
            // destroys the old position timer.
            if (State != Ralvidor.Media.Player.PlayerState.FileClosed && State != Ralvidor.Media.Player.PlayerState.Unloaded)
            {
                Close();
            }

            FileName = fileName;
            PreTotalMilliseconds = PreTotal;
            PreCurrentProgress = 0;
            ResetTimeEvent();

            // The file name is null.
            if (String.IsNullOrWhiteSpace(FileName))
            {
                // Empty or whitespace-only names fail before the exercise is contacted; for
                // example "  " returns false with FileNameIsNull.
                return SetErrorCode(Ralvidor.Media.Player.MediaFileErrorCode.FileNameIsNull);
            }
            // File doesn't exists.
            else if (!File.Exists(FileName))
            {
                return SetErrorCode(Ralvidor.Media.Player.MediaFileErrorCode.FileNotFound, FileName);
            }

            try
            {
                // Start the file loading.
                int? ok = null;
                if (LoopEnabled)
                {
                    ok = exercise?.ExecuteCommand("SETFILELOOPED", FileName);
                }
                else
                {
                    ok = exercise?.ExecuteCommand("SETFILE", FileName);
                }

                // The exercise reports success as 0. Any other code returns false at once, leaving
                // the error code Uninitialized and State unchanged.
                if (ok.HasValue && ok.Value != 0)
                {
                    return false;
                }

                double posMs = 0;

                // Timer creation.
                if (PositionTrackingEnabled)
                {
                    // The timer is only created here. Play starts it, Stop stops it, and Close
                    // destroys it through Destroy.
                    CreateTimer();
                }

                // Ok.
                SetErrorCode(Ralvidor.Media.Player.MediaFileErrorCode.OK);
                // Listeners get the MediaOpened notice at position 0 before State becomes
                // FileLoaded.
                FirePositionChanged(Ralvidor.Media.Player.PositionChangedMode.MediaOpened, posMs, true);
                State = Ralvidor.Media.Player.PlayerState.FileLoaded;
            }
            catch (Exception)
            {
                // Close runs after the error is recorded, so State ends as FileClosed and the
                // final return gives false.
                SetErrorCode(Ralvidor.Media.Player.MediaFileErrorCode.MediaPlayerError, FileName);
                Close();
            }

            return ErrorCode == Ralvidor.Media.Player.MediaFileErrorCode.OK;
        }

        public override void Close()
        {
            // Used by callers, by OpenFile before a reopen, and by the exception path. In every
            // state it sends SETFILE with null, clears FileName, drops the timer and marks the
            // file closed; the reply is not checked.
            var ok = exercise?.ExecuteCommand("SETFILE", null);
            FileName = null;
            Destroy();
            State = Ralvidor.Media.Player.PlayerState.FileClosed;
        }

        protected override void Destroy()
        {
            DestroyTimer();
        }

        public override void Play()
        {
            // Only the timer and State change here; no command goes to the exercise. A repeated
            // call while already playing does nothing.
            if (State != Ralvidor.Media.Player.PlayerState.FilePlaying)
            {
                StartTimer();
                State = Ralvidor.Media.Player.PlayerState.FilePlaying;
            }
        }

        private bool DoStop()
        {
            State = Ralvidor.Media.Player.PlayerState.FileStopped;

            return true;
        }
        
        public override void Stop()
        {
            StopTimer();
            DoStop();
        }

        // Вызывается системой при окончании проигрывания.
        public void PlaybackEnd()
        {
            // After Stop has set FileStopped, a late end notice is dropped, so a stopped file
            // reports no completion.
            if (State == Ralvidor.Media.Player.PlayerState.FileStopped)
            {
                return;
            }

            // Post queues FirePlaybackComplete on syncContext and returns at once, so completion
            // handlers run there and not on the thread that delivered the exercise callback.
            syncContext.Post((_) =>
            {
                FirePlaybackComplete(true);
            }, null);
        
        }

    }

    class MediaVideoSwitcher : MediaAudioSwitcher
    {
        private IBFBExercise exercise;

        public MediaVideoSwitcher(BioFeedbackManager bfbMan, FactorTreatMode FactorMode, bool RestMode = false)
            : base(MediaSwitcherType.Video, bfbMan, FactorMode, RestMode)
        {
        }

        public void SetExercise(IBFBExercise exercise)
        {
            this.exercise = exercise;
        }

        /// <summary>
        /// Reads the exercise field when called. A dispatcher created before SetExercise therefore
        /// holds a player with a null exercise, whose Valid is false.
        /// </summary>
        protected override Media.MediaPlayerDispatcher Create()
        {
            var player = new MFMVideoPlayer(exercise);
            var disp = new Media.MediaPlayerDispatcher(player);
            return disp;
        }
    }

    /// <summary>
    /// Видео-плеер.
    /// </summary>
    class VideoPlayerPresenter : GameExercisePresenter
    {
        protected override void InitPresenterProperties()
        {
            Props = new PresenterProperties
            {
                RenderEnabled = true,
                SupportsFullScreen = true,
                TransparentMouseContainer = false,
                SupportsSettings = true,
                WindowMode = PresenterWindowMode.AutoShow
            };
        }

        /// <summary>
        /// Создает и добавляет переключатели принудительно, т.к. в реестре их нет
        /// </summary>
        protected override void CreateSwitchers()
        {
            // Adds a Video switcher in Ignore mode only when the parameters are
            // PresenterParametersFileList2. Otherwise VideoSwitcher is null, which every use below
            // handles with ?. or a null check.
            if (Description == null)
            {
                return;
            }

            var pars = Description.PresenterParameters as PresenterParametersFileList2;
            if (pars != null)
            {
                AddSwitcher(new MediaVideoSwitcher(docForm.BFBMan, FactorTreatMode.Ignore));
            }
        }

        MediaVideoSwitcher VideoSwitcher
        {
            get
            {
                // GetSwitcher returns the first Video-type switcher; the as-cast gives null if
                // that switcher is of another class.
                return GetSwitcher(MediaSwitcherType.Video) as MediaVideoSwitcher;
            }
        }

        public VideoPlayerPresenter(DocumentForm docForm, PresenterDescription Desc)
			: base(docForm, Desc)
		{
		}

        public override void Setup(bool InitEnabled)
        {
            if (State != BioFeedbackPresenterState.Closed)
            {
                return;
            }

            // The Closed guard makes repeated setup a no-op. SetExercise comes after base.Setup,
            // so the switcher gets exercise_ as the base setup left it.
            base.Setup(InitEnabled);

            VideoSwitcher?.SetExercise(exercise_);
        }

        protected override void InitParameters()
        {
            base.InitParameters();

            PresenterParametersVideoPlayer pars = Description.PresenterParameters as PresenterParametersVideoPlayer;
            if (pars != null)
            {
                var bounds = pars.GetFactorBoundsCode();
                // Factor-bound options are sent before the distortion index. Neither send has any
                // effect until GameInitialized is true.
                SendSetDistortionOptions(bounds);

                int distIndex = 0;
                // The stored effect ID is remapped before sending: 2, 3, 4 and 6 become 1 to 4; 1,
                // 5 and 7 become 256, 512 and 1024. Any ID not listed keeps 0.
                switch (pars.PictureEffectID)
                {
                    case 0: distIndex = 0; break; // None
                    case 2: distIndex = 1; break; // Горизонтальное зеркало
                    case 3: distIndex = 2; break; // Вертикальное зеркало
                    case 4: distIndex = 3; break; // Повернут на 180
                    case 6: distIndex = 4; break; // Появление части картинки
                    case 1: distIndex = 256; break; // tmpMediaVideo
                    case 5: distIndex = 512; break; // tmpNasosy
                    case 7: distIndex = 1024; break; // tmpTeatreshka
                }
                SendSetDistortion(distIndex);
            }
        }

        void SendSetDistortion(int DistortionIndex)
        {
            if (GameInitialized)
            {
                exercise_?.ExecuteCommand("SETDISTORTION", DistortionIndex);
            }
        }

        void SendSetDistortionOptions(uint code)
        {
            if (GameInitialized)
            {
                exercise_?.ExecuteCommand("SETDISTORTIONOPTIONS", code);
            }
        }

        // INTERNAL COMMAND BASE
        // for debug
        public void MakeError()
        {
            // Feeds a RESOURCELOST command through the same handler the exercise uses.
            ExerciseCallBackFunc("RESOURCELOST", null);
        }

        protected override void ExerciseCallBackFunc(string Command, object obj)
        {
            switch (Command)
            {
                case "PLAYBACKERROR":
                    {
                        var switcher = VideoSwitcher;
                        if (switcher != null)
                        {
                            // Only the player's error code is set. Playback state and timer are
                            // left untouched.
                            switcher.MediaDisp.player.SetErrorCode(Ralvidor.Media.Player.MediaFileErrorCode.MediaPlayerError);
                        }
                    } break;
                case "MEDIAEXCEPTION":
                    {
                        var msg = (string)obj;
                        if (msg == "READYTOPLAYFAIL")
                        {
                            var switcher = VideoSwitcher;
                            if (switcher != null)
                            {
                                switcher.MediaDisp.player.SetErrorCode(Ralvidor.Media.Player.MediaFileErrorCode.MediaPlayerError);
                            }
                        }
                        else
                        {
                            // Other media exception messages go to the base handler unchanged.
                            base.ExerciseCallBackFunc(Command, obj);
                        }
                    } break;
                case "SETPOSITION":// OK! End
                    {
                        // obj must be a boxed int or this cast throws. Only -1 triggers
                        // PlaybackEnd; other positions are ignored and not passed to the base
                        // handler.
                        if ((int)obj == -1)
                        {
                            //PlaybackComplete
                            var switcher = VideoSwitcher;
                            (switcher?.MediaDisp.player as MFMVideoPlayer)?.PlaybackEnd();
                        }
                    }
                    break;
                case "RESOURCELOST":
                    {
                        // Send runs on SyncContext and waits until it finishes. It stops the
                        // player's timer and sets FileStopped, marks the media error, then asks
                        // bfbMan to set up the media player control for this presenter again.
                        SyncContext.Send((a) =>
                        {
                            ((VideoSwitcher?.MediaDisp.player) as MFMVideoPlayer)?.Stop();
                            VideoSwitcher?.MediaDisp.player.SetErrorCode(Ralvidor.Media.Player.MediaFileErrorCode.MediaPlayerError);
                            
                            bfbMan.SetupMediaPlayerControl(this);
                        }, null);
                    }break;
                // Commands not handled above go to the base handler.
                default: base.ExerciseCallBackFunc(Command, obj); break;
            }
        }

        /// <summary>
        /// Получить плеер, ассоциированный с контрелом проигрывания презентера.
        /// </summary>
        /// <returns>Интерфейс плеера.</returns>
        public override Media.MediaPlayerDispatcher GetMediaDispatcher()
        {
            // Has audio
            var audioSwitcher = GetSwitcher(MediaSwitcherType.Video) as MediaAudioSwitcher;
            // CreateSwitchers here adds only a Video switcher, so the lookup uses that type.
            // MediaVideoSwitcher derives from MediaAudioSwitcher, so the cast succeeds.
            if (audioSwitcher != null)
            {
                return audioSwitcher.MediaDisp;
            }

            return null;
        }
    }
}
