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
    // gallery, which then lists its entries, its first entry picked, and SCENSTART during a recording:
    // each entry's probe is placed in the record in its turn; SCENSTOP ends the run.
    [Fact]
    public void AScenarioRunDuringARecordingPlacesItsProbes()
    {
      var program = new ScenarioProgram();
      program.Parameters.Name = "Rest";
      program.Entries.Add(new ScenarioProgramEntry { Enabled = true, Duration = 1, Name = "Eyes open", Template = new OccurrenceTemplate() });
      program.Entries.Add(new ScenarioProgramEntry { Enabled = true, Duration = 5, Name = "Eyes closed", Template = new OccurrenceTemplate() });
      Call(Studio.GetType("Ralvidor.EEG9.Program"), "InitLibraries");
      ((Ralvidor.Parameters.ScenarioProgramLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "ScenarioProgList")).Add(program);
      Session session = RecordNewDocument();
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
        // The entry picked in the navigator's entry gallery: the first.
        program.CurrentEntry = program.Entries[0];
        Assert.True(Controller["SCENSTART"].Enabled);
        Controller["SCENSTART"].Execute();
        WaitFor(() => session.Depository.Occurrences.OfType<GraphicOccurrence>().Any(o => o.Text == "Eyes closed"));
        Controller["SCENSTOP"].Execute();
        Assert.Single(session.Depository.Occurrences.OfType<GraphicOccurrence>().Where(o => o.Text == "Eyes open"));
      }
      finally { StopInput(); }
    }
  }
}
