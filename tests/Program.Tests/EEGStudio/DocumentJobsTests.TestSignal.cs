using System.Collections.Generic;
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
    /// <summary>A new document recording from the amplifier simulator.</summary>
    Session RecordNewDocument()
    {
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.EEG) };
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new object[] { null }));
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      Controller["REC"].Execute();
      WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= 250);
      return session;
    }

    /// <summary>STOP, and the view's input thread ended (its last request answered as the form pumps).</summary>
    void StopInput()
    {
      var scroll = (System.Threading.Thread)Call(Call(Call(Window, "mview"), "ScrollProcess"), "thread");
      Controller["STOP"].Execute();
      WaitFor(() => !scroll.IsAlive);
    }

    // The job: TEST switches the amplifier's test signal on while it records (the simulator's
    // square on each lead) and off again.
    [Fact]
    public void TheTestCommandSwitchesTheTestSignal()
    {
      Session session = RecordNewDocument();
      try
      {
        Assert.True(Controller["TEST"].Enabled);
        Controller["TEST"].Execute();
        Assert.True(session.SharedParameters.TestSignalActive);
        Assert.True(Controller["TEST"].Checked);
        Controller["TEST"].Execute();
        Assert.False(session.SharedParameters.TestSignalActive);
      }
      finally { StopInput(); }
    }
  }
}
