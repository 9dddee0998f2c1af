using System;
using System.Linq;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.GARLARAView.Dashboard;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: TR_SW shows the EEG window's trend board under its plot; a trend added to it (as
    // the trend menus add one) has no values until TR_CALCALL calculates the board's trends over
    // the record and fills its slot; TR_ABSTIME switches the board's time line to the time of day,
    // TR_TIME hides it, the slot taking its place.
    [Fact]
    public void TrendCommandsShowTheBoardCalculateItsTrendsAndSwitchItsTimeLine()
    {
      var controller = (CommandManager)Call(form, "controller");
      var board = (DashboardTrendsCompound)Call(Window, "dashboard");
      Type program = Studio.GetType("Ralvidor.EEG9.Program");

      controller["TR_SW"].Execute();
      Assert.True((bool)Call(Window, "TrendsActive"));
      Assert.True(board.Height > 0);
      Call(Studio.GetType("Ralvidor.EEG9.Managers.TrendProcessingManager"), "AddTrend", form,
        new TrendDescription { Kind = new TrendKind(TrendBaseDataType.Spectrum) }, TrendRequestMode.All);
      Assert.False(board.TrendSlotList.Single().DataBankAssigned);

      // The record (3 s) is shorter than the minute a trend needs, which the test mode makes a second.
      program.GetField("TestModeEnabled").SetValue(null, true);
      try { controller["TR_CALCALL"].Execute(); }
      finally { program.GetField("TestModeEnabled").SetValue(null, false); }
      DashScrollerTrend slot = board.TrendSlotList.Single();
      Assert.True(slot.DataBankAssigned);
      Assert.Equal(TrendErrorState.OK, slot.Layout.ErrorState);

      controller["TR_ABSTIME"].Execute();
      Assert.True(board.Pars.Layout.TimeLinePar.AbsoluteTimeMode);
      int top = slot.GetInternalArea().Rect.Top;
      controller["TR_TIME"].Execute();
      Assert.False(board.GetSlot(DashboardBuilder.TimeLineSlotName).Visible);
      Assert.True(board.TrendSlotList.Single().GetInternalArea().Rect.Top < top);
    }

    // A fault mended: a resize of the window draws the board under the traces at once, the time
    // line's labels with it (the resize's text lists, bars' contents and objects' states were bits no
    // slot drew: the board laid out anew at its size stayed blank until its next update).
    [Fact]
    public void AResizedWindowDrawsTheBoardAtOnce()
    {
      var controller = (CommandManager)Call(form, "controller");
      var board = (DashboardTrendsCompound)Call(Window, "dashboard");
      controller["TR_SW"].Execute();
      ((System.Windows.Forms.Form)form).Width -= 100;
      var line = ((DashScrollerWithFillers)board.GetSlot(DashboardBuilder.TimeLineSlotName)).GetInternalArea().Rect;
      var shadow = (System.Drawing.Bitmap)Call(board, "bitmapAreaShadow");
      Assert.Contains(Enumerable.Range(0, line.Width * line.Height), i => { var p = shadow.GetPixel(line.Left + i % line.Width, line.Top + i / line.Width); return p.R + p.G + p.B < 200; });
    }

    // The job: TR_WIDEUP makes the selected trend taller, the board with it, and the view above it
    // lays its traces out with the leads' names at once: the layout a resize gives it moves none. Two
    // steps: a 20 px step that crosses the renderer's 64 px working size renews the renderer, which
    // lays everything out anew; the other stays within it.
    [Fact]
    public void TheHeightUpCommandLaysTheTracesOutWithTheNames()
    {
      var controller = (CommandManager)Call(form, "controller");
      var view = (Ralvidor.GARLARAView.PlotView)Call(Window, "mview");
      controller["TR_SW"].Execute();
      Call(Studio.GetType("Ralvidor.EEG9.Managers.TrendProcessingManager"), "AddTrend", form,
        new TrendDescription { Kind = new TrendKind(TrendBaseDataType.Spectrum) }, TrendRequestMode.All);
      // The rows the traces darken in a column of the record (3 s of the 10 s page).
      Func<int[]> traces = () =>
      {
        System.Drawing.Bitmap shot = view.Renderer.GetBitmap(new System.Drawing.Rectangle(0, 0, view.Renderer.ViewArea.Width, view.Renderer.ViewArea.Height));
        return Enumerable.Range(0, shot.Height).Where(y => { var p = shot.GetPixel(shot.Width / 10, y); return p.R + p.G + p.B < 60; }).ToArray();
      };
      for (int step = 0; step < 2; step++)
      {
        int height = view.Height;
        controller["TR_WIDEUP"].Execute();
        Assert.True(view.Height < height);
        int[] drawn = traces();
        Assert.NotEmpty(drawn);
        view.ComplexResize();
        Assert.Equal(traces(), drawn);
      }
    }
  }
}
