/*
 * Wraps an FFmpeg player for pull-style consumers. After Open, callers fetch video pictures
 * through IVideoStream and fill audio buffers through IAudioStream, while the transport methods
 * forward to the player. Open records the frame size and audio format, leaving VideoInfo or
 * AudioInfo null when the file has no such stream.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FFmpegWrapper;
using MediaLibraryContracts;

namespace MediaLibrary
{
    public class MediaPlayer : IVideoStream, IAudioStream
    {
        FFmpegVideoPlayerEx VideoPlayer;

        public string FileName { get; private set; }
        public VideoContext VideoInfo { get; private set; }
        public AudioContext AudioInfo { get; private set; }

        public MediaPlayer()
        {
            VideoPlayer = new FFmpegVideoPlayerEx();
        }

        public event EventHandler<MediaPlayerProgressEventArgs> ProgressChanged;

        private void OnProgressChanged(int Progress, TimeSpan Time)
        {
            var e = new MediaPlayerProgressEventArgs() { Progress = Progress, CurrentTime = Time };
            if (ProgressChanged !=  null)
                ProgressChanged(this, e);
        }

        public void Open(string FileName)
        {
            VideoPlayer.Open(FileName);

            VideoCodecParams videoParams = VideoPlayer.GetVideoParams();
            if (videoParams != null)
            {
                VideoInfo = new VideoContext() { Height = videoParams.Height, Width = videoParams.Width };
            }

            AudioCodecParams audioParams = VideoPlayer.GetAudioParams();
            if (audioParams != null)
            {
                AudioInfo = new AudioContext() { Channels = audioParams.Channels, SampleRate = audioParams.SampleRate };
            }
        }

        #region IMediaStream Members

        /// <summary>
        /// Returns the player's result code. bmp and delay are replaced only when the code is
        /// non-negative and a picture came back; otherwise callers keep their previous values.
        /// </summary>
        int IVideoStream.GetVideoSample(ref Bitmap bmp, ref int delay)
        {
            int result = 0;
            VideoPicture vp = null;

            result = VideoPlayer.GetVideoPicture(ref vp);
            if (result >= 0 && vp!= null)
            {
                delay = vp.delay;
                // Wraps the picture's pixel memory, with linesize as the stride, and does not copy
                // it.
                bmp = new Bitmap(vp.width, vp.height, vp.linesize, PixelFormat.Format24bppRgb, vp.bmp);
            }

            return result;
        }

        /// <summary>
        /// Hands the caller's buffer and size to the player's audio callback and always returns 0,
        /// whatever the callback did.
        /// </summary>
        int IAudioStream.GetAudioSample(IntPtr Ptr, int Size)
        {
            unsafe
            {
                VideoPlayer.audio_callback((byte*)Ptr, Size);
            }

            return 0;
        }

        #endregion

        #region IVideoPlayer Members

        public void Close()
        {
            VideoPlayer.Close();
        }

        public void Start()
        {
            VideoPlayer.Play();
        }

        public void Stop()
        {
            VideoPlayer.Stop();
        }

        public void Pause()
        {
            VideoPlayer.Pause();
        }

        public long GetPosition()
        {
            return -1;
        }

        public void SetPosition(double Position)
        {
        }

        public void GoToFirst()
        {
        }


        public void GoToLast()
        {
        }

        public void GoToNext()
        {
            VideoPlayer.Next();
        }

        public void GoToPrev()
        {
            VideoPlayer.Prev();
        }

        /// <summary>
        /// Forwards to the player's Resume rather than Play.
        /// </summary>
        public void StepMode()
        {
            VideoPlayer.Resume();
        }

        #endregion
    }
}
