using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.ObsaNor
{
  public class SegmentedProcessorTests
  {
    // Records each segment it is handed: its ticks and the first and last sample read for it.
    class Walker : SegmentedDataProcessor
    {
      readonly InputCompositeChannel channel;
      public readonly List<string> Seen = new List<string>();

      public Walker(Session session, InputCompositeChannel channel) : base(session) { this.channel = channel; }

      public override bool CreateProcessData()
      {
        base.CreateProcessData();
        ProcessWrappersList = new List<Wrapper>();
        AddProcessWrapper(channel, null);
        return InitializeSegmentedDataProcessing(session.Input, SegmentLength);
      }

      protected override bool ProcessSegment(TickInterval interval)
      {
        short[] data = ProcessWrappersList[0].GetDataBox().union.data_short;
        Seen.Add(interval.Start + "-" + interval.Stop + ":" + data[0] + ".." + data[interval.Length - 1]);
        return true;
      }
    }

    // The job: a segmented processor cuts the session's intervals into segments of 1000 ticks
    // (shorter at each interval's end) and hands each one over with its samples.
    [Fact]
    public void WalksIntervalsInSegments()
    {
      var session = new Session();
      var source = new DataSource(MatrixDataType.shorts, 250) { Lines = 1 };
      session.Input.AddDataSource(source);
      source.DeployMatrixWindow(4000);
      var matrix = (CyclicDataMatrix<short>)source.AccessMatrix();
      for (int t = 0; t < 4000; t++) matrix.data[t] = (short)t;
      matrix.TickStop = matrix.SafeBoundTickStop = 4000;
      var channel = new InputCompositeChannel(UID.Fp1) { DataSourceID = source.ID, DataIndex = 0 };

      var walker = new Walker(session, channel);
      Assert.True(walker.CreateProcessData());
      walker.CreateSegmentList(new List<TickInterval> { new TickInterval(0, 2500), new TickInterval(3000, 3500) });
      walker.ProcessDataInterval();

      Assert.Equal(new[] { "0-1000:0..999", "1000-2000:1000..1999", "2000-2500:2000..2499", "3000-3500:3000..3499" }, walker.Seen);
      Assert.Equal(3500, walker.SegmentTickTotalStop);
    }
  }
}
