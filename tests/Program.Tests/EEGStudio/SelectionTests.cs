using System.Windows.Forms;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: a left-button drag along the top of the EEG window's plot, with the feature sets
    // the window gives its session, lays the markers (the selection) over the dragged ticks.
    [Fact]
    public void MouseDragAlongTheTopOfTheEEGWindowSelectsItsTicks()
    {
      var view = (PlotView)Call(Call(form, "GetActiveDocumentWindow", true), "mview");
      foreach (var step in new[] { "OnMouseDown:50", "OnMouseMove:100", "OnMouseMove:150", "OnMouseUp:150" })
        typeof(PlotView).GetMethod(step.Split(':')[0], Any).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, int.Parse(step.Split(':')[1]), 1, 0) });
      OccurrenceTail selection = view.BoundSession.Depository.MarkersOccurrence.Tail;
      double perTick = view.TicToViewXFloating(1000) / 1000;
      Assert.InRange(selection.CollapsedOffsetStart, (long)(48 / perTick), (long)(52 / perTick));
      Assert.InRange(selection.CollapsedOffsetStop, (long)(148 / perTick), (long)(152 / perTick));
    }
  }
}
