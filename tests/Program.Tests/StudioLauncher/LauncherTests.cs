/*
 * Tests the launcher assembly through reflection and by running it as a process. The first test
 * drives the static CommandLine field and AddToCommandLine directly. The second compiles a stub
 * EEGStudio.exe that records its arguments to a file, registers its folders under HKLM, runs the
 * launcher, and compares the recorded text. The class joins the "Registry" xUnit collection, so it
 * does not run in parallel with other classes in that collection.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace Program.Tests.StudioLauncher
{
  [Collection("Registry")]
  public class LauncherTests
  {
    static readonly Type launcher = Assembly.Load("Ralvidor.StudioLauncher").GetType("Ralvidor.StudioLauncher.Program");

    static string Forward(params string[] args)
    {
      FieldInfo line = launcher.GetField("CommandLine", BindingFlags.NonPublic | BindingFlags.Static);
      // CommandLine is static, so it is cleared to null before each call; otherwise arguments from
      // an earlier Forward call would carry over.
      line.SetValue(null, null);
      foreach (string a in args)
        launcher.GetMethod("AddToCommandLine").Invoke(null, new object[] { a });
      return (string)line.GetValue(null);
    }

    [Fact]
    public void QuotesOnlyArgumentsWithSpacesThatAreNotQuotedYet()
    {
      // Only the unquoted path with a space gets wrapped in quotes; "already quoted" and the
      // space-free arguments pass through as they are, joined by single spaces.
      Assert.Equal("plain \"C:\\My Records\\a.garlara\" \"already quoted\" -x", Forward("plain", "C:\\My Records\\a.garlara", "\"already quoted\"", "-x"));
      // A single empty argument yields "" rather than null, so the field is set even for an empty
      // string.
      Assert.Equal("", Forward(""));
    }

    // The job: the launcher finds EEGStudio.exe through HKLM\SOFTWARE\Ralvidor\Path and starts it
    // with the forwarded arguments; the processing edition's path wins over the input edition's.
    [Fact]
    public void StartsEEGStudioFromTheRegisteredFolderWithTheArguments()
    {
      string dir = Path.Combine(Path.GetTempPath(), "launcher-" + Guid.NewGuid().ToString("N"));
      string proc = Path.Combine(dir, "proc"), input = Path.Combine(dir, "input");
      Directory.CreateDirectory(proc);
      Directory.CreateDirectory(input);
      string output = Path.Combine(dir, "args.txt");
      CompilerResults built = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(
        new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(proc, "EEGStudio.exe") },
        "class P { static void Main(string[] a) { System.IO.File.WriteAllText(@\"" + output + "\", string.Join(\"|\", a)); } }");
      Assert.False(built.Errors.HasErrors);
      // The same stub is placed in both registered folders.
      File.Copy(Path.Combine(proc, "EEGStudio.exe"), Path.Combine(input, "EEGStudio.exe"));

      using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Ralvidor\Path"))
      {
        key.SetValue("EEGStudioInputPath", input);
        key.SetValue("EEGStudioProcPath", proc);
      }
      try
      {
        var psi = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(launcher.Assembly.Location), "Ralvidor.StudioLauncher.exe"),
          "-open \"C:\\My Records\\a.garlara\"") { UseShellExecute = false };
        // Under Mono the launcher is started through the mono executable, with the launcher's path
        // as its first argument.
        if (Type.GetType("Mono.Runtime") != null)
        {
          psi.Arguments = "\"" + psi.FileName + "\" " + psi.Arguments;
          psi.FileName = "mono";
        }
        Process.Start(psi).WaitForExit(30000);
        // The stub may finish after the launcher exits, so this polls for the output file up to
        // 300 × 100 ms, about 30 seconds.
        for (int i = 0; i < 300 && !File.Exists(output); i++)
          System.Threading.Thread.Sleep(100);
        Assert.Equal("-open|C:\\My Records\\a.garlara", File.ReadAllText(output));
      }
      finally
      {
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Ralvidor\Path", false);
        Directory.Delete(dir, true);
      }
    }
  }
}
