/*
 * Drives the Synapse plug-in against a temporary folder from PluginRun, pointing the MainEegPath
 * registry value at that folder. Each test plugs the module, asks for an examination, and checks
 * what the host is told and what is written to disk. The three cases are a normal new examination,
 * a start that fails and then succeeds on the restored program, and a folder with no eeg.exe in
 * it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using Nostrum.XDynamicModule;
using Plugin.Synapse.Win;
using Xunit;

namespace Program.Tests.Plugins
{
  /// <summary>
  /// Shares the Registry collection with the WinEEG tests, so xUnit runs them one at a time and
  /// their writes to the same HKCU keys cannot interleave.
  /// </summary>
  [Collection("Registry")]
  public class SynapsePluginTests
  {
    // The job: a new examination writes PatData.dat into the program folder (HKCU
    // Software\Ralvidor\Path MainEegPath) and starts eeg.exe there with -new; the host hears the
    // start, the open and, when the program ends, the close.
    [Fact]
    public void NewExaminationWritesPatDataAndStartsEegWithNew()
    {
      using (var run = new PluginRun("eeg.exe"))
      {
        run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\Path", "MainEegPath", run.Dir);
        IDynamicModule module = new EEGSynapseModule();
        Assert.True(module.Plug(run));
        Assert.True((bool)module.DoVerb(VerboseCommand.CreateModuleInstance, ExecuteCommand.InitModuleInstance));
        Guid exam = Guid.NewGuid();

        module.Execute(ExecuteCommand.InitModuleInstance, exam, @"C:\Records\exam1.mef", new object[] { PluginRun.Patient() });

        Assert.Equal(new[] { "-new" }, run.WaitForStart("eeg.exe"));
        // PatData.dat is read as code page 1251 so the Cyrillic patient fields compare as text.
        // Index 14 holds the time and index 15 the date, the reverse of the WinEEG file.
        string[] lines = File.ReadAllLines(Path.Combine(run.Dir, "PatData.dat"), Encoding.GetEncoding(1251));
        Assert.Equal(28, lines.Length);
        Assert.Equal(new[] { @"C:\Records\exam1.mef", "Иванов Иван", "05.03.1990", "М", "P-17", "Тверь", "555", "Инженер", "Паспорт 12", "Поликлиника", "H-9" }, lines.Take(11));
        Assert.Equal(new[] { "13:14:15", "02.01.2025", "35", "Норма" }, lines.Skip(14).Take(4));
        Assert.Equal(new[] { "180", "75", "1", "0" }, lines.Skip(21).Take(4));
        var messages = run.WaitForMessage("FileClosed");
        // Only messages carrying this examination's Guid are kept, and they must arrive in exactly
        // this order.
        Assert.Equal(new[] { "ProcessStarted", "FileOpened", "FileClosed" }, messages.Where(m => m.Item1 == exam).Select(m => m.Item2));
        module.Shutdown();
      }
    }

    // A program that does not start is not taken for a running one, and the next start is watched
    // to its end.
    [Fact]
    public void AFailedStartIsNotTakenForARunningProgram()
    {
      using (var run = new PluginRun("eeg.exe"))
      {
        string eeg = Path.Combine(run.Dir, "eeg.exe");
        // The real program bytes are kept so the same file can be restored once the failed start
        // has been checked.
        byte[] program = File.ReadAllBytes(eeg);
        File.WriteAllText(eeg, "not a program");
        run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\Path", "MainEegPath", run.Dir);
        IDynamicModule module = new EEGSynapseModule();
        module.Plug(run);
        Guid exam = Guid.NewGuid();

        // Assert.Throws needs exactly Exception, not a subclass, and right after the failure
        // ProcessIsRunning must be false.
        Assert.Throws<Exception>(() => module.Execute(ExecuteCommand.LoadFile, exam, "a.mef"));
        Assert.False((bool)module.DoVerb(VerboseCommand.ProcessIsRunning));

        File.WriteAllBytes(eeg, program);
        module.Execute(ExecuteCommand.LoadFile, exam, "a.mef");
        Assert.Equal(new[] { "ProcessStarted", "FileOpened", "FileClosed" }, run.WaitForMessage("FileClosed").Select(m => m.Item2));
      }
    }

    // Without eeg.exe the plug-in offers no command and refuses to start one.
    [Fact]
    public void MissingProgramIsReportedAndNothingStarts()
    {
      using (var run = new PluginRun("other.exe"))
      {
        run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\Path", "MainEegPath", run.Dir);
        IDynamicModule module = new EEGSynapseModule();
        module.Plug(run);

        Assert.Equal(ExecuteCommand.None, ((ModuleInformation)module.DoVerb(VerboseCommand.GeneratePlugInInfo)).Data);
        Assert.False((bool)module.DoVerb(VerboseCommand.IsCreatable));
        // Without the program, creating an instance throws rather than returning false. The
        // examination call below also throws, before any PatData.dat is written.
        Assert.Throws<Exception>(() => module.DoVerb(VerboseCommand.CreateModuleInstance, ExecuteCommand.InitModuleInstance));
        Assert.Throws<Exception>(() => module.Execute(ExecuteCommand.InitModuleInstance, Guid.NewGuid(), "a.mef", new object[] { PluginRun.Patient() }));
        Assert.False(File.Exists(Path.Combine(run.Dir, "PatData.dat")));
      }
    }
  }
}
