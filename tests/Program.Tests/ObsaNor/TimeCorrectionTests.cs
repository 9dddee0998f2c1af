using System;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.ObsaNor
{
  public class TimeCorrectionTests
  {
    static readonly DateTime T0 = new DateTime(2026, 1, 1, 10, 0, 0);

    // Times go through a double on the way, so they are compared to the millisecond.
    static void Near(DateTime expected, DateTime actual)
    {
      Assert.True((actual - expected).Duration() < TimeSpan.FromMilliseconds(1), expected.ToString("o") + " / " + actual.ToString("o"));
    }

    static TimeCorrectionNodeList<TimeNode> Nodes(params TimeNode[] nodes)
    {
      var list = new TimeCorrectionNodeList<TimeNode>();
      list.Validate(500);
      foreach (var n in nodes) list.Add(n);
      return list;
    }

    // The job: device ticks map to wall-clock time by interpolating between the time nodes, and
    // back; past the last node time runs on at the nominal rate (2 ms a tick at 500 Hz).
    [Fact]
    public void MapsDeviceTicksToTimeAndBack()
    {
      // 1000 ticks are nominally 2 s, but the device clock took 2.1 s.
      var list = Nodes(new TimeNode(TimeNodeFlags.Key, 0, 0, T0, T0),
        new TimeNode(TimeNodeFlags.Key, 1000, 1000, T0.AddSeconds(2.1), T0.AddSeconds(2.1)));

      Near(T0.AddSeconds(1.05), list.GetAbsoluteTime_ForInputOffset(500));
      Near(T0.AddSeconds(3.1), list.GetAbsoluteTime_ForInputOffset(1500));
      Assert.Equal(500, list.GetOffset_ForInputTicks(T0.AddSeconds(1.05)));
      Assert.Equal(1500, list.GetOffset_ForInputTicks(T0.AddSeconds(3.1)));

      // Nodes a day apart (an ambulatory record): the time between them is interpolated too.
      var day = Nodes(new TimeNode(TimeNodeFlags.Key, 0, 0, T0, T0),
        new TimeNode(TimeNodeFlags.Key, 43200000, 43200000, T0.AddHours(24), T0.AddHours(24)));
      Near(T0.AddHours(12), day.GetAbsoluteTime_ForInputOffset(21600000));
    }

    // A node still waiting for its established time does not anchor the interpolation; with no
    // node at all there is no time.
    [Fact]
    public void IgnoresNodesWithoutEstablishedTime()
    {
      var list = Nodes(new TimeNode(TimeNodeFlags.Key, 0, 0, T0, T0),
        new TimeNode(TimeNodeFlags.NeedSearchForEstablishTime, 1000, 1000, T0.AddSeconds(5), T0.AddSeconds(5)));

      Near(T0.AddSeconds(1), list.GetAbsoluteTime_ForInputOffset(500));
      Assert.Equal(DateTime.MinValue, Nodes().GetAbsoluteTime_ForInputOffset(10));
    }
  }
}
