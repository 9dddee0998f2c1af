/*
 * Plays one media file as a segment of a longer timeline. Open builds the decoder and wraps its
 * video and audio streams as sources that re-raise each decoded frame. It also places the segment
 * at StartPosition, with EndPosition one file length later, both in milliseconds. Decoder
 * callbacks turn timestamps into percentage progress events. While a session clock is set, GetTime
 * reports that clock's time measured from the segment start.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Timers;

using NLog;
using FFmpegWrapper;

using MediaLibraryContracts;

namespace MediaLibrary
{
    public class MediaSegment : IMediaSegment, IReferenceClock
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public string FileName
        {
            get
            {
                string name = "";
                if (demuxerDecoder != null)
                {
                    name = demuxerDecoder.FileName;
                }
                return name;
            }
        }

        /// <summary>
        /// Null until Open. FileName, GetPosition, SetPosition, GetDuration, Stop and Close check
        /// for null, but Start, Pause and Resume do not, so they need Open first.
        /// </summary>
        AvDemuxerDecoder demuxerDecoder = null;

        /// <summary>
        /// The context always reports BGRA and takes only the width and height from the codec
        /// parameters.
        /// </summary>
        class VideoStreamSourceEx : IMediaSourceEx<VideoContext>
        {
            public VideoContext Context { get; private set; }

            public event EventHandler<MediaFrameEventArgs> FrameReceived;
            public void OnFrameReceived(MediaFrameEventArgs args)
            {
                if (FrameReceived != null)
                    FrameReceived(this, args);
            }

            public VideoStreamSourceEx(VideoCodecParams VideoParams)
            {
                Context = new VideoContext()
                {
                    Height = VideoParams.Height,
                    Width = VideoParams.Width,
                    Format = PixelFmt.BGRA
                };
            }
        }

        /// <summary>
        /// Null before Open and for a file with no video stream; AudioSource follows the same rule.
        /// </summary>
        public IMediaSourceEx<VideoContext> VideoSource { get { return videoStream; } }

        class AudioStreamSourceEx : IMediaSourceEx<AudioContext>
        {
            public AudioContext Context { get; private set; }

            public event EventHandler<MediaFrameEventArgs> FrameReceived;
            public void OnFrameReceived(MediaFrameEventArgs args)
            {
                if (FrameReceived != null)
                    FrameReceived(this, args);
            }

            public AudioStreamSourceEx(AudioCodecParams AudioParams)
            {
                Context = new AudioContext()
                {
                    Format = MediaLibrary.Common.FFMpegLibrary.Converters.GetSampleFormat(AudioParams.Format),
                    Channels = AudioParams.Channels,
                    SampleRate = AudioParams.SampleRate
                };
            }
        }

        VideoStreamSourceEx videoStream;

        public IMediaSourceEx<AudioContext> AudioSource { get { return audioStream; } }

        AudioStreamSourceEx audioStream;
        IReferenceClock SyncClock;
        volatile bool SessionMode;
        /// <summary>
        /// Last percent raised by the decoder progress handler, which fires only when the whole
        /// percent changes; the per-frame path ignores it.
        /// </summary>
        int progress;
        TimeSpan FileDuration;
        private object locker = new object();

        public MediaSegment()
        {

        }

        /// <summary>
        /// Stays -1 until Open or GetDuration sets it. While it is not positive, progress reports
        /// 0, and SetSegmentBounds(1000) with no duration gives EndPosition 999.
        /// </summary>
        double FileDurationMilliseconds = -1;

        /// <summary>
        /// Milliseconds on the clock's timeline, since EndPosition adds the file length in
        /// milliseconds and GetTime subtracts StartPosition from the clock's time.
        /// </summary>
        public long StartPosition { get; set; }
        public long EndPosition { get; set; }

        /// <summary>
        /// Returns -1 outside a session, without a clock, or before the segment starts. With
        /// StartPosition 10000, a clock time of 15000 gives 5000 and 9000 gives -1.
        /// </summary>
        public long GetTime() //Request synchronisation mastertime relative to this segment
        {
            if (SessionMode)
            {
                // Read once into a local so a concurrent ResetSession cannot null it between the
                // check and the call.
                var clock = SyncClock;
                if (clock != null)
                {
                    var globalTime = clock.GetTime();

                    if (globalTime >= StartPosition)
                        return globalTime - StartPosition;
                }
            }

            return -1;
        }

        public void SetSegmentBounds(long Start, long Duration = 0)
        {
            StartPosition = Start;
            
            // A zero or negative Duration falls back to the file length; for example, Start 2000
            // with a 30 s file gives EndPosition 32000.
            if (Duration > 0) //Duration is given
                EndPosition = StartPosition + Duration;
            else //or duration unknown
                EndPosition = StartPosition + (long)FileDurationMilliseconds;
        }

        public void SetSession(IReferenceClock SyncClock)
        {
            this.SyncClock = SyncClock;
            SessionMode = true;
        }

        public void ResetSession()
        {
            SessionMode = false;
            SyncClock = null;
        }

        public void Open(string fileName, long startPosition = 0)
        {
            logger.Debug("Open file " + fileName + " " + startPosition);
            demuxerDecoder = new AvDemuxerDecoder();

            demuxerDecoder.Open(fileName, this);
            FileDuration = GetDuration();
            FileDurationMilliseconds = FileDuration.TotalMilliseconds;
            var videoParams = demuxerDecoder.GetVideoParams();
            if (videoParams != null)
            {
                videoStream = new VideoStreamSourceEx(videoParams);
                demuxerDecoder.FrameDecoded += VideoPlayer_FrameDecoded;
            }

            var audioParams = demuxerDecoder.GetAudioParams();
            if (audioParams != null)
            {
                audioStream = new AudioStreamSourceEx(audioParams);
                demuxerDecoder.AudioFrameDecoded += VideoPlayer_AudioFrameDecoded;
            }

            var length = demuxerDecoder.GetDuration();
            // A negative length is clamped to 0 and overrides the duration read by GetDuration
            // above, so progress for such a file stays 0.
            length = length < 0 ? 0 : length;

            // The decoder reports seconds, so 12.5 becomes 12500 ms, and a segment opened at 60000
            // ends at 72500.
            FileDuration = TimeSpan.FromSeconds(length);
            FileDurationMilliseconds = FileDuration.TotalMilliseconds;
            StartPosition = startPosition;
            EndPosition = StartPosition + (long)FileDurationMilliseconds;
            logger.Debug("File StartTime = {0}, EndTime = {1}", StartPosition, EndPosition); 

            // The progress handler is attached only after the duration it divides by is known.
            demuxerDecoder.StatusChanged += DemuxerDecoder_StatusChanged;
            demuxerDecoder.ProgressChanged += DemuxerDecoder_ProgressChanged;
        }

        private void DemuxerDecoder_ProgressChanged(object sender, long ts)
        {
            // The percent is truncated and not clamped: ts 6250 of a 12500 ms file gives 50, and a
            // ts past the end gives more than 100.
            var progress = FileDurationMilliseconds > 0 ? (int)(ts * 100d / FileDurationMilliseconds) : 0;
            if (progress != this.progress)
            {
                this.progress = progress;
                var span = TimeSpan.FromMilliseconds(ts);
                OnProgressChanged(progress, span);
            }
        }

        bool OutOfRange;
        private void DemuxerDecoder_StatusChanged(object sender, string Status)
        {
            if (Status == "LeftBound"
                || Status == "RightBound")
            {
                OutOfRange = true;
            }
            else if (Status == "InBound")
            {
                OutOfRange = false;
            }
        }

        private void SyncClock_PositionChanged(long Position)
        {
            var Pos = Position / 1000 - StartPosition;
            

            if (demuxerDecoder != null)
                demuxerDecoder.SetPosition(Pos);
        }

        /// <summary>
        /// Video frame delivery is serialized by locker. Progress is then raised for every frame,
        /// even when the percent is unchanged, taking the frame's Timestamp as milliseconds.
        /// </summary>
        private void VideoPlayer_FrameDecoded(IntPtr Ptr, int Size, int Width, int Height, long Number, long Pts, int Flag)
        {
            var avFrame = (MediaFrame)Marshal.PtrToStructure(Ptr, typeof(MediaFrame));
            lock (locker)
            {
                videoStream.OnFrameReceived(new MediaFrameEventArgs(avFrame));
            }

            long position = avFrame.Timestamp;
            var progress = FileDurationMilliseconds > 0 ? (int)(position * 100d / FileDurationMilliseconds) : 0;
            var time = TimeSpan.FromMilliseconds(position);

            OnProgressChanged(progress, time);
        }

        private void VideoPlayer_AudioFrameDecoded(IntPtr Ptr, int Size, long Pts)
        {
            var avFrame = (MediaFrame)Marshal.PtrToStructure(Ptr, typeof(MediaFrame));
            audioStream.OnFrameReceived(new MediaFrameEventArgs(avFrame));
        }

        public void SetSpeed(double Speed)
        {
            
        }

        public long GetPosition()
        {
            long position = -1;
            if (demuxerDecoder != null)
            {
                position = demuxerDecoder.GetPosition();
            }
            return position;
        }

        public void SetPosition(double pos, bool toKeyFrame = false)
        {
            var newPos = StartPosition;
            // pos is truncated and passed as is, without an offset for StartPosition, so 1500.9
            // becomes 1500.
            if (demuxerDecoder != null)
                demuxerDecoder.SetPosition((long)pos);
        }
  
        /// <summary>
        /// The cached length changes only when the decoder reports a positive value; otherwise the
        /// last value is returned, which is zero before any length is known.
        /// </summary>
        public TimeSpan GetDuration()
        {
            if (demuxerDecoder != null)
            {
                var length = demuxerDecoder.GetDuration();

                if (length > 0)
                {
                    FileDuration = TimeSpan.FromSeconds(length);
                    FileDurationMilliseconds = FileDuration.TotalMilliseconds;
                }
            }
            return FileDuration;
        }

        public void Start(bool Paused = false)
        {
            logger.Trace("Start(" + Paused + ")");
            demuxerDecoder.Play(Paused);
        }

        public void Pause()
        {
            logger.Trace("Pause()");
            demuxerDecoder.Pause();
        }

        public void Resume()
        {
            logger.Trace("Resume()");
            demuxerDecoder.Play();
        }

        public void Stop()
        {
            logger.Trace("Stop()");
            if (demuxerDecoder != null)
                demuxerDecoder.Stop();
        }

        /// <summary>
        /// Frame handlers are detached before the decoder closes. The status and progress handlers
        /// stay attached, and the decoder reference is kept.
        /// </summary>
        public void Close()
        {
            logger.Trace("Close()");

            if (demuxerDecoder != null)
            {
                demuxerDecoder.FrameDecoded -= VideoPlayer_FrameDecoded;
                demuxerDecoder.AudioFrameDecoded -= VideoPlayer_AudioFrameDecoded;
                demuxerDecoder.Close();
            }
        }

        public event EventHandler<MediaPlayerProgressEventArgs> ProgressChanged;

        /// <summary>
        /// The sender is this segment, and CurrentTime is not offset by StartPosition.
        /// </summary>
        void OnProgressChanged(int Progress, TimeSpan Time)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, new MediaPlayerProgressEventArgs
                {
                    Progress = Progress, CurrentTime = Time
                });
        }

        public event Action<object[]> StatusChanged;
    }
}
