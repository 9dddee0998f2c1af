/*
 * Runs a playback clock on a background thread that turns Stopwatch ticks into a millisecond
 * position scaled by a speed factor. It publishes that position to the bound session, and play and
 * pause toggle the registered media segments in step with it. Start launches the worker, DoPlay
 * and DoPause open and close the eventReset gate the worker parks on, and SetTimePosition moves
 * the clock and raises a restart flag so the worker rebases its tick origin. Stop signals
 * eventBreak, releases the gate and waits for eventComplete, and Destroy stops before disposing
 * the events. Init must run before Start, and the constructor does this.
 */
namespace Ralvidor.EEG9
{
    using System.Threading;
    using System.Diagnostics;
    using MediaLibraryContracts;
    using Ralvidor.CommonData;
    using System.Collections.Generic;

    /// <summary>
    /// Provides an audio and video time control and synchronization with EEG datastream
    /// for special member of BiocontrolHistory.
    /// </summary>
    internal class MediaTimeController : IReferenceClock
    {
        private bool DebugMode = false;
        /// <summary>
        /// Measures real time since the worker's last rebase; after Init only the worker thread
        /// resets or restarts it.
        /// </summary>
        private Stopwatch stopwatch;

        /// <summary>
        /// Straight Milliseconds Playback Time, competetived with *speedFactor* system
        /// It represents video, audio positions and BiocontrolHistory work cloock too.
        /// </summary>
        public long StraightMilliseconds
        {
            get { return straightms; }
        }
        /// <summary>
        /// Current position in milliseconds, written by the worker on each playing pass and by
        /// SetTimePosition.
        /// </summary>
        private long straightms;
        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IReferenceClock
        /// reference; it returns the same value as StraightMilliseconds.
        /// </summary>
        long IReferenceClock.GetTime()
        {
            return straightms;
        }

        /// <summary>
        /// Every access to this list holds a lock on segmentoperation_, so adds and removes cannot
        /// disturb the iterations in SetTimePosition and SwitchSegments.
        /// </summary>
        private readonly List<IMediaSegment> MediaSegments = new List<IMediaSegment>();
        private readonly object segmentoperation_ = new object();

        /// <summary>
        /// Test if this object still in run state.
        /// </summary>
        public bool IsRunning { get { return running; } }

        /// <summary>
        /// When false, UpdateMediaGlobalOffsets writes nothing to the session, but the clock itself
        /// keeps advancing.
        /// </summary>
        public bool UpdateMediaGlobalOffsetsEnabled = true;

        /// <summary>
        /// Gate for the worker: when set, it lets the worker pass, and when reset, it parks a
        /// paused or restarting worker; Stop sets it so a parked worker can reach its exit check.
        /// </summary>
        private ManualResetEvent eventReset;
        /// <summary>
        /// Signalled by Stop; the worker polls it without waiting at the end of each pass.
        /// </summary>
        private ManualResetEvent eventBreak;

        private ManualResetEvent eventComplete;

        /// <summary>
        /// Changed only by DoPlay while not playing, so the worker picks up the new value when it
        /// rebases after leaving the gate.
        /// </summary>
        private double speedFactor = 1.0;

        private CheckPointAction DoCheckPointAction;

        /// <summary>
        /// Constructs this object.
        /// </summary>
        /// <param name="DoCheckPointAction"></param>
        public MediaTimeController(MediaManager MediaMan = null, CheckPointAction DoCheckPointAction = null)
        {
            Init(MediaMan, DoCheckPointAction);
        }

        internal void Init(MediaManager MediaMan, CheckPointAction DoCheckPointAction)
        {
            this.MediaMan = MediaMan;

            stopwatch = new Stopwatch();

            eventReset = new ManualResetEvent(false);
            eventComplete = new ManualResetEvent(false);
            eventBreak = new ManualResetEvent(false);

            this.DoCheckPointAction = DoCheckPointAction;

            // A new clock starts paused; DoPlay must open the gate before time advances.
            playing = false;
        }

        /// <summary>
        /// Remove all objects and stop time.
        /// </summary>
        public void Destroy()
        {
            // Stop comes first so that the worker has left its waits before the events it uses are
            // disposed.
            Stop();

            if (eventReset != null)
            {
                eventReset.Dispose();
            }
            if (eventComplete != null)
            {
                eventComplete.Dispose();
            }
            if (eventBreak != null)
            {
                eventBreak.Dispose();
            }
        }

        /// <summary>
        /// Return if time is currently flow now.
        /// </summary>
        public bool IsPlaying
        {
            get { return playing; }
        }

        bool playing;
        /// <summary>
        /// Volatile because the worker reads it on its own thread; it is cleared only after the
        /// worker has rebased.
        /// </summary>
        volatile bool restart;

        /// <summary>
        /// True while the worker is parked, or about to park, at the gate; DoPause polls it to
        /// learn that the clock has stopped advancing.
        /// </summary>
        volatile bool Paused;

        /// <summary>
        /// When not playing, the worker parks until DoPlay; when playing, the worker passes the
        /// gate at once and continues from the new position.
        /// </summary>
        private void Restart()
        {
            if (!running)
            {
                Start();
            }

            restart = true;
        }

        bool running;
        MediaManager MediaMan;
        Thread mainthread;

        /// <summary>
        /// Starts time control.
        /// </summary>
        public void Start()
        {
            if (running)
                return;

            // Clears all three events so that signals left by a previous Stop do not release or
            // end the new worker at once.
            eventReset.Reset();
            eventComplete.Reset();
            eventBreak.Reset();

            mainthread = new Thread(() =>
            {
                stopwatch.Reset();
                stopwatch.Start();

                // basetick is the tick value for straightms at the last rebase, and adding elapsed
                // Stopwatch ticks to it gives the current tick position.
                long basetick = 0;
                long currentstopwatchtick = 0;

                do
                {
                    if (!playing || restart)
                    {
                        // Paused is raised before waiting so DoPause can see that the worker is no
                        // longer advancing.
                        Paused = true;
                        eventReset.WaitOne();

                        Paused = false;

                        // Rebase: real time restarts at zero and the current position is converted
                        // to ticks. If a seek left straightms at 5000, counting resumes from the
                        // tick value for 5000 ms.
                        stopwatch.Restart();

                        currentstopwatchtick = basetick = CommonProc.MillisecondsToStopWatchTicks(straightms, speedFactor);
                        UpdateMediaGlobalOffsets(straightms, currentstopwatchtick);
                        restart = false;
                    }

                    // Sleeping between passes keeps the loop from spinning, so the position
                    // updates once per pass.
                    Thread.Sleep(1);

                    // Checked after the sleep because DoPause or SetTimePosition may have run in
                    // the meantime.
                    if (playing && !restart)
                    {
                        long elap = stopwatch.ElapsedTicks;
                        currentstopwatchtick = basetick + elap;
                        straightms = CommonProc.StopWatchTicksToMilliseconds(currentstopwatchtick, speedFactor);

                        // A valid, positive session target works as a checkpoint. Once the clock
                        // passes it, the callback runs and the clock is rebased at the current
                        // position, so time spent in the callback does not count as playback.
                        if (MediaMan != null && MediaMan.BoundSession != null && MediaMan.BoundSession.Parameters.PlaybackStatus.Valid && MediaMan.BoundSession.Parameters.PlaybackStatus.TargetMilliseconds > 0)
                        {
                            long tgms = MediaMan.BoundSession.Parameters.PlaybackStatus.TargetMilliseconds;
                            if (straightms > MediaMan.BoundSession.Parameters.PlaybackStatus.TargetMilliseconds)
                            {
                                if (DoCheckPointAction != null)
                                {
                                    bool bres = DoCheckPointAction();

                                    stopwatch.Restart();
                                    currentstopwatchtick = basetick = CommonProc.MillisecondsToStopWatchTicks(straightms, speedFactor);
                                }
                            }
                        }

                        // Checked again because the callback or another thread may have paused the
                        // clock or asked for a restart; in that case the offsets are published
                        // after the next rebase.
                        if (playing && !restart)
                        {
                            UpdateMediaGlobalOffsets(straightms, currentstopwatchtick);
                        }
                    }
                } while (!eventBreak.WaitOne(0, true));

                eventComplete.Set();
            }
            );
            mainthread.Start();

            running = true;
        }

        /// <summary>
        /// Stops time control.
        /// </summary>
        public void Stop()
        {
            // Setting eventReset releases a parked worker so that it reaches the eventBreak check.
            eventReset.Set();
            eventBreak.Set();
            if (mainthread != null)
            {
                // Waits in 100 ms slices and leaves once eventComplete is set or the thread has
                // ended.
                while (mainthread.IsAlive)
                {
                    WaitHandle[] mre = new WaitHandle[] { eventComplete };
                    if (WaitHandle.WaitAll(mre, 100, true))
                    {
                        break;
                    }
                }
            }
            running = false;
        }

        /// <summary>
        /// The expanded offset comes from the ticks and the speed, and the collapsed offset is
        /// derived from the expanded one; both are stored together with their millisecond and tick
        /// pair.
        /// </summary>
        private void UpdateMediaGlobalOffsets(long TimeMilliseconds, long StopWatchTicks)
        {
            if (MediaMan != null && MediaMan.BoundSession != null && UpdateMediaGlobalOffsetsEnabled)
            {
                Ralvidor.ObsaNor.Session bsession = MediaMan.BoundSession;
                long expand = bsession.GetPlaybackExpandedOffset(StopWatchTicks, speedFactor);
                long collapse = bsession.GetPlaybackCollapsedOffset(expand);
                bsession.Parameters.PlaybackStatus.SetCurrentMediaOffsets(expand, collapse);
                bsession.Parameters.PlaybackStatus.SetMediaStopWatchTicks(TimeMilliseconds, StopWatchTicks);
            }
        }

        /// <summary>
        /// Ignored while playing, so speedFactor changes only from a paused state. The factor and
        /// playing are set before the gate opens, so the woken worker rebases with them.
        /// </summary>
        public void DoPlay(double speedFactor)
        {
            if (!playing)
            {
                this.speedFactor = speedFactor;
                playing = true;
                eventReset.Set();
                SwitchSegments();
            }
        }

        /// <summary>
        /// If the worker is not already parked, the gate is closed so that it parks on its next
        /// pass. With WaitToComplete set, the call polls every 10 ms for up to 5 seconds until
        /// Paused is true.
        /// </summary>
        public void DoPause(bool WaitToComplete)
        {
            if (playing)
            {
                playing = false;
                SwitchSegments();

                if (!Paused)
                {
                    Paused = false;
                    eventReset.Reset();

                    if (WaitToComplete)
                    {
                        Stopwatch sw = new Stopwatch();
                        sw.Restart();
                        while (!Paused)
                        {
                            Thread.Sleep(10);
                            if (sw.ElapsedMilliseconds > 5000)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a media to timecontroller flow.
        /// </summary>
        /// <param name="segment"></param>
        public void AddSegment(IMediaSegment segment)
        {
            if (segment != null)
            {
                // The segment is bound before it is added and started outside the lock; Start
                // receives true when the clock is paused.
                segment.SetSession(this);
                lock (segmentoperation_)
                {
                    MediaSegments.Add(segment);
                }
                segment.Start(!playing);
            }
        }

        /// <summary>
        /// Removes a media from timecontroller flow.
        /// </summary>
        /// <param name="segment"></param>
        public void RemoveSegment(IMediaSegment segment)
        {
            if (segment != null)
            {
                // A segment that is not in the list is still unbound and stopped, because
                // List.Remove simply returns false.
                segment.ResetSession();
                lock (segmentoperation_)
                {
                    MediaSegments.Remove(segment);
                }
                segment.Stop();
            }
        }

        /// <summary>
        /// Sets playback time position.
        /// </summary>
        public void SetTimePosition(long TimeMilliseconds)
        {
            // Each segment is seeked to the position times 1000, so 5000 ms is passed as
            // 5,000,000.0. The matching tick value is recorded before Restart, which starts the
            // worker if needed.
            straightms = TimeMilliseconds;
            lock (segmentoperation_)
            {
                foreach (IMediaSegment msegm in MediaSegments)
                {
                    msegm.SetPosition(straightms * 1000.0, false);
                }
            }
            long stopwatchtick = CommonProc.MillisecondsToStopWatchTicks(straightms, speedFactor);
            if (MediaMan != null && MediaMan.BoundSession != null)
            {
                Ralvidor.ObsaNor.Session bsession = MediaMan.BoundSession;
                bsession.Parameters.PlaybackStatus.SetMediaStopWatchTicks(TimeMilliseconds, stopwatchtick);
            }

            Restart();
        }

        /// <summary>
        /// Called on both play and pause; a segment's Pause toggles it between paused and playing,
        /// so each call switches every segment in step with the clock.
        /// </summary>
        private void SwitchSegments()
        {
            lock (segmentoperation_)
            {
                foreach (IMediaSegment msegm in MediaSegments)
                {
                    msegm.Pause();
                }
            }
        }
    }
}
