using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    /// <summary>A colour drawn as the scale's one (the electrode's cap shades it a little).</summary>
    static bool Near(System.Drawing.Color drawn, System.Drawing.Color scale)
    {
      return System.Math.Abs(drawn.R - scale.R) + System.Math.Abs(drawn.G - scale.G) + System.Math.Abs(drawn.B - scale.B) < 64;
    }

    /// <summary>A new document monitoring the device simulator, its first second shown.</summary>
    Session MonitorNewDocument()
    {
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.EEG) };
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new object[] { null }));
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      Controller["MON"].Execute();
      WaitFor(() => session.Parameters.FreeConserveSampleStop > 250);
      return session;
    }

    // The job: while a new document monitors the device simulator, the impedance command shows
    // the wizard's stand-alone impedance page, its scale the library's impedance threshold scale,
    // over the device's measured impedances of the montage's leads, each lead on the head in the
    // scale's colour of its impedance.
    [Fact]
    public void TheImpedanceCommandShowsTheMonitoredLeadsImpedances()
    {
      Config.Data.InputDefPar.SetRefMode(0, ReferentOperationMode.ORIGINAL);
      Session session = MonitorNewDocument();

      string scale = null;
      List<ImpedanceElement> shown = null;
      List<UID> onHead = null;
      var colours = new List<System.Drawing.Color>();
      var expected = new List<System.Drawing.Color>();
      MainWindowJobsTests.WhileShown("WizardDlg", dlg =>
      {
        object page = ((IEnumerable)Call(dlg, "PageList")).Cast<object>().Single();
        scale = ((GradientScale)Call(Call(page, "ImpScaleControl"), "ActiveScale_")).Parameters.ServiceID;
        var resources = (List<Resource_MultiChannel>)Call(Call(page, "ResMan"), "GetMasterEngagedResources");
        shown = resources.Single().ImpedanceArray.Where(e => e.PresentInMontage && e.ResultValue > 0).ToList();
        object head = Call(page, "ImpHeadControl");
        var items = (List<UIDItem>)Call(head, "VisibleUIDItems");
        onHead = items.Select(i => i.uid).ToList();
        GradientScale impedances = ((Ralvidor.Parameters.InputDefaultParameters)Call(Call(page, "ResMan"), "InputDefPar")).ActiveImpedanceScale;
        foreach (UIDItem item in items)
        {
          double value = shown.Single(e => e.LogicalUID == item.uid).ResultValue;
          expected.Add(impedances.Palette[ImpedanceCommon.ImpedanceValueToScaleIndex_(value, impedances.LogBase, impedances.Palette.Length - 1)]);
        }
        // The head's update thread has the colours drawn at its pace (100 ms), on this thread.
        var watch = System.Diagnostics.Stopwatch.StartNew();
        do
        {
          System.Windows.Forms.Application.DoEvents();
          var shadow = (System.Drawing.Bitmap)Call(head, "Shadow");
          colours = items.Select(i => shadow.GetPixel((int)i.Coords.X, (int)i.Coords.Y)).ToList();
        }
        while (!colours.Zip(expected, Near).All(near => near) && watch.Elapsed.TotalSeconds < 5);
      }, () => Controller["IMP"].Execute());
      var scroll = (Thread)Call(Call(Call(Window, "mview"), "ScrollProcess"), "thread");
      Controller["STOP"].Execute();
      WaitFor(() => !scroll.IsAlive);

      Assert.Equal("thresholdex", scale);
      Assert.Equal(session.View.Channels.Cast<ViewCompositeChannel>().Select(c => c.UID).Distinct().OrderBy(u => u),
        shown.Select(e => e.LogicalUID).OrderBy(u => u));
      Assert.Equal(shown.Select(e => e.LogicalUID).OrderBy(u => u), onHead.OrderBy(u => u));
      Assert.All(colours.Zip(expected, Near), Assert.True);
    }

    // The job: on an opened record the input's commands are off (their buttons grey), and their keys
    // do nothing either: Insert, through the program's key manager, does not run MON (which started
    // the input into the record, and hung there).
    [Fact]
    public void AnInputKeyDoesNothingOnAnOpenedRecord()
    {
      object keys = Call(Studio.GetType("Ralvidor.EEG9.Program"), "KeyManager");
      Call(keys, "Initialize");
      Call(form, "UpdateCommands");
      Assert.False(Controller["MON"].Enabled);
      bool ran = false;
      Controller["MON"].OnExecute = delegate { ran = true; };
      Call(keys, "ProcessMessageForForm", System.Windows.Forms.Message.Create(((System.Windows.Forms.Control)Window).Handle, 0x100, (System.IntPtr)0x2D, System.IntPtr.Zero), form);
      Assert.False(ran);
    }

    // The job (-test): during MON the test mode's Shift+R command (IMP_MON) is on and runs the
    // device's impedance switch, DeviceController.SwitchImpRecord (it stood a pending command, off).
    [Fact]
    public void TheInputImpedanceCommandRunsDuringMonitoring()
    {
      MonitorNewDocument();
      try
      {
        Call(form, "UpdateCommands");
        Assert.True(Controller["IMP_MON"].Enabled);
        Controller["IMP_MON"].Execute();
      }
      finally { StopInput(); }
    }
  }
}
