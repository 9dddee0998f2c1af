using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The measurement window of the opened record over its whole record, shown beside its EEG
    // window (no command of the form names the opening of a processing window).
    DockContent ShowMeasurementWindow()
    {
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      var window = (DockContent)Activator.CreateInstance(Studio.GetType("Ralvidor.EEG9.MeasurementWindow"), Any, null, new object[] { form, session.ID, null }, null);
      Call(Call(window, "ProcessMan"), "SetProcessIntervalOccurrenceList", new List<Occurrence> { new GraphicOccurrence(GlobalOccurrenceType.WholeRecord, 0, session.Parameters.TotalExpandedSampleCountMax, IntervalVisibilityState.Active | IntervalVisibilityState.Visible) });
      Call(window, "CreateContents");
      window.Show((DockPanel)Call(form, "dockPanel"), DockState.Document);
      return window;
    }

    // The job: the window the user brings up is the form's active document, which the processing
    // commands act on; the EEG window brought back takes them away again.
    [Fact]
    public void TheShownWindowIsTheActiveDocumentTheCommandsActOn()
    {
      DockContent eeg = (DockContent)Window;
      DockContent window = ShowMeasurementWindow();
      foreach (var shown in new[] { Tuple.Create(window, true), Tuple.Create(eeg, false), Tuple.Create(window, true) })
      {
        shown.Item1.Activate();
        Assert.Same(shown.Item1, Call(form, "ActiveDocumentWindow"));
        Assert.Same(shown.Item1, Window);
        Controller.ProcessUpdates();
        foreach (string id in new[] { "RECALC", "VSUP", "ZOOMFIT", "VAMP" })
          Assert.Equal(shown.Item2, Controller[id].Enabled);
        Assert.Equal(!shown.Item2, Controller["TR_SW"].Enabled || Controller["GAININC"].Enabled);
      }
      window.Close();
    }

    // The job: RECALC calculates the active processing window over its intervals; ZOOMFIT brings
    // its maps back to their own size.
    [Fact]
    public void RecalcCalculatesTheActiveProcessingWindowAndZoomFitResetsItsMaps()
    {
      DockContent window = ShowMeasurementWindow();
      var manager = Call(window, "ProcessMan");
      Assert.Equal(EEG9ErrorCode.ERROR, Call(manager, "ResultErrorCode"));
      Controller["RECALC"].Execute();
      Assert.Equal(EEG9ErrorCode.Success, Call(manager, "ResultErrorCode"));
      Assert.NotNull(Call(manager, "Processor"));

      var layout = (WindowLayoutParameters)Call(window, "WindowPar");
      layout.ViewMode = GlobalProcessingViewMode.Scalp;
      Call(window, "Complex_Update", ProcUpdateMode.GLOBAL_VALUE_PROCESSING_MODE | ProcUpdateMode.END_PROCESSING_START_CALCULATION, false);
      var zoom = (SubViewModeBaseParameters)Call(window, "ActiveSubViewModePars");
      double size = zoom.ZoomPar.ZoomValues[zoom.ZoomPar.Depth];
      Assert.True(size > 0); // the maps' own size, as the settings' presets give the scalp maps
      zoom.IncreaseZoom(1.5);
      Controller["ZOOMFIT"].Execute();
      Assert.Equal(size, zoom.ZoomPar.ZoomValues[zoom.ZoomPar.Depth]);
      window.Close();
    }
  }
}
