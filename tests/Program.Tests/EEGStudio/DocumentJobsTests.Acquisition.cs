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

    // The job: a recording's file says the rate its input ran at, the configured one as the
    // simulator takes it: its data source as its time info; a label placed on the trace while it
    // records lies in the record.
    [Fact]
    public void ARecordingsFileSaysTheRateItsInputRanAt()
    {
      Config.Data.InputDefPar.SamplingFrequency = 250;
      Session session = RecordNewDocument();
      double running;
      try
      {
        var devices = (List<DeviceInput>)Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "DeviceController"), "DeviceList");
        running = ((Resource_MultiChannel)devices.Single().ActiveDeviceDescription.Resource).EmitterFactory.SamplingFrequency;
        var view = (Ralvidor.GARLARAView.PlotView)Call(Window, "mview");
        // A little after the record's start, which the scrolling view shows right of its origin.
        var at = new System.Drawing.Point(-view.GetViewX().Value + 20, view.Height / 3);
        Cursor.Position = view.PointToScreen(at);
        Call(form, "OnExternalContextMenu", view, new Ralvidor.GARLARAView.ExternalContextEventArgs(Ralvidor.CommonData.ExternalContextMode.General, -1, 0, 0, at.X, at.Y));
        ((Elegant.Ui.Button)Call(Call(form, "ContextMan"), "buttonCreateCommentLabel")).PerformClick();
        Control editor = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Cast<Control>()).SelectMany(c => c.Controls.Cast<Control>())
          .Single(c => c.GetType().Name == "LabelTextEditor");
        var box = (TextBox)Call(editor, "textBox");
        box.Text = "while recording";
        Call(editor, "TextBox_KeyDown", box, new KeyEventArgs(Keys.Enter));
      }
      finally { StopInput(); }
      string saved = ((GARLARADocument)Call(form, "DocumentFile")).DocumentFileName;
      Call(form, "CloseGARLARADocument");
      GARLARADocument doc = Reopen(saved);
      Session reopened = doc.GetSession(0);
      doc.CloseDocument();

      Assert.Equal(250, running);
      Assert.Equal(250, reopened.Input.DataSources.Single().SamplingFrequency);
      Assert.Equal(250, reopened.Depository.TimeInfo.SamplingFrequency);
      var label = reopened.Depository.Occurrences.OfType<Ralvidor.ObsaNor.Depository.GraphicOccurrence>().Single(o => o.Text == "while recording");
      Assert.InRange(label.ExpandedOffset, 0, reopened.Input.DataSources.Single().TotalExpandedSampleCount);
    }

    // The job: a document closed while it monitors asks first; confirmed, its input stops while
    // the document's file is open, and no header is written into the working folder.
    [Fact]
    public void ADocumentClosedWhileMonitoringStopsItsInputBeforeItsFileCloses()
    {
      string stray = System.IO.Path.Combine(Environment.CurrentDirectory, GARLARADocument.RootFileName);
      System.IO.File.Delete(stray);
      Session session = MonitorNewDocument();

      MainWindowJobsTests.WhileShown("MBox", box => box.DialogResult = DialogResult.Yes, () => Call(form, "CloseGARLARADocument"));

      Assert.Null(Call(form, "DocumentFile"));
      Assert.False(session.Parameters.Inputing);
      Assert.False(System.IO.File.Exists(stray));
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
