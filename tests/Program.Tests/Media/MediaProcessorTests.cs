/*
 * Runs a media processor's validate and merge commands on real Matroska files and checks the
 * results it reports. The constructor puts both executables into a tools folder for each instance.
 * Run makes a new processor, points Init at that folder and waits up to 20 seconds for its
 * Completed event, because results arrive through that event and not as a return value. One test
 * cuts a file to three quarters of its bytes: validation reports a critical error, the merge
 * rewrites the file in place, and a second validation comes back clean.
 */
using System;
using System.IO;
using System.Threading;
using MediaLibrary;
using MediaLibraryContracts;
using Xunit;

namespace Program.Tests.Media
{
  // Validating and merging Matroska files through mkvalidator.exe and mkvmerge.exe in the tools folder.
  public class MediaProcessorTests
  {
    readonly string tools = MediaFiles.NewFolder();

    public MediaProcessorTests()
    {
      // Gives the test thread a plain synchronization context, so any code in the processor that
      // captures the current context gets one that posts to the thread pool rather than null.
      SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
      string bin = Path.GetDirectoryName(typeof(MediaProcessorTests).Assembly.Location);
      File.Copy(Path.Combine(bin, "mkvalidator.exe"), Path.Combine(tools, "mkvalidator.exe"));
      // mkvmerge is linked from the system install, not copied, and the link carries the same .exe
      // naming as the validator copy inside the folder passed to Init.
      MediaFiles.Run("ln", "-s /usr/bin/mkvmerge \"" + Path.Combine(tools, "mkvmerge.exe") + "\"");
    }

    MediaProcessResult Run(MediaProcessorCommand command, params string[] args)
    {
      IMediaProcessor processor = new MediaProcessor();
      processor.Init(tools);
      MediaProcessResult result = null;
      var done = new ManualResetEvent(false);
      // The result is stored before the event is signalled, so once WaitOne returns true the
      // returned value is the one Completed delivered; on a timeout the assertion fails instead of
      // returning null.
      processor.Completed += r => { result = r; done.Set(); };
      processor.Start(command, args);
      Assert.True(done.WaitOne(20000));
      return result;
    }

    static string Cut(string file)
    {
      string cut = Path.Combine(Path.GetDirectoryName(file), "cut.mkv");
      byte[] bytes = File.ReadAllBytes(file);
      // Keeps the first three quarters and drops the tail: a 1000-byte file becomes 750 bytes, and
      // the multiplication comes first, so odd lengths round down.
      Array.Resize(ref bytes, bytes.Length * 3 / 4);
      File.WriteAllBytes(cut, bytes);
      return cut;
    }

    [Fact]
    public void ValidatorFindsACutFileAndMergeRepairsIt()
    {
      string cut = Cut(MediaFiles.MakeVideo(MediaFiles.NewFolder(), "rec.mkv", 2));
      var broken = (MkValidationResult)Run(MediaProcessorCommand.Validate, cut);
      Assert.NotEqual(0, broken.CriticalError);

      // The merge runs on the cut file itself and reports that same path, so the validation that
      // follows reads the rewritten file.
      var merged = (MkvMergeResult)Run(MediaProcessorCommand.MkvMerge, cut);
      Assert.Equal(0, merged.ExitCode);
      Assert.Equal(cut, merged.FileName);
      var repaired = (MkValidationResult)Run(MediaProcessorCommand.Validate, cut);
      Assert.Equal(0, repaired.CriticalError);
      Assert.Equal(0, repaired.ExitCode);
    }

    [Fact]
    public void ValidatorRejectsAFileThatIsNotMatroska()
    {
      string dir = MediaFiles.NewFolder();
      string file = Path.Combine(dir, "text.mkv");
      File.WriteAllText(file, "not a matroska file");
      var result = (MkValidationResult)Run(MediaProcessorCommand.Validate, file);
      Assert.NotEqual(0, result.ExitCode);
      Assert.Contains("ERR002", result.Output);
    }
  }
}
