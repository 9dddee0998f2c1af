using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  // The add-on page's jobs: the plug-ins, LSL, the pulse and body position panels.
  public partial class DocumentJobsTests
  {
    // The job: a plug-in description imported on the options' Plugins page, given its program there
    // (a script of this test), starts with the document's file from the add-on page's gallery and
    // from its key.
    [Fact]
    public void AnImportedPlugInStartsFromTheGalleryAndFromItsKey()
    {
      string script = Path.Combine(dir, "plugin.sh"), ran = Path.Combine(dir, "ran.txt"), description = Path.Combine(dir, "echo.xml");
      File.WriteAllText(script, "#!/bin/sh\necho \"$@\" >> \"" + ran + "\"\n");
      Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
      File.WriteAllText(description, "<PlugInDescription Version=\"100\" Active=\"true\" ExecutableStr=\"" + script + "\" CommandLineStr=\"%GARLARA\">" +
        "<Parameters Name=\"Echo\"><ShortCut><keyCode>122</keyCode><shift>false</shift><ctrl>false</ctrl><alt>false</alt></ShortCut></Parameters></PlugInDescription>");
      Type program = Studio.GetType("Ralvidor.EEG9.Program");

      // The page's load button, past its file dialog: the description is read into the library
      // and becomes the page's current item, whose program is then chosen.
      MainWindowJobsTests.WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = Call(dlg, "GetPage", Enum.Parse(Studio.GetType("Ralvidor.EEG9.PageID"), "Plugins"));
        object imported = Call(page, "ImportPlugin", description, false);
        object li = Call(page, "li");
        Call(li, "PopulateGalleryLibrary", null, false);
        Call(li, "SetCurrentItem", imported);
        ((Control)Call(page, "textBoxPath")).Text = script;
        ((Elegant.Ui.CheckBox)Call(page, "checkBoxIsActive")).Checked = true;
        dlg.DialogResult = DialogResult.OK;
      }, () => Call(form, "ShowApplicationOptions", Studio.GetType("Ralvidor.EEG9.PluginOptionsPage"), ApplicationOptionsFlags.Single));
      // OK took the session's copy of the library as the program's.
      var library = (System.Collections.Generic.IEnumerable<PlugInDescription>)Call(program, "PlugInDescriptionList");
      PlugInDescription plugin = library.Single(p => p.Parameters.Name == "Echo");
      try
      {
        var gallery = (Elegant.Ui.Gallery)Call(form, "galleryPlugIns");
        gallery.SelectedItem = gallery.Items.Cast<GalleryValue<PlugInDescription>>().Single(v => v.Value == plugin);
        ((CommandManager)Call(form, "controller"))["PLUGINS"].Execute();
        WaitFor(() => File.Exists(ran) && File.ReadAllLines(ran).Length == 1);

        object command = Activator.CreateInstance(Studio.GetType("Ralvidor.EEG9.ShortCutCommand"), Any, null,
          new object[] { Enum.Parse(Studio.GetType("Ralvidor.EEG9.CommandID"), "SelectPlugIn"), plugin.Parameters.ShortCut }, null);
        Call(Call(program, "KeyManager"), "DispatchShortCutCommand", command, form);
        WaitFor(() => File.ReadAllLines(ran).Length == 2);
        string opened = ((GARLARADocument)Call(form, "DocumentFile")).DocumentFileName;
        Assert.All(File.ReadAllLines(ran), line => Assert.Equal(opened, line));
      }
      finally { Call(library, "Remove", plugin); }
    }

    // The job: while the device simulator's input is monitored, LSL send offers the input as an
    // LSL stream (its outlet reaches nobody here) and feeds it until it is switched off; LSL receive
    // opens the listener, which waits for its stream (none is found here) until it is stopped.
    [Fact]
    public void LslSendStreamsTheMonitoredInputAndTheListenerWaitsForAStream()
    {
      Config.Data.InputDefPar.MainDevDesc = DeviceDetector.EnumerateHardwareLaunch(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator,
        EnumOptions.RefreshUserAttach, HardwareType.Primary, Config.Data.SysPar).Take(1).ToList();
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new object[] { null }));
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      var controller = (CommandManager)Call(form, "controller");
      controller["MON"].Execute();
      WaitFor(() => session.Parameters.FreeConserveSampleStop > 250);

      Type transfer = Studio.GetType("Ralvidor.EEG9.DataTransfer"), lsl = Studio.GetType("Ralvidor.EEG9.LSL_Transfer");
      // The raw input, as the Plugins page's LSL mode chooses it (the view sends only a montage with the event channel).
      Config.Data.SysPar.LSLTransferMode = Ralvidor.Parameters.SystemParameters.LSLDataTransferMode.Raw;
      controller["LSL_SEND"].Execute();
      string described = null;
      try
      {
        Assert.True(controller["LSL_SEND"].Checked);
        WaitFor(() => (bool)Call(transfer, "isServerStarted") && Call(lsl, "myStreamOutlet") != null);
        var info = (LSL_Wrapper.StreamInfo)Call(lsl, "myStreamInfo");
        Assert.Equal(session.Input.Channels.Count, info.channel_count());
        Assert.Equal(session.Parameters.MasterSamplingFrequency, info.nominal_srate());
        described = info.as_xml();
        // The input's samples reach the sender, which takes them from the queue.
        object sent = Call(transfer, "myTransferSession");
        long first = (long)Call(sent, "LastTickIndex");
        WaitFor(() => (long)Call(sent, "LastTickIndex") > first + 250 && ((System.Collections.ICollection)Call(sent, "Data")).Count < info.channel_count() * 128);
      }
      finally { controller["LSL_SEND"].Execute(); }
      Assert.False((bool)Call(transfer, "isServerStarted"));
      controller["STOP"].Execute();

      controller["LSL_RECEIVE"].Execute();
      Form listener = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "LslListenerForm");
      var log = (RichTextBox)Call(listener, "logTextBox");
      ((Button)Call(listener, "startButton")).PerformClick();
      WaitFor(() => log.Text.Contains("Waiting for connection..."));
      ((Button)Call(listener, "stopButton")).PerformClick();
      WaitFor(() => log.Text.Contains("Closed..."));
      Assert.Equal("---", ((Label)Call(listener, "valLabel")).Text);
      listener.Close();
      // Each EEG lead goes as the type EEG.
      Assert.All(System.Xml.Linq.XElement.Parse(described).Descendants("channel").Where(c => ((string)c.Element("name")).StartsWith("F")),
        c => Assert.Equal("EEG", (string)c.Element("type")));
    }

    // The job: the add-on buttons open the pulse oximetry and body position panels; for the
    // recording (no pulse, saturation or position channel) they say so.
    [Fact]
    public void ThePulseAndBodyPositionPanelsOpenAndTellWhatTheRecordingLacks()
    {
      var controller = (CommandManager)Call(form, "controller");
      object dock = Call(form, "DockManager");
      controller["PULSEOXY"].Execute();
      controller["BODYPOS"].Execute();
      Application.DoEvents();
      object pulse = Call(dock, "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "PulseOxyInfoPanel"), false);
      object position = Call(dock, "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "BodyPosInfoPanel"), false);
      Assert.True((bool)Call(dock, "IsShowed", pulse));
      Assert.True((bool)Call(dock, "IsShowed", position));
      Assert.Equal("--", ((Control)Call(pulse, "labelPulse")).Text);
      Assert.Equal(Strings.MeasureDlg_State_NoMandatoryChannel, ((Control)Call(pulse, "labelSaturationBanner")).Text);
      Assert.Equal(Strings.BodyPositionDlg_Banner_NoChannel, ((Control)Call(Call(position, "ErrorControl"), "labelMessage")).Text);
    }

    // The job: the exercise pack beside the program, its folder named under the key the presenter
    // library reads, is listed among the presenters the biofeedback manager offers.
    [Fact]
    public void TheInstalledExercisePackIsListedAmongThePresenters()
    {
      string folder = Path.GetDirectoryName(Studio.Location);
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      // As the input module's start has them: enabled, in their folders of the configuration.
      var presenters = (Ralvidor.Parameters.LibraryBase<PresenterDescription>)Call(program, "PresDescriptionList");
      var playlists = (Ralvidor.Parameters.LibraryBase)Call(program, "PlayListList");
      bool[] enabled = { presenters.Enabled, playlists.Enabled };
      presenters.Enabled = playlists.Enabled = true;
      presenters.BaseLibraryPath = Ralvidor.Parameters.PathParameters.BFBPresentersPath;
      playlists.BaseLibraryPath = Ralvidor.Parameters.PathParameters.PlayListsPath;
      using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Ralvidor\BiofeedbackGames"))
        key.SetValue("BFBExercisePack", folder);
      try
      {
        Call(Call(form, "BFBMan"), "UpdatePresentersList");
        PresenterDescription balloon = presenters.Single(p => p.Parameters.Name == "Balloon");
        Assert.True(balloon.Available);
        Assert.Equal(Path.Combine(folder, "BFBExercisePack.dll"), balloon.AssemblyFile);
      }
      finally
      {
        using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Ralvidor\BiofeedbackGames", true))
          key.DeleteValue("BFBExercisePack", false);
        presenters.Enabled = enabled[0];
        playlists.Enabled = enabled[1];
      }
    }
  }
}
