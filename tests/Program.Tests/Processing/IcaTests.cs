/*
 * Checks that the ICA solver separates two linear mixes of a sine and a square wave, and that a
 * cancel raised from its progress callback makes Solve report Cancelled. Both tests drive the
 * solver in the same order: create the source matrices, load each channel, normalize and filter,
 * whiten, set the method list, then solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using Xunit;

namespace Program.Tests.Processing
{
  public class IcaTests
  {
    /// <summary>
    /// Pearson correlation: the centred cross sum over the square root of the product of the
    /// centred squared sums, so the result lies in [-1, 1] and ignores offset and scale. For
    /// example, b = 2a + 1 gives exactly 1. A constant array makes both the numerator and the
    /// denominator zero, and the result is NaN. b must be at least as long as a.
    /// </summary>
    static double Correlation(double[] a, double[] b)
    {
      double ma = a.Average(), mb = b.Average(), sab = 0, saa = 0, sbb = 0;
      for (int i = 0; i < a.Length; i++)
      {
        sab += (a[i] - ma) * (b[i] - mb);
        saa += (a[i] - ma) * (a[i] - ma);
        sbb += (b[i] - mb) * (b[i] - mb);
      }
      return sab / Math.Sqrt(saa * sbb);
    }

    // The job: ICA takes two channels, each a different mix of a sine and a square wave, and
    // gives back the two sources (each up to sign and scale).
    [Fact]
    public void IcaSeparatesTwoMixedSources()
    {
      const int N = 2000;
      // The sine makes 7 cycles every 500 samples, so 28 cycles over the 2000 samples. The square
      // wave flips sign every 37 samples.
      double[] sine = Enumerable.Range(0, N).Select(n => Math.Sin(2 * Math.PI * 7 * n / 500.0)).ToArray();
      double[] square = Enumerable.Range(0, N).Select(n => (n / 37) % 2 == 0 ? 1.0 : -1.0).ToArray();
      double[][] mixed =
      {
        Enumerable.Range(0, N).Select(n => 0.8 * sine[n] + 0.6 * square[n] + 3).ToArray(),
        Enumerable.Range(0, N).Select(n => 0.3 * sine[n] - 0.9 * square[n]).ToArray(),
      };

      var ica = new ICAAdv { RandomSeed = 5 };
      ica.CreateSourceMatrixes(2, N);
      for (int ch = 0; ch < 2; ch++) ica.SetXData(ch, mixed[ch], 0, N);
      Assert.True(ica.NormalizeAndFilter());
      Assert.True(ica.CreateWhitenedData());
      ica.MethodList = new List<ICAMethodDescription> { new ICAMethodDescription(ICAMethod.METHOD_CUBE, 200) };
      Assert.Equal(ICA_SolveResult.OK, ica.Solve());

      var W = ica.ResultW;
      // Applies row c of the 2x2 unmixing matrix, read row-major from W.data, to the raw mixes.
      // The +3 offset only shifts each component by a constant, which the correlation ignores.
      var components = Enumerable.Range(0, 2).Select(c => Enumerable.Range(0, N)
        .Select(n => W.data[c * 2] * mixed[0][n] + W.data[c * 2 + 1] * mixed[1][n]).ToArray()).ToArray();
      var best = components.Select(c => Math.Max(Math.Abs(Correlation(c, sine)), Math.Abs(Correlation(c, square)))).ToArray();
      Assert.All(best, r => Assert.True(r > 0.99, r.ToString()));
      // Exactly one of the two components may match the sine, which rules out both rows recovering
      // the same source.
      Assert.NotEqual(Math.Abs(Correlation(components[0], sine)) > 0.99, Math.Abs(Correlation(components[1], sine)) > 0.99);
    }

    // The job: ICA cancelled while it estimates the components says so (the calculator then
    // reports the cancel), not OK with partial matrices.
    [Fact]
    public void IcaCancelledWhileSolvingSaysSo()
    {
      const int N = 2000;
      var ica = new ICAAdv { RandomSeed = 5 };
      ica.CreateSourceMatrixes(2, N);
      for (int ch = 0; ch < 2; ch++)
        ica.SetXData(ch, Enumerable.Range(0, N).Select(n => Math.Sin(2 * Math.PI * 7 * n / 500.0) + ((n / 37) % 2 == ch ? 1.0 : -1.0)).ToArray(), 0, N);
      Assert.True(ica.NormalizeAndFilter());
      Assert.True(ica.CreateWhitenedData());
      ica.MethodList = new List<ICAMethodDescription> { new ICAMethodDescription(ICAMethod.METHOD_CUBE, 200) };
      // The callback ignores its arguments and sets Cancelled on the first progress report.
      ica.ProgressMeterFunction = (command, value, text) => ica.Cancelled = true;
      Assert.Equal(ICA_SolveResult.Cancelled, ica.Solve());
    }
  }
}
