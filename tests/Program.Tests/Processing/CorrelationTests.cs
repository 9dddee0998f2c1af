/*
 * Checks the correlation calculator with only the central value and the strongest extremum
 * position measured. It must report +1 at zero lag for two copies of a noisy 10 Hz sine, and -1
 * for a copy and its inverse.
 */
using System;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using Xunit;

namespace Program.Tests.Processing
{
  public partial class CalculatorTests
  {
    // The job: the correlation of two channels carrying the same signal is 1 at lag 0, and of a
    // channel and its inverse -1.
    [Fact]
    public void CorrelationOfIdenticalChannelsIsOne()
    {
      int ticks = Rate * 16;
      var noise = new Random(5);
      var n = new double[ticks];
      for (int t = 0; t < ticks; t++) n[t] = noise.NextDouble() * 400 - 200;
      // All channels share the one noise array, so O1 and O2 are identical and P3 is exactly their
      // negative. Oz, the common referent, is 0. pair(k) below looks up the fibre for channels k
      // and 0.
      var session = MakeSession(ticks, (t, l) => l == 3 ? 0 : (l == 2 ? -1 : 1) * (1000 * Math.Sin(2 * Math.PI * 10 * t / Rate) + n[t]), UID.O1, UID.O2, UID.P3, UID.Oz);
      var parameters = new CorrelationCalcParameters();
      parameters.Validate();
      parameters.MsrSet = new MeasureSet();
      parameters.MsrSet.items.Add(new MeasureItem(MeasureID.CentralValue, true));
      parameters.MsrSet.items.Add(new MeasureItem(MeasureID.StrongExtremumPosition, true));
      var correlation = Run(new CorrelationCalculator(session, parameters, null) { Chunking = new IntervalChunking() }, ticks);
      Func<int, MeasureSet> pair = k => correlation.CurrentMsrSet[correlation.Fibres.GetFibreIndex(k, 0)];
      Assert.Equal(1, pair(1).GetMeasureItem(MeasureID.CentralValue).Value, 2);
      Assert.Equal(0, pair(1).GetMeasureItem(MeasureID.StrongExtremumPosition).Value, 2);
      Assert.Equal(-1, pair(2).GetMeasureItem(MeasureID.CentralValue).Value, 2);
    }
  }
}
