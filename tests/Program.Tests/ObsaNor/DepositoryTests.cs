using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.ObsaNor
{
  public class DepositoryTests
  {
    // The job: events are added to a session's depository (each counted and stamped with a
    // time) and removed by kind, within a range of ticks or all of them.
    [Fact]
    public void AddsAndRemovesEvents()
    {
      var session = new Session();
      var early = new Occurrence(GlobalOccurrenceType.Stimulus, 100, 100);
      var late = new Occurrence(GlobalOccurrenceType.Stimulus, 400, 400);
      var artifact = new Occurrence(GlobalOccurrenceType.Artifact, 200, 300);
      session.AddOccurrenceToDepository(early);
      session.AddOccurrenceToDepository(late);
      session.AddOccurrenceToDepository(artifact);
      Assert.Equal(3, session.Depository.Occurrences.Count);
      Assert.Equal(3, session.Depository.TotalIndex);
      Assert.NotEqual(System.DateTime.MinValue, early.AbsoluteDateTime);

      // Stimuli touching ticks 0..250 go; the artifact, though in range, is of another kind.
      session.Depository.RemoveManyOccurrences(GlobalOccurrenceType.Stimulus, 0, 250);
      Assert.Equal(OccurrenceStatus.Deleted, early.Status);
      Assert.NotEqual(OccurrenceStatus.Deleted, late.Status);
      Assert.NotEqual(OccurrenceStatus.Deleted, artifact.Status);

      // Without a range every event of the kind goes.
      session.Depository.RemoveManyOccurrences(GlobalOccurrenceType.Artifact);
      Assert.Equal(OccurrenceStatus.Deleted, artifact.Status);
      Assert.NotEqual(OccurrenceStatus.Deleted, late.Status);
    }

    // The job: an interval marked inside a clustered event's wider cluster of the same ID leaves
    // that cluster whole.
    [Fact]
    public void AClusterMarkedInsideAWiderOneKeepsIt()
    {
      var clusters = new TailClusterList(1);
      clusters.IntegrateItem(new TailCluster(1, 100, 500), 0, true);
      clusters.IntegrateItem(new TailCluster(1, 200, 300), 0, true);
      var kept = Assert.Single(clusters.Items);
      Assert.Equal(100, kept.ExpandedOffsetStart);
      Assert.Equal(500, kept.ExpandedOffsetStop);
    }
  }
}
