using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: a scenario program of the library (two probes) picked in the navigator's scenario
    // gallery, which then lists its entries, its first entry picked there, and SCENSTART during a
    // recording begun after monitoring: each entry's probe is placed in the record, at its place in
    // the record (the monitored stretch before it is not recorded), in its turn, its start button pressed; SCENSTOP ends the run.
    [Fact]
    public void AScenarioRunDuringARecordingPlacesItsProbes()
    {
      var program = new ScenarioProgram();
      program.Parameters.Name = "Rest";
      program.Entries.Add(new ScenarioProgramEntry { Enabled = true, Duration = 1, Name = "Eyes open", Template = new OccurrenceTemplate() });
      program.Entries.Add(new ScenarioProgramEntry { Enabled = true, Duration = 5, Name = "Eyes closed", Template = new OccurrenceTemplate() });
      Call(Studio.GetType("Ralvidor.EEG9.Program"), "InitLibraries");
      ((Ralvidor.Parameters.ScenarioProgramLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "ScenarioProgList")).Add(program);
      Session session = RecordNewDocument(monitorFirst: true);
      try
      {
        Controller["NAVIGATOR"].Execute();
        object navigator = Call(form, "Navigator");
        Call(navigator, "PopulateScenarioModes");
        var programs = (Elegant.Ui.Gallery)Call(navigator, "galleryScenarioProgram");
        Elegant.Ui.GalleryItemControl rest = programs.Popup.Controls.OfType<Elegant.Ui.GalleryItemControl>()
          .Single(c => ((GalleryValue<ScenarioProgram>)c.GalleryItem).Value == program);
        typeof(Elegant.Ui.Gallery).GetMethod("ItemClicked", Any).Invoke(programs, new object[] { rest, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 0, 0, 0) });
        Assert.Equal(2, ((System.Collections.IList)Call(navigator, "ScenarioEntryGallerySource")).Count);
        var entries = (Elegant.Ui.Gallery)Call(navigator, "galleryScenarioProgramEntries");
        typeof(Elegant.Ui.Gallery).GetMethod("ItemClicked", Any).Invoke(entries, new object[] { entries.Controls.OfType<Elegant.Ui.GalleryItemControl>().First(), new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 0, 0, 0) });
        Assert.Same(program.Entries[0], program.CurrentEntry);
        Assert.True(Controller["SCENSTART"].Enabled);
        Controller["SCENSTART"].Execute();
        Assert.True(Controller["SCENSTART"].Checked);
        WaitFor(() => session.Depository.Occurrences.OfType<GraphicOccurrence>().Any(o => o.Text == "Eyes closed"));
        Controller["SCENSTOP"].Execute();
        Assert.False(Controller["SCENSTART"].Checked);
        Assert.Single(session.Depository.Occurrences.OfType<GraphicOccurrence>().Where(o => o.Text == "Eyes open"));
        Assert.All(session.Depository.Occurrences.OfType<GraphicOccurrence>(), o => Assert.InRange(o.ExpandedOffset, 0, session.Parameters.TotalRecordedConservedSampleCount));
      }
      finally { StopInput(); }
    }

    // The job: the navigator's scenario-mode list shows whole at each opening (a popup's window kept from
    // its first opening lays out no item it holds while hidden: the list refilled since stood 40 px wide).
    [Fact]
    public void TheNavigatorsScenarioModeListShowsWholeAtEachOpening()
    {
      Controller["NAVIGATOR"].Execute();
      object navigator = Call(form, "Navigator");
      var modes = (Elegant.Ui.Gallery)Call(navigator, "galleryScenarioProgram");
      var widths = new System.Collections.Generic.List<int>();
      for (int i = 0; i < 2; i++)
      {
        Call(navigator, "PopulateScenarioModes");
        Call(modes, "SetPopupOpen", true);
        widths.Add(modes.Popup.Controls.OfType<Elegant.Ui.GalleryItemControl>().Min(c => c.Width));
        Call(modes, "SetPopupOpen", false);
      }
      Assert.All(widths, width => Assert.InRange(width, modes.Width, int.MaxValue));
    }

    // A fault mended: the navigator's manual timer, started during a recording, counts while it runs
    // (it read 00:00 for ever) and Stop stops it at zero, Start enabled again.
    [Fact]
    public void TheNavigatorsTimerCountsWhileItRuns()
    {
      RecordNewDocument();
      try
      {
        Controller["NAVIGATOR"].Execute();
        object navigator = Call(form, "Navigator");
        var start = (Elegant.Ui.ToggleButton)Call(navigator, "toggleButtonTimerStart");
        var label = (System.Windows.Forms.Control)Call(navigator, "labelManualTimer");
        Assert.True(start.Enabled);
        Call(navigator, "toggleButtonTimerStart_Click", start, System.EventArgs.Empty);
        var stop = (Elegant.Ui.Button)Call(navigator, "buttonTimerStop");
        Assert.True(stop.Enabled && !start.Enabled);
        WaitFor(() => label.Text == "00:02");
        Call(navigator, "buttonTimerStop_Click", stop, System.EventArgs.Empty);
        Assert.Equal("00:00", label.Text);
        Assert.True(start.Enabled && !stop.Enabled);
      }
      finally { StopInput(); }
    }

    // The job: a scenario run during a recording asks at its end whether to stop the data input;
    // Yes stops it as STOP does (the view's input thread ends, STOP is off), the record kept.
    [Fact]
    public void YesAtAScenariosEndStopsTheInput()
    {
      var program = new ScenarioProgram();
      program.Parameters.Name = "Rest";
      program.Entries.Add(new ScenarioProgramEntry { Enabled = true, Duration = 1, Name = "Eyes open", Template = new OccurrenceTemplate() });
      program.CurrentEntry = program.Entries[0];
      Session session = RecordNewDocument();
      try
      {
        var scroll = (System.Threading.Thread)Call(Call(Call(Window, "mview"), "ScrollProcess"), "thread");
        Call(form, "AdoptScenarioProgram", program);
        // The question comes in a pass of the test's message loop (no idle there): a tick answers it.
        var answer = new System.Windows.Forms.Timer { Interval = 200 };
        answer.Tick += delegate
        {
          foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible && f.GetType().Name == "MBox").ToList())
            box.DialogResult = System.Windows.Forms.DialogResult.Yes;
        };
        answer.Start();
        try
        {
          Controller["SCENSTART"].Execute();
          WaitFor(() => !scroll.IsAlive);
        }
        finally { answer.Dispose(); }
        Assert.False(session.Parameters.Inputing);
        Assert.False(Controller["STOP"].Enabled);
        Assert.InRange(session.Parameters.TotalRecordedTranslatedSampleCount, 250, long.MaxValue);
      }
      finally
      {
        if (session.Parameters.Inputing)
          StopInput();
      }
    }
  }
}
