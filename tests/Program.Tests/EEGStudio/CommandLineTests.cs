using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Ralvidor.EEG9;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>
  /// The command-line switches beside those StartTests runs: each through the program's own
  /// parsing (Program.ProcessCommandLineParameters) or routing (QuadInstanceApplication).
  /// </summary>
  [Collection("EEGStudio")]
  public class CommandLineTests
  {
    const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Type Program = typeof(Config).Assembly.GetType("Ralvidor.EEG9.Program");

    /// <summary>A static member of Program, then members of what it holds, by a dotted path.</summary>
    static object Read(string path)
    {
      object value = null;
      Type type = Program;
      foreach (string name in path.Split('.'))
      {
        var flags = (value == null ? Static : BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        FieldInfo field = type.GetField(name, flags);
        value = field != null ? field.GetValue(value) : type.GetProperty(name, flags).GetValue(value);
        type = value.GetType();
      }
      return value;
    }

    // Each switch in the pass that takes it: -test turns test mode on before the config loads,
    // -sim picks the device simulator's mode (2 bare, else its digits), -session= names the
    // session to open, upper-cased; a bare -exam takes no value and the line goes on (it threw).
    [Theory]
    [InlineData("-test", "Init", "TestModeEnabled", "True")]
    [InlineData("-sim", "Init", "DeviceController.SimulatorMode", "2")]
    [InlineData("-sim3", "Init", "DeviceController.SimulatorMode", "3")]
    [InlineData("-session=ab12", "Secondary", "DefaultOptions.SessionId", "AB12")]
    [InlineData("-exam -sim3", "Secondary", "DeviceController.SimulatorMode", "3")]
    public void TheCommandLineSetsWhatEachSwitchNames(string line, string pass, string member, string expected)
    {
      // Main's first step: the program's logger.
      FieldInfo logger = Program.GetField("logger", Static);
      logger.SetValue(null, logger.FieldType.Assembly.GetType("NLog.LogManager").GetMethod("GetLogger", new[] { typeof(string) }).Invoke(null, new object[] { Program.FullName }));
      Type mode = Program.GetNestedType("CommandLineProcessMode", BindingFlags.NonPublic);
      Program.GetMethod("ProcessCommandLineParameters", Static).Invoke(null, new[] { line, Enum.Parse(mode, pass), (object)false });
      try { Assert.Equal(expected, Read(member).ToString()); }
      finally
      {
        // The test process's other tests run as without the switches.
        Program.GetField("TestModeEnabled").SetValue(null, false);
        Ralvidor.Hardware.Resource_Base.CheckVersionEnabledState = true;
        object devices = Read("DeviceController");
        devices.GetType().GetField("SimulatorMode").SetValue(devices, 1);
      }
    }

    // -multi lifts the one-instance rule and is not passed on; the module that starts gets the
    // rest, with "-force" (that it skips the "already running" check).
    [Fact]
    public void MultiAllowsMoreInstancesAndIsNotPassedOn()
    {
      Type quad = typeof(QuadInstanceApplication);
      object own = Program.GetField("Module_Type").GetValue(null);
      quad.GetMethod("InitApplicationModuleDescriptions").Invoke(null, new[] { own });
      var modules = (IList)quad.GetField("ModuleDesc", Static).GetValue(null);
      Func<int, object> line = i => modules[i].GetType().GetField("CommandLine").GetValue(modules[i]);
      QuadInstanceApplication.AllocateCommandLineParameters(new[] { "EEGStudio.exe", "-multi", "-browse=/tmp" }, Convert.ToInt32(own));
      for (int i = 0; i < modules.Count; i++)
        Assert.Equal(i == Convert.ToInt32(own) ? "\"-browse=/tmp\" \"-force\"" : null, line(i));
      Assert.True(QuadInstanceApplication.MultiInstanceAllowed);
    }

    // -browse= opens the open-file dialog in that folder before the first-run wizard; closing both
    // leaves the main window, whose closing ends the program.
    [Fact]
    public void BrowseOpensTheFileDialogInTheFolder()
    {
      string dir = Path.Combine(Path.GetTempPath(), "eegbrowse-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      try
      {
        using (var studio = new StartTests.Studio("-browse=" + dir))
        {
          Assert.True(StartTests.Windows.Close("Open", studio.Process), studio.Said);
          Assert.True(StartTests.Windows.Close("FirstRunWizard_Title", studio.Process), studio.Said);
          Assert.True(StartTests.Windows.Close(StartTests.MainCaption, studio.Process), studio.Said);
          Assert.True(studio.Process.WaitForExit(60000), studio.Said);
        }
      }
      finally { Directory.Delete(dir, true); }
    }

    // A WinEEG recording (.eeg) named on the command line is imported into a new document, which
    // opens in its window.
    [Fact]
    public void OpensAWinEegRecordingInItsWindow()
    {
      string dir = Path.Combine(Path.GetTempPath(), "eegwin-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      try
      {
        var args = new object[] { Path.Combine(dir, "rec.garlara"), null };
        var session = (Ralvidor.ObsaNor.Session)typeof(Converters.WinEegRoundTripTests).GetMethod("MakeDocument", Static).Invoke(null, args);
        var doc = (Ralvidor.ObsaNor.GARLARADocument)args[1];
        Converters.EdfRoundTripTests.Export(new Ralvidor.Converters.ExportDataProcessorWinEEG(Path.Combine(dir, "rec.eeg"), session, new Ralvidor.CommonData.ExportTypeParametersWinEEG { RawDataModeEnabled = true }, doc), session);
        doc.CloseDocument();
        StartTests.ShowsTheDocumentWindowAndEnds("\"" + Path.Combine(dir, "rec.eeg") + "\"", "*");
      }
      finally { Directory.Delete(dir, true); }
    }
  }
}
