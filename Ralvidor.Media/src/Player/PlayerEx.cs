using System;
using System.Timers;

namespace Ralvidor.Media.Player
{
    /// <summary>
    /// Base player with position polling, file selection and UI-thread event raising; subclasses
    /// supply the real time values and OpenFile.
    /// </summary>
    public class PlayerEx : Player
    {
        private System.Timers.Timer timer;
        double lastCurrentMilliseconds;
        float selectedVolume = 1;

        public PlayerEx()
        {
        }

        /// <summary>
        /// Overridden by concrete players; the base always reports zero and ignores writes.
        /// </summary>
        public virtual double CurrentMilliseconds { get { return 0; } set { } }
        public virtual double TotalMilliseconds { get { return 0; } }

        public double PreTotalMilliseconds { get; protected set; }

        public double PreCurrentProgress { get; set; }

        

        public virtual bool OpenFile(string fileName, long PreTotalMilliseconds, double PreCurrentMilliseconds, bool LoopEnabled, bool PositionTrackingEnabled)
        {
            return false;
        }

        /// <summary>
        /// Perform OpenFile for selected file
        /// </summary>
        public virtual void OpenSelected()
        {
            bool DebugMessages = this.DebugMessages;

            if (State == PlayerState.Selected)
            {
                Volume = selectedVolume;

                // Total length is passed as -1, position tracking is always on and looping always
                // off when opening a selected file.
                OpenFile(FileName, -1, PreCurrentProgress, false, true);
            }
        }

        /// <summary>
        /// Select file for later opening
        /// </summary>
        /// <param name="fileName">Name of the file</param>
        /// <returns>true if can proceed with file selected, false if not</returns>
        public bool SelectFile(string fileName, long PreTotalMilliseconds, bool LoopEnabled, bool PositionTrackingEnabled, float Volume)
        {
            SetErrorCode(MediaFileErrorCode.Selecting, null);

            // Any opened or playing file is closed before a new one is selected, so only one file
            // is held at a time.
            if ((State != PlayerState.Selected) && (State != PlayerState.Closed))
                Close();

            bool DebugMessages = this.DebugMessages;

            FileName = fileName;
            this.PreTotalMilliseconds = PreTotalMilliseconds;
            selectedVolume = Volume;
            // Stored progress is reset for every new selection.
            PreCurrentProgress = 0;


            if (string.IsNullOrWhiteSpace(FileName))
                return SetErrorCode (MediaFileErrorCode.NotSelected);

            if (!System.IO.File.Exists(FileName))
                return SetErrorCode (MediaFileErrorCode.FileDoesNotExist,  FileName);

            SetErrorCode(MediaFileErrorCode.OK);

            // State becomes Selected only after both the name and existence checks pass.
            this.State = PlayerState.Selected;

            return (ErrorCode == MediaFileErrorCode.OK);
        }

        #region Timer related routines

        /// <summary>
        /// Create position timer
        /// </summary>
        protected void CreateTimer()
        {
            // Aims for about 200 updates per file, clamped to 53..997 ms. A 60 s file gives 300
            // ms; a 5 s file gives 25 ms, raised to 53.
            int timerInterval = (int)(TotalMilliseconds / 200);
            if (timerInterval < 53) timerInterval = 53;
            if (timerInterval > 997) timerInterval = 997;

            timer = new System.Timers.Timer(timerInterval);
            timer.Elapsed += Timer_Elapsed;
            // Created disabled; StartTimer enables it when playback starts.
            timer.Enabled = false;
        }

        /// <summary>
        /// Start position timer
        /// </summary>
        protected void StartTimer()
        {
            if (timer != null)
                timer.Enabled = true;
        }

        protected void StopTimer()
        {
            if (timer != null)
                timer.Enabled = false;
        }

        protected void DestroyTimer()
        {
            if (timer != null)
            {
                timer.Enabled = false;
                // Handler is detached before Dispose so a late tick cannot reach a released
                // player.
                timer.Elapsed -= Timer_Elapsed;
                timer.Dispose();
                timer = null;
            }
        }

        protected void ResetTimeEvent()
        {
            // -1 never equals a real position, so the next tick always raises an update.
            lastCurrentMilliseconds = -1;
        }

        /// <summary>
        /// Runs on a thread-pool thread; events are raised only when the position actually moved.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (Valid)
            {

                double newCurrentMilliseconds = CurrentMilliseconds;
                if (newCurrentMilliseconds != lastCurrentMilliseconds)
                {
                    FirePositionChanged(PositionChangedMode.Update, true);
                    lastCurrentMilliseconds = newCurrentMilliseconds;
                }
            }
            else
                ResetTimeEvent();
        }

        #endregion
        #region Position Changes handling

        public event Action <PositionChangedMode, double> PositionChangedEvent;

        /// <summary>
        /// Fire player position changed event, which may be synchronized or not
        /// </summary>
        /// <param name="Mode">Position changed mode</param>
        /// <param name="Async">true, if event fired immediately, false if something is to be done first, and then event is fired</param>
        protected void FirePositionChanged(PositionChangedMode Mode, bool Async = true)
        {
            FirePositionChanged(Mode, CurrentMilliseconds, Async);
        }
        /// <summary>
        /// Fire player position changed event, which may be synchronized or not
        /// </summary>
        /// <param name="Mode">Position changed mode</param>
        /// <param name="position">New position in milliseconds</param>
        /// <param name="Async">true, if event fired immediately, false if something is to be done first, and then event is fired</param>
        protected void FirePositionChanged(PositionChangedMode Mode, double position, bool Async = true)
        {
            bool DebugMessages = this.DebugMessages;

            // With a captured context the handler runs synchronously on that thread through Send;
            // without one it runs on the caller's thread.
            if (Async && syncContext != null)
                syncContext.Send(_ =>
                {
                    PositionChangedEvent?.Invoke(Mode, position);
                }, null);
            else
                PositionChangedEvent?.Invoke(Mode, position);
        }

        #endregion

        #region PlaybackComplete event handling

        public event Action PlaybackCompleteEvent;

        protected void FirePlaybackComplete(bool Async = true)
        {
            bool DebugMessages = this.DebugMessages;

            if (Async && syncContext != null)
                syncContext.Send(_ =>
                {
                    PlaybackCompleteEvent?.Invoke();
                }, null);
            else
                PlaybackCompleteEvent?.Invoke();
        }

        #endregion
    }
}
