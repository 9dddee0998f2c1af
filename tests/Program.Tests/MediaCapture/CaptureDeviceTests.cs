using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using MediaLibrary;
using MediaLibraryContracts;
using OnvifCamera;
using Program.Tests.Media;
using Xunit;

namespace Program.Tests.MediaCapture
{
  // The capture jobs EEGStudio's MediaCaptureController runs on an ONVIF camera through MediaLibrary.dll.
  [Collection("MediaCapture")]
  public class CaptureDeviceTests : IClassFixture<CameraFixture>
  {
    readonly CameraFixture fixture;
    readonly IMediaFactory factory = new MediaFactory();
    /// <summary>
    /// Shared by every device a test connects; each item is the args array passed to StatusChanged,
    /// with the event code first.
    /// </summary>
    readonly BlockingCollection<object[]> events = new BlockingCollection<object[]>();

    public CaptureDeviceTests(CameraFixture fixture)
    {
      this.fixture = fixture;
      // xUnit builds the class anew for each test while the camera is shared across the class's
      // tests, so the offset is reset before each one.
      fixture.Camera.ClockOffset = TimeSpan.Zero;
      Assert.True(factory.Init());
    }

    ICaptureDevice Connect(StandInCamera camera = null)
    {
      // Uses the fixture's camera unless another is given; the remaining discovery fields are
      // fixed test values.
      var info = new OnvifDiscoveryInfo("camera", (camera ?? fixture.Camera).DeviceUri, "urn:uuid:1", "1");
      var device = factory.Create<ICaptureDevice>(new object[] { info });
      device.StatusChanged += (d, args) => events.Add(args);
      Assert.True(device.Connect(new NetworkCredential(CameraFixture.User, CameraFixture.Password)));
      return device;
    }

    object[] WaitFor(MediaEventCode code)
    {
      object[] args;
      // Each TryTake waits up to 10 s, so only a 10-second silence ends the wait with a
      // TimeoutException naming the code; the total wait has no bound while events keep coming.
      while (events.TryTake(out args, 10000))
        if ((MediaEventCode)args[0] == code)
          return args;
      throw new TimeoutException(code.ToString());
    }

    [Fact]
    public void PlaysAndRecordsTheStreamIntoSegmentedFiles()
    {
      var device = Connect();
      var profiles = device.GetMediaProfiles();
      // Single throws unless the camera offers exactly one profile.
      Assert.Equal("profile_1", ((MediaProfile)profiles.Single()).Token);
      Assert.True(device.Setup(profiles[0]));
      ((dynamic)device).SegmentDuration = TimeSpan.FromSeconds(1);

      int frames = 0;
      foreach (var source in device.MediaSources)
        source.FrameReceived += (s, e) => Interlocked.Increment(ref frames);
      // The picture goes to a SlimDXSink on a control, as EEGStudio shows it.
      var video = device.MediaSources.OfType<IMediaSourceEx<VideoContext>>().Single();
      var sinkErrors = new List<object>();
      var control = new System.Windows.Forms.Control();
      // The sink needs a window handle, and reading Handle creates the control's native window.
      var sink = new Ralvidor.Media.SlimDXSink(video, control.Handle);
      // Keeps only codes with the ErrorOccured flag, with their first argument if there is one,
      // for the check after the run.
      sink.StatusChanged += (code, args) => { if (code.HasFlag(MediaEventCode.ErrorOccured)) sinkErrors.Add(args?.FirstOrDefault()); };
      sink.Start();
      string file = Path.Combine(fixture.Folder, "record.mkv");
      try
      {
        Assert.True(device.Play());
        WaitFor(MediaEventCode.DevicePlaying);
        // A path starts recording and null stops it; each call is confirmed by the event awaited
        // after it.
        Assert.True(device.Record(file, 0));
        WaitFor(MediaEventCode.RecordStarted);
        // With 1-second segments, three seconds leave room for at least two files, and at 25 fps
        // for well over 25 frames.
        Thread.Sleep(3000);
        Assert.True(device.Record(null, 0));
        WaitFor(MediaEventCode.RecordStoped);
      }
      finally
      {
        // The renderer's threads keep the process alive until the sink stops.
        sink.Stop();
        device.Stop();
      }
      Assert.Empty(sinkErrors);
      Assert.True(frames > 25, frames + " frames");

      var segments = Directory.GetFiles(fixture.Folder, "record*");
      Assert.True(segments.Length >= 2, string.Join(", ", segments));
      var segment = new MediaSegment();
      // The lowest name is opened; a full segment should last about the 1 s length, within 0.5 to
      // 2 s.
      segment.Open(segments.OrderBy(f => f).First());
      Assert.InRange(segment.GetDuration().TotalSeconds, 0.5, 2.0);
      device.Disconnect();
    }

    [Fact]
    public void PlaysAndRecordsACameraWhoseKeyFramesFitOnePacket()
    {
      // At 96x64 the key frame and its parameter sets come as single NAL unit packets, not fragments.
      string video = Path.Combine(fixture.Folder, "small.h264");
      // Same encoder settings as the fixture's camera: -bf 0 means no B-frames, and -g 25 means a
      // key frame each second at 25 fps.
      MediaFiles.Run("ffmpeg", "-v error -y -f lavfi -i testsrc=size=96x64:rate=25 -t 2 -c:v libx264 -pix_fmt yuv420p -profile:v main -bf 0 -g 25 -f h264 \"" + video + "\"");
      using (var camera = new StandInCamera(video, CameraFixture.User, CameraFixture.Password, 96, 64, 25))
      {
        var device = Connect(camera);
        Assert.True(device.Setup(device.GetMediaProfiles()[0]));
        int frames = 0;
        foreach (var source in device.MediaSources)
          source.FrameReceived += (s, e) => Interlocked.Increment(ref frames);
        try
        {
          Assert.True(device.Play());
          WaitFor(MediaEventCode.DevicePlaying);
          Assert.True(device.Record(Path.Combine(fixture.Folder, "small.mkv"), 0));
          // The writer begins a file at a key frame.
          WaitFor(MediaEventCode.RecordFirstSample);
        }
        finally
        {
          device.Stop();
        }
        Assert.True(frames > 0, frames + " frames");
        device.Disconnect();
      }
    }

    [Fact]
    public void SetsUpAgainAfterAStopBeforePlay()
    {
      var device = Connect();
      Assert.True(device.Setup(device.GetMediaProfiles()[0]));
      // Stop comes before any Play, and a second Setup on the same device must still succeed.
      Assert.True(device.Stop());
      Assert.True(device.Setup(device.GetMediaProfiles()[0]));
      device.Disconnect();
    }

    [Fact]
    public void MovesAndStopsPtzAndSetsTheCameraClock()
    {
      var device = Connect();
      // PTZ moves the profile chosen at Setup.
      Assert.True(device.Setup(device.GetMediaProfiles()[0]));
      // Pan, tilt and zoom velocities, then a timeout as an ISO 8601 duration of five seconds.
      device.ExecuteCommand("ContinuousMove", new object[] { 0.5f, 0.5f, 0f, "PT5S" });
      Assert.Equal(0.5f, fixture.Camera.PanVelocity);
      // The first flag stops pan and tilt, the second stops zoom.
      device.ExecuteCommand("StopMove", new object[] { true, true });
      Assert.Equal(0f, fixture.Camera.PanVelocity);

      var time = new DateTime(2030, 5, 6, 7, 8, 9);
      device.ExecuteCommand("SetDateTime", new object[] { time });
      // Allows up to 5 s after the time that was set, for the calls and the camera's running
      // clock.
      Assert.InRange((fixture.Camera.Clock - time).TotalSeconds, 0, 5);
      var read = (DateTime?)device.ExecuteCommand("GetSystemDateAndTime");
      Assert.InRange((read.Value - time).TotalSeconds, 0, 5);
      device.Disconnect();
    }
  }
}
