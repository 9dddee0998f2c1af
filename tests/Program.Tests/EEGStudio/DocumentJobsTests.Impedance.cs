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
    // The job: while a new document monitors the device simulator, the impedance command shows
    // the wizard's stand-alone impedance page, its scale the library's impedance threshold scale,
    // over the device's measured impedances of the montage's leads.
    [Fact]
    public void TheImpedanceCommandShowsTheMonitoredLeadsImpedances()
    {
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.EEG) };
      Config.Data.InputDefPar.SetRefMode(0, ReferentOperationMode.ORIGINAL);
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new object[] { null }));
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      Controller["MON"].Execute();
      WaitFor(() => session.Parameters.FreeConserveSampleStop > 250);

      string scale = null;
      List<ImpedanceElement> shown = null;
      MainWindowJobsTests.WhileShown("WizardDlg", dlg =>
      {
        object page = ((IEnumerable)Call(dlg, "PageList")).Cast<object>().Single();
        scale = ((GradientScale)Call(Call(page, "ImpScaleControl"), "ActiveScale_")).Parameters.ServiceID;
        var resources = (List<Resource_MultiChannel>)Call(Call(page, "ResMan"), "GetMasterEngagedResources");
        shown = resources.Single().ImpedanceArray.Where(e => e.PresentInMontage && e.ResultValue > 0).ToList();
      }, () => Controller["IMP"].Execute());
      var scroll = (Thread)Call(Call(Call(Window, "mview"), "ScrollProcess"), "thread");
      Controller["STOP"].Execute();
      WaitFor(() => !scroll.IsAlive);

      Assert.Equal("thresholdex", scale);
      Assert.Equal(session.View.Channels.Cast<ViewCompositeChannel>().Select(c => c.UID).Distinct().OrderBy(u => u),
        shown.Select(e => e.LogicalUID).OrderBy(u => u));
    }
  }
}
