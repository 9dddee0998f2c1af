/*
 * Runs the media library's jobs on small files made by ffmpeg. These cover playing a segment
 * through its video and audio sources and sinks, the file source, the pull-based player, seeking,
 * exporting frames to mp4, and trimming. Each test instance initialises its own factory in the
 * constructor and asserts success, then sets a plain SynchronizationContext on the test thread.
 * Frames come through FrameReceived handlers, so the tests wait on events with timeouts and then
 * check what the handlers collected. The 160x120 pattern at 10 frames a second fixes the expected
 * times, 100 ms apart, and a cyan pixel at (30, 30) is checked wherever a picture lands.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using FFmpegWrapper;
using MediaLibrary;
using MediaLibraryContracts;
using Xunit;

namespace Program.Tests.Media
{
  // The media jobs EEGStudio runs through MediaLibrary.dll, after its MediaFactory is set up:
  // play, export to mp4, trim.
  public class MediaJobTests
  {
    readonly IMediaFactory factory = new MediaFactory();

    public MediaJobTests()
    {
      Assert.True(factory.Init());
      SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
    }

    /// <summary>
    /// Makes a frame source sized to the 160x120 pattern in 32-bit ARGB, over one segment that
    /// names only the file.
    /// </summary>
    IVideoFrameSource Source(string file)
    {
      var source = factory.Create<IVideoFrameSource>();
      source.Init(true, new Rectangle(0, 0, 160, 120), PixelFormat.Format32bppArgb);
      source.AddSegments(new List<FileSegment> { new FileSegment { FileName = file } });
      return source;
    }

    [Fact]
    public void PlaysAFileAndHandsOnItsFramesAtTheirTimes()
    {
      string file = MediaFiles.MakeVideo(MediaFiles.NewFolder(), "play.mkv");
      IMediaSegment segment = new MediaSegment();
      segment.Open(file);
      // One second of video. A precision of 1 compares the values rounded to a tenth.
      Assert.Equal(1.0, segment.GetDuration().TotalSeconds, 1);

      var times = new List<long>();
      var done = new ManualResetEvent(false);
      int width = 0, blue = 0, red = 0;
      segment.VideoSource.FrameReceived += (s, e) =>
      {
        times.Add(e.Frame.Timestamp);
        width = e.Frame.width;
        // The test pattern is cyan at (30, 30); the frame is BGRA.
        int at = 30 * e.Frame.linesize[0] + 30 * 4;
        blue = System.Runtime.InteropServices.Marshal.ReadByte(e.Frame.data[0], at);
        red = System.Runtime.InteropServices.Marshal.ReadByte(e.Frame.data[0], at + 2);
        // Counting stops at ten frames, the whole one-second file.
        if (times.Count == 10)
          done.Set();
      };
      var watch = System.Diagnostics.Stopwatch.StartNew();
      segment.Start();
      Assert.True(done.WaitOne(5000), "frames: " + times.Count);
      segment.Stop();
      segment.Close();

      // Timestamps are in milliseconds, one frame every 100 ms.
      Assert.Equal(new long[] { 0, 100, 200, 300, 400, 500, 600, 700, 800, 900 }, times);
      Assert.Equal(160, width);
      Assert.True(blue > 150 && red < 100, blue + " " + red);
      // Ten frames whose last stamp is 900 ms cannot all arrive in under about 800 ms if playback
      // follows the stamps.
      Assert.True(watch.ElapsedMilliseconds >= 800, "paced by the frame times: " + watch.ElapsedMilliseconds);
    }

    [Fact]
    public void VideoSinkShowsThePlayedFramesInAWindow()
    {
      string file = MediaFiles.MakeVideo(MediaFiles.NewFolder(), "show.mkv");
      var form = new System.Windows.Forms.Form { ClientSize = new Size(160, 120), StartPosition = System.Windows.Forms.FormStartPosition.Manual, Location = new Point(0, 0) };
      form.Show();
      IMediaSegment segment = new MediaSegment();
      segment.Open(file);
      var sink = factory.Create<IVideoSink>();
      // The sink draws the source's frames into the form's window with GDI+.
      sink.Setup(segment.VideoSource, form.Handle, RenderMode.GDIPlus);
      sink.Start();
      segment.Start();
      // Under load the first frames may come late: look again until the picture is there (5 s at most).
      var shot = new Bitmap(1, 1);
      Color c = Color.Empty;
      // Each try pumps the form's messages so it can paint, waits 10 ms, then copies one screen
      // pixel. The loop ends on cyan or after 500 tries.
      for (int i = 0; i < 500 && !(c.R < 100 && c.G > 150 && c.B > 150); i++)
      {
        System.Windows.Forms.Application.DoEvents();
        Thread.Sleep(10);
        using (var g = Graphics.FromImage(shot))
          g.CopyFromScreen(form.PointToScreen(new Point(30, 30)), Point.Empty, new Size(1, 1));
        c = shot.GetPixel(0, 0);
      }
      segment.Stop();
      sink.Close();
      segment.Close();
      form.Close();
      // The test pattern is cyan at (30, 30).
      Assert.True(c.R < 100 && c.G > 150 && c.B > 150, c.ToString());
    }

    [Fact]
    public void AudioSinkQueuesOnlyTheSamplesOfEachFrame()
    {
      // Frames of 1000 samples, whose plane the decoder pads to 1024.
      string file = Path.Combine(MediaFiles.NewFolder(), "tone.mkv");
      // One second at 8000 Hz gives 8000 samples, in frames of 1000.
      MediaFiles.Run("ffmpeg", "-v error -y -f lavfi -i sine=frequency=440:duration=1:sample_rate=8000:samples_per_frame=1000 -c:a pcm_s16le \"" + file + "\"");
      IMediaSegment segment = new MediaSegment();
      segment.Open(file);
      var sink = new KeepingSink(segment.AudioSource);
      sink.Start();
      int samples = 0;
      var done = new ManualResetEvent(false);
      // done is set only when the running sum reaches exactly 8000.
      segment.AudioSource.FrameReceived += (s, e) => { if ((samples += e.Frame.nb_samples) == 8000) done.Set(); };
      segment.Start();
      Assert.True(done.WaitOne(5000), "samples: " + samples);
      segment.Stop();
      // 8000 samples of 2 bytes.
      Assert.Equal(16000, sink.Kept);
      sink.Close();
      segment.Close();
    }

    // A sink playing on its sound device stops, and its device with it.
    [Fact]
    public void AudioSinkStopsWhilePlaying()
    {
      string file = Path.Combine(MediaFiles.NewFolder(), "tone.mkv");
      MediaFiles.Run("ffmpeg", "-v error -y -f lavfi -i sine=frequency=440:duration=1:sample_rate=8000 -c:a pcm_s16le \"" + file + "\"");
      IMediaSegment segment = new MediaSegment();
      segment.Open(file);
      var sink = new AudioSink(segment.AudioSource);
      sink.Start();
      var heard = new ManualResetEvent(false);
      segment.AudioSource.FrameReceived += (s, e) => heard.Set();
      segment.Start();
      Assert.True(heard.WaitOne(5000));
      // Lets the device play for a while, so that Stop acts on a playing output.
      Thread.Sleep(200);
      sink.Stop();
      segment.Stop();
      sink.Close();
      segment.Close();
    }

    // An audio sink whose output plays nothing, so all it is handed stays queued.
    class KeepingSink : AudioSink
    {
      /// <summary>
      /// Disposes the base sink's renderer and puts a Keeper over the same context in its place.
      /// Frames then queue into a buffer that nothing drains.
      /// </summary>
      public KeepingSink(IMediaSourceEx<AudioContext> source) : base(source)
      {
        Renderer.Dispose();
        Renderer = new Keeper(Context);
      }

      /// <summary>
      /// Reports the byte count held in the renderer's buffer.
      /// </summary>
      public int Kept { get { return ((Keeper)Renderer).Kept; } }

      class Keeper : MediaLibrary.Renderers.Audio.AudioRendererBase
      {
        public Keeper(AudioContext context) : base(context) { }
        public int Kept { get { return Buffer.BufferedBytes; } }
        /// <summary>
        /// Hands the base renderer a silent player whose Play does nothing.
        /// </summary>
        protected override NAudio.Wave.IWavePlayer CreateOutput() { return new Silent(); }
      }

      /// <summary>
      /// Every member does nothing. The player reports Stopped and never raises PlaybackStopped.
      /// </summary>
      class Silent : NAudio.Wave.IWavePlayer
      {
        public event EventHandler<NAudio.Wave.StoppedEventArgs> PlaybackStopped { add { } remove { } }
        public NAudio.Wave.PlaybackState PlaybackState { get { return NAudio.Wave.PlaybackState.Stopped; } }
        public float Volume { get; set; }
        public void Init(NAudio.Wave.IWaveProvider provider) { }
        public void Play() { }
        public void Pause() { }
        public void Stop() { }
        public void Dispose() { }
      }
    }

    [Fact]
    public void FileSourcePlaysBitmapsInTimeOrder()
    {
      string file = MediaFiles.MakeVideo(MediaFiles.NewFolder(), "source.mkv");
      var source = new FileSource(file);
      source.Open();
      Assert.Equal(1.0, source.GetDuration().TotalSeconds, 1);
      var times = new List<long>();
      var done = new ManualResetEvent(false);
      source.FrameReceived += (s, e) =>
      {
        // FileSource frames carry a Bitmap, hence the cast to __VideoFrame.
        var frame = (__VideoFrame)e.Frame;
        Assert.Equal(160, frame.Bitmap.Width);
        times.Add(frame.Timestamp);
        if (times.Count == 5)
          done.Set();
      };
      source.Start();
      Assert.True(done.WaitOne(5000), "frames: " + times.Count);
      source.Close();
      // Only the first five are compared, because more may arrive before Close.
      Assert.Equal(new long[] { 0, 100, 200, 300, 400 }, times.GetRange(0, 5));
    }

    [Fact]
    public void FileSourceClosesBeforeItPlays()
    {
      var source = new FileSource(MediaFiles.MakeVideo(MediaFiles.NewFolder(), "idle.mkv"));
      source.Open();
      // Closed before its first frame is decoded: the grabber thread ends and Close returns.
      Assert.True(System.Threading.Tasks.Task.Run(() => source.Close()).Wait(5000));
    }

    [Fact]
    public void MediaPlayerHandsOutPicturesWhenPulled()
    {
      string file = MediaFiles.MakeVideo(MediaFiles.NewFolder(), "pull.mkv");
      var player = new MediaPlayer();
      player.Open(file);
      Assert.Equal(160, player.VideoInfo.Width);
      player.Start();
      // The player is read through its IVideoStream interface, one picture per call.
      MediaLibrary.IVideoStream stream = player;
      Bitmap bmp = null;
      int delay = -1;
      var watch = System.Diagnostics.Stopwatch.StartNew();
      var seen = new List<int>();
      while (seen.Count < 5 && watch.ElapsedMilliseconds < 5000)
      {
        // 0 means a picture was handed out. delay is the wait in milliseconds before the next
        // pull, and the loop sleeps exactly that long.
        Assert.Equal(0, stream.GetVideoSample(ref bmp, ref delay));
        Assert.Equal(120, bmp.Height);
        Assert.InRange(delay, 10, 1000);
        seen.Add(delay);
        Thread.Sleep(delay);
      }
      Assert.Equal(5, seen.Count);
      player.Close();
    }

    [Fact]
    public void SeeksToAPositionWhilePaused()
    {
      string file = MediaFiles.MakeVideo(MediaFiles.NewFolder(), "seek.mkv", 2);
      IMediaSegment segment = new MediaSegment();
      segment.Open(file);
      long shown = -1;
      var got = new AutoResetEvent(false);
      segment.VideoSource.FrameReceived += (s, e) => { shown = e.Frame.Timestamp; got.Set(); };
      // Starts paused. SetPosition to 1500 ms must then deliver one frame at that time.
      segment.Start(true);
      segment.SetPosition(1500, false);
      Assert.True(got.WaitOne(5000));
      // 1500 ms falls on the fifteenth frame of the 10 fps file, so the shown stamp equals it
      // exactly.
      Assert.Equal(1500, shown);
      Assert.Equal(1500, segment.GetPosition());
      segment.Close();
    }

    [Fact]
    public void ExportsFramesToMp4ThatReadBack()
    {
      string dir = MediaFiles.NewFolder();
      string src = MediaFiles.MakeVideo(dir, "src.mkv");
      string mp4 = Path.Combine(dir, "out.mp4");

      IVideoMaker maker = factory.Create<IVideoMaker>();
      // The source made by Source(src) feeds the maker, and the context matches the source's size
      // and rate.
      maker.Init(Source(src), mp4, new VideoContext { Width = 160, Height = 120, FrameRate = 10 });
      maker.Process();

      IVideoFrameSource back = Source(mp4);
      VideoFrame frame = null;
      // GetVideoFrame takes seconds: 0.5 is the sixth frame.
      Assert.True(back.GetVideoFrame(0.5, ref frame));
      Assert.Equal(0.5, frame.timestamp, 2);
      Assert.Equal(160, frame.bitmap.Width);
      // TotalTime is in seconds as well.
      Assert.Equal(1.0, back.TotalTime, 1);
      // The test pattern is cyan at (30, 30), in the copy too.
      Color c = frame.bitmap.GetPixel(30, 30);
      Assert.True(c.R < 100 && c.G > 150 && c.B > 150, c.ToString());
      frame.Dispose();
      back.Close();
    }

    [Fact]
    public void TrimsAFileFromTheKeyFrameBeforeTheLeftBound()
    {
      string dir = MediaFiles.NewFolder();
      string src = MediaFiles.MakeVideo(dir, "long.mkv");
      string dst = Path.Combine(dir, "cut.mkv");
      IMediaEditor editor = new MediaEditor();
      var done = new ManualResetEvent(false);
      double left = -1, right = -1;
      editor.OperationCompleted += (s, d, l, r) => { left = l; right = r; done.Set(); };
      // The bounds are given in seconds, 0.3 to 0.7.
      editor.Start(src, dst, 0.3, 0.7);
      Assert.True(done.WaitOne(10000));

      // The source has a key frame every other frame at 10 fps, at 0.0, 0.2, 0.4 and so on. The
      // left bound 0.3 moves back to the key frame at 0.2, and the right bound stays at 0.7.
      Assert.Equal(0.2, left, 3);
      Assert.Equal(0.7, right, 3);
      var segment = new MediaSegment();
      segment.Open(dst);
      Assert.Equal(0.6, segment.GetDuration().TotalSeconds, 1);
      segment.Close();
    }

    [Fact]
    public void TrimReportsAnErrorForAMissingFile()
    {
      // Trim returns a ProcStatus as an int, and a source file that does not exist gives Error.
      // The bounds are passed by ref.
      IMediaTrimer trimmer = new AvEditor();
      double left = 0, right = 1;
      string dir = MediaFiles.NewFolder();
      Assert.Equal((int)ProcStatus.Error, trimmer.Trim(Path.Combine(dir, "none.mkv"), Path.Combine(dir, "out.mkv"), ref left, ref right));
    }
  }
}
