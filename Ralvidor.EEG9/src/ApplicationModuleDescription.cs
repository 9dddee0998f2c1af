/*
 * Describes one launchable application module: whether it is enabled, where its executable lives,
 * the semaphore name that identifies a running instance, and the command line being built for it.
 * Available needs both a non-empty Path and Enabled. FullModuleFileName and ExecutableExists build
 * the executable path from Path plus ExecutableName.
 */
using Ralvidor.CommonData;
using System.IO;


namespace Ralvidor.EEG9
{
  public class ApplicationModuleDescription
  {
    public bool Enabled;

    public string SemaphoreName;
    public string ExecutableName;
    public string HostedExecutableName;
    public string RegistryKey;

    public string Path;
    public string CommandLine;

    public bool LaunchRequired;

    public bool Available
    {
      get
      {
        return !string.IsNullOrEmpty(Path) && Enabled;
      }
    }

    public string FullModuleFileName
    {
      get
      {
        if (!string.IsNullOrEmpty(Path))
          return CommonProc.IncludeSeparator(Path) + this.ExecutableName + ".exe";
        return null;
      }
    }

    public bool ExecutableExists
    {
      get
      {
        string FullName = this.FullModuleFileName;
        if (string.IsNullOrEmpty(FullName))
          return false;
        return File.Exists(FullModuleFileName);
      }
    }

    /// <summary>
    /// Each argument is quoted through CommonProc.IncludeQuotes and joined with single spaces. A
    /// null CommandLine counts as empty, so the first call leaves only the quoted argument, without
    /// a leading space.
    /// </summary>
    public void AddToCommandLine(string Param)
    {
      if (CommandLine == null)
        CommandLine = "";
      Param = CommonProc.IncludeQuotes(Param);
      if (CommandLine == "")
        CommandLine = Param;
      else
        CommandLine = CommandLine + " " + Param;
    }

    public ApplicationModuleDescription(string EntityName)
    {
      this.SemaphoreName = EntityName;
    }
  }
}
