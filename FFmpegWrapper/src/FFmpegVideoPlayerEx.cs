/*
 * Controls playback and paces video frames. Play starts a demux task and, when a video stream
 * exists, a video decode task; Close stops them, waits for them, then frees the FFmpeg contexts.
 * GetVideoPicture is the consumer side: under pictq_mutex it reads the current picture, works out
 * how long to show it from its pts and the frame timer, then pulses a waiting thread. Pause,
 * Resume and seeking only change flags and targets.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FFmpegWrapper
{
public partial class FFmpegVideoPlayerEx
{
  public void Close()
  {
    Debug.WriteLine("FFmpegVideoDecoder::Close()");
    // The demux and decode threads end before the contexts they use are freed.
    StopPlayerLoop();
    WaitForThreads();

    unsafe
    {
      avio_close(format_context->pb);
      av_free(rgb_frame);
      av_free(frame);
      avcodec_close(audio_codec_context);
      avcodec_close(video_codec_context);
      sws_freeContext(rgb_convert_context);
      avformat_free_context(format_context);
    }
  }

  public void Play()
  {
    // The Runing guard keeps a second Play from starting another pair of tasks.
    if (!Runing)
    {
      Debug.WriteLine("Play Begin");
      Runing = true;
      Pause0 = false;

      // Read Frame Thread
      Task.Factory.StartNew(DemuxThread);

      // Decode Frame Thread
      if (video_stream_index >= 0)
        Task.Factory.StartNew(VideoDecodeThread);
    }
  }

  public void Pause()
  {
    // This toggles, so a second Pause resumes playback; unlike Resume, it clears step.
    Pause0 = !Pause0;
    Debug.WriteLine("FFmpegVideoPlayer::stream_toggle_pause() " + Pause0);
    step = false;
  }

  public void Resume()
  {
    if (this.Pause0)
    {
      Pause0 = !Pause0;
      Debug.WriteLine("FFmpegVideoPlayer::stream_toggle_pause() " + Pause0);
    }
    step = true;
  }

  public VideoCodecParams GetVideoParams()
  {
    return VideoParams;
  }

  public AudioCodecParams GetAudioParams()
  {
    return AudioParams;
  }

  public long GetPosition()
  {
    return position;    // us
  }

  public double GetDuration()
  {
    double ret = -1;

    unsafe
    {
      if (format_context != null)
        ret = (format_context->duration)/1000000;
    }

    return ret;
  }

  public void Next()
  {
    Debug.WriteLine("FFmpegVideoPlayer::Next()");
    seek_req = true;
    seek_pos = seek_pos+10;
    // seek_pos is in seconds and seek_pos1 is in microseconds, so from 30, Next gives 40 and
    // 40000000.
    seek_pos1 = (long) (seek_pos * 1000000);
  }

  public void Prev()
  {
    seek_req = true;
    seek_pos = seek_pos-10;
    seek_pos1 = (long)(seek_pos * 1000000);
  }

  public Int32 GetVideoPicture(ref VideoPicture VideoPict)
  {
    double delay, ref_clock, diff;
    VideoPicture vp;
    int delay_ms;
    double sync_threshold2;
    int ret = 0;

    if (!Runing)
      return -1;

    lock (pictq_mutex)
    {  
      ref_clock = pictq.pts;

      long time = av_gettime();

      vp = pictq;
      delay = vp.pts - frame_last_pts; /* the pts from last time */

      // A gap outside the range (0, 1) seconds falls back to the last good delay; for example, pts
      // 1.04 after 1.00 gives a delay of 0.04.
      if (delay <= 0.0 || delay >= 1.0)
      {
        /* if incorrect delay, use previous one */
        delay = frame_last_delay;
      }

      /* save for next time */
      frame_last_delay = delay;
      frame_last_pts = vp.pts;

      /* update delay to follow master synchronisation source */
      if (av_sync_type != AV_SYNC_VIDEO_MASTER)
      {
        ref_clock = get_external_clock();
        diff = vp.pts - ref_clock;

        /* Skip or repeat the frame. Take delay into account */
        sync_threshold2 = delay > 0.01 ? delay : 0.01;

        if (Math.Abs(diff) < 10 /*AV_NOSYNC_THRESHOLD*/)
        {
          if (diff <= -sync_threshold2)
          {
            delay = 0;
          }
          else if (diff >= sync_threshold2)
          {
            delay = 2 * delay;
          }
        }
      }

      // frame_timer accumulates the time each frame is due. Subtracting the current time in
      // seconds (av_gettime is in microseconds) gives the remaining wait, which is floored at 10
      // ms and rounded, so 0.0234 s becomes 23 ms.
      frame_timer += delay;
      delay = frame_timer - (av_gettime() / 1000000.0);

      if (delay < 0.01)
        delay = 0.01;

      delay_ms = (int)(delay * 1000 + 0.5);

      pictq.delay = delay_ms;
      VideoPict = pictq;

      Monitor.Pulse(pictq_mutex);
    } // lock (pictq_mutex)

    return ret;
  }

  private void StopPlayerLoop()
  {
    Runing = false;
  }

  private void OnFrameDecoded(IntPtr frame, int size, int width, int height, long dts, long pts, int flag)
  {
    // Copying the event to a local means a handler removed on another thread between the check and
    // the call can't leave a null delegate.
    var handler = FrameDecoded;
    if (handler != null)
      handler(frame, size, width, height, dts, pts, flag);
  }

  private void OnAudioFrameDecoded(IntPtr frame, int size, long pts)
  {
    if (AudioFrameDecoded != null)
      AudioFrameDecoded(frame, size, pts);
  }

  private double get_audio_clock()
  {
    double pts;
    int n;

    unsafe
    {
      pts = audio_clock; /* maintained in the audio thread */
      // Bytes per second, counting two bytes per sample. Leftover buffered bytes are turned into
      // seconds and subtracted, so 17640 bytes at 2 channels and 44100 Hz takes 0.1 s off
      // audio_clock.
      n = 2 * audio_codec_context->channels * audio_codec_context->sample_rate;

      if (n != 0)
      {
        pts -= (double)(int)(audio_buf_size - audio_buf_index) / n;
      }
    }

    return pts;
  }

  private double get_external_clock()
  { 
    return av_gettime() / 1000000.0;
  }

  private void stream_toggle_pause()
  {
    this.Pause0 = !this.Pause0;
    Debug.WriteLine("FFmpegVideoPlayer::stream_toggle_pause() " + Pause0);
  }

  private void step_to_next_frame()
  {
    if (Pause0)
    {
      Pause0 = !Pause0;
      Debug.WriteLine("FFmpegVideoPlayer::stream_toggle_pause() " + Pause0);
    }
    
    step = true;
  }

  /// <summary>
  /// Returns samples_size unchanged in every sync mode.
  /// </summary>
  private unsafe int synchronize_audio(short* samples, int samples_size, double pts)
  {
    if (av_sync_type != AV_SYNC_AUDIO_MASTER)
    {
      av_gettime();
    }

    return samples_size;
  }
}
}
