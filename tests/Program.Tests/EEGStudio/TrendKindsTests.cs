using System;
using System.Linq;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: the trend library's spectrum (SPECTRA, as the library offers it) added to the board
    // takes the dashboard's spectrum settings, so TR_CALCALL calculates it.
    [Fact]
    public void ALibrarySpectrumTrendCalculatesWithTheDashboardsSpectrumSettings()
    {
      var controller = (CommandManager)Call(form, "controller");
      var board = (DashboardTrendsCompound)Call(Window, "dashboard");
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      var library = (TrendDescriptionLibrary)Call(program, "TrendDescList");

      controller["TR_SW"].Execute();
      var before = board.TrendSlotList.Select(t => t.Layout.InstanceID).ToList();
      Call(Studio.GetType("Ralvidor.EEG9.Managers.TrendProcessingManager"), "AddTrend", form,
        library.GetTrendDescription(new TrendKind(TrendBaseDataType.SPECTRA)), TrendRequestMode.All);
      int id = board.TrendSlotList.Single(t => !before.Contains(t.Layout.InstanceID)).Layout.InstanceID;
      try
      {
        // Without them the FFT shard stops on a message box.
        Assert.IsType<TrendSpectrumCalculationParameters>(board.Pars.GetCalculationParameters(board.Pars.Layout.GetTrendSlotLayout(id).Kind));
        program.GetField("TestModeEnabled").SetValue(null, true);
        try { controller["TR_CALCALL"].Execute(); }
        finally { program.GetField("TestModeEnabled").SetValue(null, false); }
        DashScrollerTrend slot = board.TrendSlotList.Single(t => t.Layout.InstanceID == id);
        Assert.True(slot.DataBankAssigned);
        Assert.Equal(TrendErrorState.OK, slot.Layout.ErrorState);
      }
      finally
      {
        // The board's layout outlives the document: the next test's board starts without this trend.
        board.Pars.Layout.RemoveTrendSlotLayout(id);
        Call(Window, "SaveDashboardParameters", true);
      }
    }
  }
}
