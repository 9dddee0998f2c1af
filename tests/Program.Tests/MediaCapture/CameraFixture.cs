using System;
using System.IO;
using OnvifCamera;
using Program.Tests.Media;
using Xunit;

namespace Program.Tests.MediaCapture
{
  // The capture tests stream and decode video in real time: they run alone, after the others.
  [CollectionDefinition("MediaCapture", DisableParallelization = true)]
  public class MediaCaptureCollection
  {
  }

  // One stand-in camera on 127.0.0.1, streaming a 320x240 H.264 test pattern made with ffmpeg.
  public class CameraFixture : IDisposable
  {
    public const string User = "admin", Password = "secret";

    public CameraFixture()
    {
      Folder = MediaFiles.NewFolder();
      string video = Path.Combine(Folder, "camera.h264");
      MediaFiles.Run("ffmpeg", "-v error -y -f lavfi -i testsrc=size=320x240:rate=25 -t 2 -c:v libx264 -pix_fmt yuv420p -profile:v main -bf 0 -g 25 -f h264 \"" + video + "\"");
      Camera = new StandInCamera(video, User, Password, 320, 240, 25);
    }

    public string Folder { get; private set; }
    public StandInCamera Camera { get; private set; }

    public void Dispose()
    {
      Camera.Dispose();
      try { Directory.Delete(Folder, true); } catch (Exception) { }
    }
  }
}
