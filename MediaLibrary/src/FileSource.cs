/*
 * Plays a media file through an FFmpeg-backed player, pushing decoded video frames to
 * FrameReceived subscribers and decoded audio samples to an audio renderer. Open reads the stream
 * parameters and, when there is video, subscribes to frame decoding and starts a grabber thread;
 * when there is audio, it wires the audio callback straight to the renderer. The decoder callback
 * and the grabber thread take turns through two auto-reset events, so each frame is published,
 * reported as progress and paced by its timestamp before decoding goes on. Playback controls pass
 * through to the player, and Close stops the grabber, unhooks the callbacks and releases the
 * player and the unmanaged buffer.
 */
using FFmpegWrapper;
using static MediaLibrary.Common.FFMpegLibrary;
using MediaLibrary.Renderers.Audio;
using MediaLibraryContracts;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace MediaLibrary
{
    public class FileSource : IMediaSource
    {
        public event EventHandler<MediaLibraryContracts.MediaPlayerProgressEventArgs> ProgressChanged;

        public MediaContext Info { get; set; }
        public string FileName { get; private set; }

        private nint AudioBuffer = IntPtr.Zero;
        private int AudioBufferSize = 640;

        private FFmpegVideoPlayer VideoPlayer;
        private TimeSpan FileDuration;

        private VideoCodecParams VideoParams;

        /// <summary>
        /// Set by the grabber once it has published a frame; the decoder callback blocks on it.
        /// </summary>
        private AutoResetEvent DecoderSync = new AutoResetEvent(false);
        /// <summary>
        /// Set by the decoder callback when CurrentFrame holds a new frame, and by Close to wake
        /// the grabber.
        /// </summary>
        private AutoResetEvent GrabberSync = new AutoResetEvent(false);

        private object SyncObj = new object();

        private AudioCodecParams AudioParams;

        /// <summary>
        /// Written by the decoder callback and read by the grabber thread; the two events order
        /// those accesses.
        /// </summary>
        private __VideoFrame CurrentFrame;

        private System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

        private Thread thread;
        private Thread AudioThread = null;

        /// <summary>
        /// Volatile so the grabber thread sees the value that Close sets from another thread.
        /// </summary>
        private volatile bool AbortGrabber = false;

        /// <summary>
        /// Multiplies the timestamp gap between frames when pacing; at 1, frames play at their
        /// stamped rate.
        /// </summary>
        private double Speed = 1;

        /// <summary>
        /// Stays -1 until GetDuration reads a positive duration; progress is reported as 0 for files
        /// with no known length.
        /// </summary>
        private double FileDurationMilliseconds = -1;

        private long Delay = 0;

        private AudioRendererBase AudioRenderer;

        public event EventHandler<__AVFrameEventArgs> FrameReceived;

        System.IO.FileStream stream;
        int progress;

        /// <summary>
        /// The unmanaged audio buffer is allocated here and is freed in Close.
        /// </summary>
        public FileSource(string FileName)
        {
            VideoPlayer = new FFmpegVideoPlayer();

            this.FileName = FileName;
            AudioBuffer = Marshal.AllocHGlobal(AudioBufferSize);
        }

        private void OnProgressChanged(int Progress, TimeSpan Time)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, new MediaLibraryContracts.MediaPlayerProgressEventArgs() { Progress = Progress, CurrentTime = Time });
        }

        public void Open()
        {
            VideoPlayer.Open(FileName);

            VideoParams = VideoPlayer.GetVideoParams();

            if (VideoParams != null)
            {
                Info = new VideoContext() { Width = VideoParams.Width, Height = VideoParams.Height };
                // Open only calls this when a video stream exists, so an audio-only file reports
                // progress 0 unless GetDuration is called directly.
                FileDuration = GetDuration();

                VideoPlayer.FrameDecoded += VideoPlayer_FrameDecoded;

                // Placeholder frame; the grabber waits for the first decoded frame before it reads
                // CurrentFrame.
                CurrentFrame = new __VideoFrame() { Bitmap = new Bitmap(VideoParams.Width, VideoParams.Height), Timestamp = 0 };
                // The grabber starts out blocked on GrabberSync until the first frame is decoded
                // or Close runs.
                thread = new Thread(GrabberThread);

                thread.Start();
            }

            AudioParams = VideoPlayer.GetAudioParams();

            if (AudioParams != null)
            {
                //действия с аудио

                AudioContext audioInfo = new AudioContext();
                audioInfo.Format = Converters.GetSampleFormat(AudioParams.Format);
                audioInfo.Channels = AudioParams.Channels;
                audioInfo.SampleRate = AudioParams.SampleRate;

                AudioRenderer = new AudioRenderer(audioInfo);

                VideoPlayer.AudioFrameDecoded += VideoPlayer_AudioFrameDecoded;
            }
        }

        /// <summary>
        /// Hands each decoded audio buffer straight to the renderer on the callback's thread.
        /// </summary>
        void VideoPlayer_AudioFrameDecoded(IntPtr Ptr, int Size, long Pts)
        {
            AudioRenderer.AddSample(Ptr, Size);
        }

        private void VideoPlayer_FrameDecoded(nint Ptr, int Size, int Width, int Height, long Number, long Pts, int Flag)
        {
            var TimeStamp = DateTime.Now;

            // The bitmap wraps the decoder's pixel memory, with Size as the stride, and does not
            // copy it.
            CurrentFrame = new __VideoFrame() { Bitmap = new Bitmap(Width, Height, Size, PixelFormat.Format24bppRgb, Ptr), Time = TimeStamp, Timestamp = Pts };

            // Wakes the grabber, then keeps this callback from returning until the grabber has
            // raised FrameReceived and progress for this frame.
            GrabberSync.Set();
            DecoderSync.WaitOne();
        }

        private void GrabberThread()
        {
            // Waits for the first decoded frame. If Close comes first, it has already set
            // AbortGrabber, so the loop is skipped.
            GrabberSync.WaitOne();

            int sleepTime = 1;
            long lastFrameTime = CurrentFrame.Timestamp;

            while (!AbortGrabber)
            {
                sw.Restart();

                OnFrameReceived(CurrentFrame);

                long currentPos = CurrentFrame.Timestamp;

                // Treats timestamps as milliseconds: for a 120 s file (120000 ms), a frame at
                // 30000 gives 3000000 / 120000 = 25.
                int p = FileDurationMilliseconds > 0 ? (int)((currentPos * 100) / FileDurationMilliseconds) : 0;

                progress = p;
                OnProgressChanged(progress, TimeSpan.FromMilliseconds((double)currentPos));

                // Releases the decoder for the next frame and waits for it; Close also wakes this
                // wait, which is why the flag is checked after it.
                DecoderSync.Set();
                GrabberSync.WaitOne();

                if (AbortGrabber)
                    break;

                // Frames stamped 1000 and 1040, with Speed 1 and 5 ms spent publishing, give 40 -
                // 5 = 35 ms of sleep.
                long frameDelay = (long)((CurrentFrame.Timestamp - lastFrameTime) * Speed);

                lastFrameTime = CurrentFrame.Timestamp;
                long processTime = sw.ElapsedMilliseconds;
                sleepTime = (int)frameDelay - (int)processTime;

                // A zero or negative wait (publishing took too long, or timestamps went backwards)
                // and a gap over one second both fall back to 1 ms.
                if (sleepTime <= 0 || sleepTime > 1000)
                    sleepTime = 1;

                if (AbortGrabber)
                    break;

                Thread.Sleep(sleepTime);
            }

            // Releases a decoder callback that may still be blocked on DecoderSync, so it does not
            // stay blocked after the grabber exits.
            DecoderSync.Set();
        }

        public void SetSpeed(int direction)
        {
        }

        public long GetPosition()
        {
            return VideoPlayer.GetPosition();
        }

        public long ReturnToKeyFrame()
        {
            return VideoPlayer.ReturnToKeyFrame();
        }

        public void GoToFirst()
        {
            VideoPlayer.SetPosition(0);
        }//в начало

        public void SetPosition(double Position, bool ToKeyFrame = false)
        {
            // The cast drops any fractional part of Position.
            VideoPlayer.SetPosition((long)Position, ToKeyFrame);
        }

        public void GoToNext()
        {
            VideoPlayer.Next();
        }//вперед

        public void GoToPrev()
        {
            VideoPlayer.Prev();
        }//назад

        public TimeSpan GetDuration()
        {
            // The value is read as seconds; a non-positive result leaves FileDuration and
            // FileDurationMilliseconds as they were.
            double d = VideoPlayer.GetDuration();
            if (d > 0)
            {
                FileDuration = TimeSpan.FromSeconds(d);
                FileDurationMilliseconds = FileDuration.TotalMilliseconds;
            }

            return FileDuration;
        }

        private void OnFrameReceived(__VideoFrame frame)
        {
            if (FrameReceived != null)
                FrameReceived(this, new __AVFrameEventArgs(frame));
        }

        public void Start()
        {
            VideoPlayer.Play();
        }

        public void Pause()
        {
            VideoPlayer.Pause();
        }

        public void Resume()
        {
            VideoPlayer.Play();
        }

        public void Stop()
        {
            VideoPlayer.Stop();
        }

        public void Close()
        {
            // The flag is set before the grabber is woken, so it exits rather than publishing
            // again, and the join completes before the callbacks are removed and the player
            // closed.
            AbortGrabber = true;
            GrabberSync.Set();

            // Null when the file had no video stream, or after an earlier Close.
            if (thread != null)
            {
                thread.Join();
                thread = null;
            }

            VideoPlayer.FrameDecoded -= VideoPlayer_FrameDecoded;
            VideoPlayer.AudioFrameDecoded -= VideoPlayer_AudioFrameDecoded;
            VideoPlayer.Close();

            Marshal.FreeHGlobal(AudioBuffer);
            AudioBuffer = IntPtr.Zero;
        }

        public void WriteData(IntPtr Ptr, int Size)
        {
            byte[] buffer = new byte[Size];
            Marshal.Copy(Ptr, buffer, 0, Size);

            file.Write(buffer, 0, Size);
        }

        private System.IO.FileStream file;
        int count = 0;

        string path = @"D:\TestVideo\TEST_BMP";
        private void SaveBitmap(Bitmap bmp, long time)
        {
            if (bmp != null)
            {
                string fileName = string.Format("File_{0}_{1}.png", count, time);

                string path2 = System.IO.Path.Combine(path, fileName);

                bmp.Save(path2, ImageFormat.Png);
                count++;
            }
        }
    }
}
