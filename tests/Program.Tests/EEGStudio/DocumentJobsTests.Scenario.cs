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
  }
}
