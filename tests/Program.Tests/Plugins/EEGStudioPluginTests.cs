/*
 * Runs the EEGStudio plug-in module against PluginRun as its host: registry values point it at a
 * temporary folder holding a copied program, Plug connects it, and verbs and Execute drive it. One
 * test follows a new examination from the patient file to the program's start and exit. One checks
 * that processing is refused when only the recording path is set. One calls the communication
 * service directly and checks what the host receives. Every test shuts the module down in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using Nostrum.XDynamicModule;
using Plugin.EEGStudio.Win;
using Xunit;

namespace Program.Tests.Plugins
{
  /// <summary>
  /// Shares the "Registry" collection with PluginLoadingTests, so their registry writes never run
  /// concurrently.
  /// </summary>
  [Collection("Registry")]
  public class EEGStudioPluginTests
  {
    // The job: a new examination writes the -pat patient file and starts the recording EEGStudio
    // (HKLM Software\Ralvidor\Path EEGStudioInputPath) as -mdbs -exam=<id> -new -pat=<file>
    // -session=<id>; the host hears the start and, when the program ends, the exit.
    [Fact]
    public void NewExaminationWritesThePatFileAndStartsEEGStudioForInput()
    {
      using (var run = new PluginRun("EEGStudio.exe"))
      {
        run.SetValue(Registry.LocalMachine, @"Software\Ralvidor\Path", "EEGStudioInputPath", run.Dir);
        // Removing the processing path leaves only the recording program installed.
        run.SetValue(Registry.LocalMachine, @"Software\Ralvidor\Path", "EEGStudioProcPath", null);
        run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\Path", "Eeg9ConfigPath", run.Dir);
        IDynamicModule module = new EEGStudioModule();
        try
        {
          Assert.True(module.Plug(run));
          var info = (ModuleInformation)module.DoVerb(VerboseCommand.GeneratePlugInInfo);
          // The one info item carrying the InitModuleInstance flag must be exactly AddExamination.
          Assert.Equal(ExecuteCommand.AddExamination, info.Items.Single(i => i.Data.HasFlag(ExecuteCommand.InitModuleInstance)).Data);
          Assert.True((bool)module.DoVerb(VerboseCommand.CreateModuleInstance, ExecuteCommand.InitModuleInstance));
          Guid exam = Guid.NewGuid();
          string record = Path.Combine(run.Dir, "exam1.garlara");

          module.Execute(ExecuteCommand.InitModuleInstance, exam, record, new object[] { PluginRun.Patient() });

          string[] args = run.WaitForStart("EEGStudio.exe");
          Assert.Equal(new[] { "-mdbs", "-exam=" + exam, "-new" }, args.Take(3));
          Assert.StartsWith("-pat=", args[3]);
          // S0001 comes from ExaminationData.SessionId in PluginRun.Patient.
          Assert.Equal("-session=S0001", args[4]);
          Assert.Equal(5, args.Length);
          // Substring(5) drops the "-pat=" prefix to get the patient file's path.
          XElement pat = XElement.Load(args[3].Substring(5));
          Func<string, string> value = id => (string)pat.Elements("Field").First(e => (string)e.Attribute("ID") == id).Attribute("Value");
          Assert.Equal(record, value("FileLocation"));
          Assert.Equal("Иванов Иван", value("Name"));
          // DOB is written day.month.year, so 5 March 1990 becomes 05.03.1990.
          Assert.Equal("05.03.1990", value("DOB"));
          Assert.Equal("Норма", value("Diagnose"));
          // Waiting for ProcessExited needs the started program to end. The returned array holds
          // every message so far, so the start is found in it too.
          var messages = run.WaitForMessage("ProcessExited");
          Assert.Contains(messages, m => m.Item1 == exam && m.Item2 == "ProcessStarted");
          // ProcessExited carries a list of examination ids, copied by PluginRun on arrival, which
          // must include this one.
          Assert.Contains(exam, (IEnumerable<Guid>)messages.Single(m => m.Item2 == "ProcessExited").Item3[0]);
          File.Delete(args[3].Substring(5));
        }
        finally
        {
          PluginRun.Shutdown(module);
        }
      }
    }

    // With only the recording program installed, processing is refused before anything starts.
    [Fact]
    public void ProcessingNeedsTheProcessingProgram()
    {
      using (var run = new PluginRun("EEGStudio.exe"))
      {
        run.SetValue(Registry.LocalMachine, @"Software\Ralvidor\Path", "EEGStudioInputPath", run.Dir);
        run.SetValue(Registry.LocalMachine, @"Software\Ralvidor\Path", "EEGStudioProcPath", null);
        IDynamicModule module = new EEGStudioModule();
        try
        {
          module.Plug(run);
          Assert.True((bool)module.DoVerb(VerboseCommand.HasAquistion));
          Assert.False((bool)module.DoVerb(VerboseCommand.HasBoth));
          // Assert.Throws needs the exact Exception type, not a subclass.
          Assert.Throws<Exception>(() => module.DoVerb(VerboseCommand.OnBeforeExecuted, new object[] { ExecuteCommand.View }));
        }
        finally
        {
          PluginRun.Shutdown(module);
        }
      }
    }

    // The job behind 021's DataStudioManager: what EEGStudio sends over the plug-in's
    // net.pipe service reaches the host. Mono's pipe clients fail, so the service is called directly.
    [Fact]
    public void TheCommunicationServicePassesMessagesDataAndFilesToTheHost()
    {
      using (var run = new PluginRun("unused.exe"))
      {
        var module = new EEGStudioModule();
        var service = (ICommunicationService)module;
        Guid exam = Guid.NewGuid();
        try
        {
          module.Plug(run);

          service.SendTextMessage(exam, "SET_SESSION_ID", new object[] { 3, "S0003" });
          service.SendData(exam, "application/rtf", new byte[] { 1, 2 });
          service.UploadData(new DataInfo { Context = exam, FileName = "report.pdf", Length = 3, ByteStream = new MemoryStream(new byte[] { 7, 8, 9 }) });

          // report.pdf is the last of the three sends, and messages from other contexts are
          // filtered out.
          var messages = run.WaitForMessage("report.pdf").Where(m => m.Item1 == exam).ToList();
          Assert.Equal(new[] { "SET_SESSION_ID", "application/rtf", "report.pdf" }, messages.Select(m => m.Item2));
          Assert.Equal(new object[] { 3, "S0003" }, messages[0].Item3);
          Assert.Equal(new byte[] { 1, 2 }, messages[1].Item3[0]);
          // The uploaded bytes are read using the declared Length of 3.
          Assert.Equal(new byte[] { 7, 8, 9 }, messages[2].Item3[0]);
        }
        finally
        {
          PluginRun.Shutdown(module);
        }
      }
    }
  }
}
