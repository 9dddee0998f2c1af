using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: a scenario program (two probes) made the active one and its first entry picked, as
    // the navigator's galleries do, and SCENSTART during a recording: each entry's probe is placed in the
    // record in its turn; SCENSTOP ends the run.
    [Fact]
    public void AScenarioRunDuringARecordingPlacesItsProbes()
    {
      var program = new ScenarioProgram();
      program.Parameters.Name = "Rest";
      program.Entries.Add(new ScenarioProgramEntry { Enabled = true, Duration = 1, Name = "Eyes open", Template = new OccurrenceTemplate() });
      program.Entries.Add(new ScenarioProgramEntry { Enabled = true, Duration = 5, Name = "Eyes closed", Template = new OccurrenceTemplate() });
      Session session = RecordNewDocument();
      try
      {
        Call(form, "AdoptScenarioProgram", program);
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
