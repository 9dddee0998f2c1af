using System;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: the gain and speed commands (ribbon, navigator, keys and wheel all execute them)
    // step the opened document's view: the gain a step finer or coarser, the screen a step shorter
    // or longer.
    [Fact]
    public void GainAndSpeedCommandsStepTheOpenedDocumentsView()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      Func<double> gain = () => session.View.GroupManager.GetMasterGroup().Gain.GainCodeToGainFactor();

      double before = gain();
      controller["GAININC"].Execute();
      Assert.True(gain() < before);
      controller["GAINDEC"].Execute();
      controller["GAINDEC"].Execute();
      Assert.True(gain() > before);

      Assert.Equal(SpeedCode.x10, session.Parameters.SpeedCode);
      controller["SPEEDINC"].Execute();
      Assert.Equal(SpeedCode.x8, session.Parameters.SpeedCode);
      controller["SPEEDDEC"].Execute();
      controller["SPEEDDEC"].Execute();
      Assert.Equal(SpeedCode.x16, session.Parameters.SpeedCode);
    }
  }
}
