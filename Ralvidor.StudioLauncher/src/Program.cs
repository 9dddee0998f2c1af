/*
 * Collects the launcher's own arguments into one string, quoting any that contain spaces, then
 * starts the executable from one of two registry-configured folders. The processing folder is
 * tried before the input folder, and nothing starts if neither file exists.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;

namespace Ralvidor.StudioLauncher
{
  static class Program
  {
    private const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralvidor\Path";
    private const string input_path_value_name = "EEGStudioInputPath";
    private const string proc_path_value_name = "EEGStudioProcPath";
    private const string exe_name = "EEGStudio.exe";
    private static string CommandLine;

    [STAThread]
    static void Main()
    {
      string[] commands = Environment.GetCommandLineArgs();
      // Index 0 is skipped because it holds the launcher's own program path.
      for (int i = 1; i < commands.Length; i++)
      {
        AddToCommandLine(commands[i]);
      }

      // A missing key or value gives "", so only the bare exe name is checked, relative to the
      // current directory.
      string input_path = Path.Combine((Registry.GetValue(key, input_path_value_name, "") as string) ?? "", exe_name);
      string proc_path = Path.Combine((Registry.GetValue(key, proc_path_value_name, "") as string) ?? "", exe_name);
      Process p = new Process();
      if (File.Exists(proc_path))
        p.StartInfo.FileName = proc_path;
      else if (File.Exists(input_path))
        p.StartInfo.FileName = input_path;
      else
        return;
      p.StartInfo.Arguments = CommandLine;
      p.Start();      
    }

    /// <summary>
    /// Add quotes around the path if it's needed.
    /// </summary>
    public static string IncludeQuotes(string path)
    {
      if (String.IsNullOrEmpty(path)) return path;

      // A leading quote counts as already quoted; the closing quote is not checked.
      if (path[0] == '\"')
        return path;

      int l = path.IndexOf(' ');
      // For example, C:\My Files\a.eeg becomes "C:\My Files\a.eeg".
      if (l != -1)
        path = '\"' + path + '\"';
      return path;
    }

    public static void AddToCommandLine(string Param)
    {
      if (CommandLine == null)
        CommandLine = "";

      Param = IncludeQuotes(Param);
      // The first parameter is stored without a leading separator space.
      if (CommandLine == "")
      {
        CommandLine = Param;
        return;
      }
      CommandLine = CommandLine + " " + Param;
    }
  }
}
