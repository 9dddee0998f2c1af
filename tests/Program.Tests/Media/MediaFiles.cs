using System;
using System.Diagnostics;
using System.IO;

namespace Program.Tests.Media
{
  // Makes test media with Debian's ffmpeg in a fresh temporary folder.
  static class MediaFiles
  {
    public static string NewFolder()
    {
      string dir = Path.Combine(Path.GetTempPath(), "media-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      return dir;
    }

    // A 160x120 test pattern at 10 frames a second with a key frame every other frame.
    public static string MakeVideo(string dir, string name, double seconds = 1)
    {
      string file = Path.Combine(dir, name);
      Run("ffmpeg", string.Format(System.Globalization.CultureInfo.InvariantCulture,
        "-v error -y -f lavfi -i testsrc=size=160x120:rate=10 -t {0} -c:v mpeg4 -g 2 \"{1}\"", seconds, file));
      return file;
    }

    public static void Run(string exe, string args)
    {
      var p = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false });
      p.WaitForExit();
      if (p.ExitCode != 0)
        throw new Exception(exe + " failed: " + args);
    }
  }
}
