using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  // The acquisition tests: the document form's input commands on the device simulator. (In a file
  // that sorts after CommandLineTests.cs, so that the class keeps its place in the collection's order.)
  public partial class DocumentJobsTests
  {
    static void WaitFor(Func<bool> condition)
    {
      var watch = Stopwatch.StartNew();
      while (!condition() && watch.Elapsed.TotalSeconds < 20)
      {
        Application.DoEvents();
        Thread.Sleep(10);
      }
      Assert.True(condition());
    }

    /// <summary>The simulator of that kind (amplifier, photic or sound stimulator; of amplifiers the first, not the recorder) the HAL offers, as the hardware options find it.</summary>
    static DeviceDescription Simulator(HardwareClassID Kind)
    {
      return DeviceDetector.EnumerateHardwareLaunch(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator,
        EnumOptions.RefreshUserAttach, HardwareType.Primary, Config.Data.SysPar).First(d => d.HardwareClass == Kind);
    }

    // The job: with the device simulator the hardware options offer chosen as the device (the
    // referent as a fresh configuration has it), a new document monitors its input, records two
    // seconds of it and stops; the document holds the recorded samples and saves them.
    [Fact]
    public void MonitoringRecordingAndStopLeaveTheRecordInANewDocument()
    {
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.EEG) };
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new object[] { null }));
      var document = (GARLARADocument)Call(form, "DocumentFile");
      Session session = document.GetSession(0);
      var controller = (CommandManager)Call(form, "controller");

      controller["MON"].Execute();
      WaitFor(() => session.Parameters.FreeConserveSampleStop > 250);
      controller["REC"].Execute();
      WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= 500);
      // The view's input thread ends with a last request to the view, answered as the form pumps.
      var scroll = (Thread)Call(Call(Call(Window, "mview"), "ScrollProcess"), "thread");
      controller["STOP"].Execute();
      WaitFor(() => !scroll.IsAlive);

      Assert.False(session.Parameters.Inputing);
      long recorded = session.Input.DataSources.Single().TotalExpandedSampleCount;
      Assert.InRange(recorded, 500, 20 * 500);
      string saved = document.DocumentFileName;
      Call(form, "CloseGARLARADocument");
      GARLARADocument doc = Reopen(saved);
      Assert.Equal(recorded, doc.GetSession(0).Input.DataSources.Single().TotalExpandedSampleCount);
      doc.CloseDocument();
    }

    // The job: on the hardware options page, with the simulators' vendor and protocol current, the
    // device list offers the amplifier simulator; its check box taken and OK pressed, it is the
    // main device, and a new document monitors it.
    [Fact]
    public void TheSimulatorChosenOnTheHardwarePageIsMonitored()
    {
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription>();
      Config.Data.InputDefPar.MainDeviceDetectMode = new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator);
      ChooseOnTheHardwarePage("PrimaryDevSel", "SIM00001");
      Assert.Equal("SIM00001", Config.Data.InputDefPar.MainDevDesc.Single().DriverSerialNumber);

      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new object[] { null }));
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      ((CommandManager)Call(form, "controller"))["MON"].Execute();
      WaitFor(() => session.Parameters.FreeConserveSampleStop > 250);
      var scroll = (Thread)Call(Call(Call(Window, "mview"), "ScrollProcess"), "thread");
      ((CommandManager)Call(form, "controller"))["STOP"].Execute();
      WaitFor(() => !scroll.IsAlive);
    }

    // The fault: the page entered again (the amplifier simulator chosen and kept checked, both lists on the
    // simulators' vendor and protocol) filled its main list only, so the auxiliary list stayed
    // empty; now it offers the photic simulator, and its check box taken and OK it is the
    // auxiliary device.
    [Fact]
    public void TheHardwarePageEnteredAgainOffersTheAuxiliarySimulators()
    {
      DeviceDescription amplifier = Simulator(HardwareClassID.EEG);
      amplifier.DependentDevice = true;
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription> { amplifier };
      Config.Data.InputDefPar.AuxDevDesc = new List<DeviceDescription>();
      Config.Data.InputDefPar.MainDeviceDetectMode = Config.Data.InputDefPar.SecondaryDeviceDetectMode = new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator);
      ChooseOnTheHardwarePage("SecondaryDevSel", "SIM00002");
      Assert.Equal("SIM00002", Config.Data.InputDefPar.AuxDevDesc.Single().DriverSerialNumber);
    }

    /// <summary>
    /// The hardware options page opened, the device of that serial number taken by its check box in
    /// the selector of that name once the page lists it (its enumeration follows a pass of the
    /// message loop; ten seconds at most), and OK.
    /// </summary>
    void ChooseOnTheHardwarePage(string Selector, string SerialNumber)
    {
      int ticks = 0;
      var timer = new System.Windows.Forms.Timer { Interval = 200 };
      timer.Tick += delegate
      {
        Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "ApplicationOptionsDlg");
        if (dlg == null)
          return;
        object selector = Call(Call(dlg, "GetPage", PageID.Hardware), Selector);
        object item = ((Elegant.Ui.Gallery)Call(selector, "galleryDevices")).Items.Cast<GalleryValue<IDeviceDescriptionLink>>()
          .FirstOrDefault(v => ((DeviceDescription)v.Value).DriverSerialNumber == SerialNumber);
        if (item == null && ++ticks < 50)
          return;
        timer.Stop();
        if (item != null)
        {
          Type area = Studio.GetType("Ralvidor.EEG9.DeviceSelector").GetNestedType("DeviceItemAreaType", Any);
          var box = (System.Drawing.Rectangle)Call(selector, "GetDeviceItemArea", Enum.Parse(area, "LeadCheckBox"), item);
          Call(selector, "ClickItem", item, new System.Drawing.Point(box.X + box.Width / 2, box.Y + box.Height / 2), false);
        }
        dlg.DialogResult = DialogResult.OK;
      };
      timer.Start();
      try { Call(form, "ShowApplicationOptions", Studio.GetType("Ralvidor.EEG9.HardwareOptionsPageEx"), ApplicationOptionsFlags.Single); }
      finally { timer.Dispose(); }
    }
  }
}
