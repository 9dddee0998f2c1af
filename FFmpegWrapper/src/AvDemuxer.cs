/*
 * Plays one media file on a background task and reports decoded video and audio frames, status
 * text and progress through events. Play starts DemuxThread on a task after stopping any earlier
 * one. Pause, Stop and SetPosition only change shared fields and signal WaitEvent so that a
 * waiting thread wakes. Stop blocks until the task ends, then resets the position and the clock
 * anchor that GetVideoDelay_ uses to time video frames.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Threading;
using FFmpegWrapper.AvEventArgs;
using MediaLibraryContracts;
using NLog;

namespace FFmpegWrapper
{
    namespace AvEventArgs
    {
        /// <summary>
        /// Frame handoff: a pointer to the data with its byte size, picture width and height,
        /// decode and presentation timestamps, and an int flag.
        /// </summary>
        public delegate void VideoFrameDecodedHandler(IntPtr frame, int size, int width, int height, long dts, long pts, int flag);
        public delegate void AudioFrameDecodedHandler(IntPtr frame, int size, long pts);
    }

    public partial class AvDemuxerDecoder
    {
        public event VideoFrameDecodedHandler FrameDecoded;
        public event AudioFrameDecodedHandler AudioFrameDecoded;
        public event Action<object, string> StatusChanged;
        public event Action<object, long> ProgressChanged;
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe private delegate int AvioInterruptCbDelegate(void* p0);

        /// <summary>
        /// Static, so every instance shares one handle; a default GCHandle reports IsAllocated as
        /// false.
        /// </summary>
        private static System.Runtime.InteropServices.GCHandle handle = new System.Runtime.InteropServices.GCHandle();
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        public string FileName
        {
            get { return this.fileName; }
            private set { this.fileName = value; }
        }
        private System.Diagnostics.Stopwatch sw;
        private VideoCodecParams VideoParams;
        private AudioCodecParams AudioParams;

        private SessionValueCounter sessionCounter;
        private string fileName;
        private int master_stream_index;
        private int audio_stream_index;
        unsafe private AVFrame* frame;
        unsafe private AVFrame* rgb_frame;
        unsafe private AVFormatContext* fmt_ctx;
        unsafe private SwsContext* convert_ctx;
        /// <summary>
        /// Volatile so that writes made by Play, Pause and Stop on one thread are seen promptly by
        /// another thread reading them without a lock.
        /// </summary>
        private volatile bool EOS;
        private volatile bool Paused;
        private volatile bool ShouldPlay;
        private long CurrentPosition;
        private long PrevPosition;
        private bool SeekRequired;
        private long SeekPosition;
        private Task demuxTask;
        private AutoResetEvent WaitEvent;
        private bool InterruptFlag;
        private IReferenceClock timer;
        private long SyncClockStartTime;
        private long VideoStreamStartTimestamp;

        /// <summary>
        /// Copying the delegate to a local before the null test means a handler removed on another
        /// thread between the test and the call cannot cause a NullReferenceException. The other
        /// raise and On methods use the same pattern.
        /// </summary>
        protected void raise_FrameDecoded(IntPtr value0, int value1, int value2, int value3, long value4, long value5, int value6)
        {
            VideoFrameDecodedHandler frameDecoded = FrameDecoded;
            if (frameDecoded != null)
            {
                frameDecoded(value0, value1, value2, value3, value4, value5, value6);
            }
        }

        protected void raise_AudioFrameDecoded(IntPtr value0, int value1, long value2)
        {
            AudioFrameDecodedHandler audioFrameDecoded = AudioFrameDecoded;
            if (audioFrameDecoded != null)
            {
                audioFrameDecoded(value0, value1, value2);
            }
        }

        protected void raise_StatusChanged(object value0, string value1)
        {
            Action<object, string> statusChanged = StatusChanged;
            if (statusChanged != null)
            {
                statusChanged(value0, value1);
            }
        }

        protected void raise_ProgressChanged(object value0, long value1)
        {
            Action<object, long> progressChanged = ProgressChanged;
            if (progressChanged != null)
            {
                progressChanged(value0, value1);
            }
        }

        /// <summary>
        /// Stop clears ShouldPlay, so after an earlier task is stopped the check below passes and a
        /// fresh task starts. With paused set to true, the new task starts with Paused already set.
        /// </summary>
        public void Play(bool paused)
        {
            logger.Trace("Play()");
            // demuxTask is not reset to null by Stop, so every later Play calls Stop again;
            // waiting on a finished task returns at once.
            if (demuxTask != null)
            {
                Stop();
            }
            if (!ShouldPlay)
            {
                SeekPosition = -1;
                logger.Debug("Play Begin");
                ShouldPlay = true;
                Paused = paused;
                demuxTask = Task.Factory.StartNew(new Action(DemuxThread));
            }
        }

        public void Play()
        {
            Play(false);
        }

        /// <summary>
        /// Toggles rather than sets, so a second call undoes the first. The Set wakes a thread
        /// blocked on WaitEvent so it can observe the new state.
        /// </summary>
        public void Pause()
        {
            logger.Trace("Pause()");
            Paused = !Paused;
            WaitEvent.Set();
        }
        /// <summary>
        /// ShouldPlay is cleared and WaitEvent signalled before Wait, so a task blocked on the
        /// event is woken before this thread waits on it. The resets run only after the task has
        /// ended, so it cannot overwrite them.
        /// </summary>
        public void Stop()
        {
            logger.Trace("Stop()");
            ShouldPlay = false;
            WaitEvent.Set();
            if (demuxTask != null)
            {
                demuxTask.Wait();
            }
            CurrentPosition =0;
            PrevPosition = 0;
            // -1 marks the clock anchor as unset, so the next GetVideoDelay_ call re-anchors on
            // its frame.
            VideoStreamStartTimestamp = -1;
            SyncClockStartTime = 0;
        }

        unsafe public double GetDuration()
        {
            logger.Trace("GetDuration()");
            AVFormatContext* context = fmt_ctx;
            double result = -1.0;
            if (context != null)
            {
                // The container duration is in microseconds, so 90,000,000 gives 90.0. Returns -1
                // when no file is open.
                result = context->duration / 1000000.0;
            }
            return result;
        }

        public long GetPosition()
        {
            logger.Trace("GetPosition()");
            return CurrentPosition;
        }

        public VideoCodecParams GetVideoParams()
        {
            return VideoParams;
        }

        public AudioCodecParams GetAudioParams()
        {
            return AudioParams;
        }

        /// <summary>
        /// Only one seek can be pending at a time: while SeekRequired is true, later calls are
        /// dropped, not queued. The target is stored before the flag is raised.
        /// </summary>
        public void SetPosition(long MilliSecTimstamp, bool SetToKeyFrame)
        {
            logger.Trace("SetPosition(" + MilliSecTimstamp + ")");
            if (!SeekRequired)
            {
                SeekPosition = MilliSecTimstamp;
                SeekRequired = true;
                logger.Trace("SeekRequired " + true);
                WaitEvent.Set();
            }
        }

        public void SetPosition(long MilliSecTimstamp)
        {
            SetPosition(MilliSecTimstamp, false);
        }
        
        private void OnFrameDecoded(IntPtr frame, int size, int width, int height, long dts, long pts, int flag)
        {
            VideoFrameDecodedHandler frameDecoded = FrameDecoded;
            if (frameDecoded != null)
            {
                frameDecoded(frame, size, width, height, dts, pts, flag);
            }
        }
        private void OnAudioFrameDecoded(IntPtr frame, int size, long pts)
        {
            AudioFrameDecodedHandler audioFrameDecoded = AudioFrameDecoded;
            if (audioFrameDecoded != null)
            {
                audioFrameDecoded(frame, size, pts);
            }
        }
        
        /// <summary>
        /// Returning 0 tells FFmpeg to continue the blocking I/O it is waiting on; a non-zero value
        /// would make it abort.
        /// </summary>
        unsafe private int AvInterruptCb(void* ctx)
        {
            return 0;
        }
        /// <summary>
        /// Unlike raise_StatusChanged, this passes the instance itself as the sender.
        /// </summary>
        private void OnStatusChanged(string status)
        {
            Action<object, string> statusChanged = StatusChanged;
            if (statusChanged != null)
            {
                statusChanged(this, status);
            }
        }
        private void OnProgressChanged(long timestamp)
        {
            Action<object, long> progressChanged = ProgressChanged;
            if (progressChanged != null)
            {
                progressChanged(this, timestamp);
            }
        }

        /// <summary>
        /// When VideoStreamStartTimestamp is -1, as Stop leaves it, the call stores the frame
        /// timestamp and the current clock time as the anchor and returns 0. Later calls return how
        /// far the frame lies ahead of the clock, in the clock's units. Example: anchored at
        /// timestamp 1000 and clock 5000, a frame at 1400 read at clock 5300 gives 5000 + (1400 -
        /// 1000 - 5300) = 100. A negative result means the frame is behind the clock.
        /// </summary>
        private long GetVideoDelay_(long FrameTimestamp)
        {
            long result = 0;
            long currMsecTime = timer.GetTime();
            long startTimestamp = VideoStreamStartTimestamp;
            if (startTimestamp == -1)
            {
                VideoStreamStartTimestamp = FrameTimestamp;
                SyncClockStartTime = currMsecTime;
            }
            else
            {
                result = SyncClockStartTime + (FrameTimestamp - startTimestamp - currMsecTime);
            }
            return result;
        }
    }
}
