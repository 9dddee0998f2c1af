using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: with the device simulator chosen, the impedance command shows the wizard's
    // stand-alone impedance page, its scale the library's impedance threshold scale.
    [Fact]
    public void TheImpedanceCommandShowsTheImpedancePageWithItsScale()
    {
      List<DeviceDescription> found = DeviceDetector.EnumerateHardwareLaunch(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator,
        EnumOptions.RefreshUserAttach, HardwareType.Primary, Config.Data.SysPar);
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription> { found.Single() };
      string scale = null;
      MainWindowJobsTests.WhileShown("WizardDlg", dlg =>
      {
        object page = ((IEnumerable)Call(dlg, "PageList")).Cast<object>().Single();
        scale = ((GradientScale)Call(Call(page, "ImpScaleControl"), "ActiveScale_")).Parameters.ServiceID;
      }, () => Controller["IMP"].Execute());
      Assert.Equal("thresholdex", scale);
    }
  }
}
