using System;
using System.Linq;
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

    // The job: after a label placed from the view's menu, a quick drag along the top selects (Mono
    // gave the drag's end as a move before the press, which left the drag's own move there unseen:
    // the selection kept one edge and ARTMARK marked nothing).
    [Fact]
    public void AQuickDragAfterALabelPlacedFromTheMenuSelects()
    {
      var view = (PlotView)Call(Window, "mview");
      PlaceLabel(view, "Lab X");
      foreach (var step in new[] { "OnMouseMove:150:None", "OnMouseDown:50:Left", "OnMouseMove:150:Left", "OnMouseUp:150:Left" })
        typeof(PlotView).GetMethod(step.Split(':')[0], Any).Invoke(view, new object[] { new MouseEventArgs((MouseButtons)Enum.Parse(typeof(MouseButtons), step.Split(':')[2]), 1, int.Parse(step.Split(':')[1]), 1, 0) });
      OccurrenceTail selection = view.BoundSession.Depository.MarkersOccurrence.Tail;
      Assert.InRange(view.TicToViewXFloating(selection.CollapsedOffsetStop - selection.CollapsedOffsetStart), 98, 102);
    }

    // The job: after a label is removed from the view's menu while markers are set, a drag along the
    // top selects and ARTMARK marks it (the removal cleared the depository's markers, and nothing found them again).
    [Fact]
    public void ADragAfterALabelRemovedSelectsAndMarks()
    {
      var view = (PlotView)Call(Window, "mview");
      var controller = (Ralvidor.CommandManagement.CommandManager)Call(form, "controller");
      PlaceLabel(view, "Lab X");
      Action<int, int> drag = (from, to) => { foreach (var step in new[] { "OnMouseDown:" + from, "OnMouseMove:" + to, "OnMouseUp:" + to })
        typeof(PlotView).GetMethod(step.Split(':')[0], Any).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, int.Parse(step.Split(':')[1]), 1, 0) }); };
      drag(50, 100);
      Call(form, "RemoveClusterOrWholeOccurrence", Window, view.BoundSession.Depository.Occurrences.OfType<GraphicOccurrence>().Single(o => o.Text == "Lab X"));
      drag(150, 250);
      Call(form, "UpdateCommands");
      Assert.True(controller["ARTMARK"].Enabled);
      controller["ARTMARK"].Execute();
      Occurrence artifact = view.BoundSession.Depository.Occurrences.Single(o => o.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.Artifact);
      Assert.InRange(view.TicToViewXFloating(artifact.Tail.CollapsedOffsetStop - artifact.Tail.CollapsedOffsetStart), 98, 102);
    }

    // The job: the selection's caption (MARKERS) stands at its start, also after a second drag
    // elsewhere (it stayed where the markers' own offset was last recalculated).
    [Fact]
    public void TheSelectionsCaptionStandsAtItsStart()
    {
      var view = (PlotView)Call(Window, "mview");
      foreach (var step in new[] { "OnMouseDown:50", "OnMouseMove:150", "OnMouseUp:150", "OnMouseDown:300", "OnMouseMove:400", "OnMouseUp:400" })
        typeof(PlotView).GetMethod(step.Split(':')[0], Any).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, int.Parse(step.Split(':')[1]), 1, 0) });
      double start = view.TicToViewXFloating(view.BoundSession.Depository.MarkersOccurrence.Tail.CollapsedOffsetStart);
      Assert.InRange(view.ObjMarkers.Resource.Left, start - 1, start + 1);
    }
  }
}
