using System;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.Processing;
using Ralvidor.Processing.Advanced.OmniFiltering;
using Xunit;

namespace Program.Tests.Processing
{
  public class FilterTests
  {
    const int Fs = 1000;

    static double[] Tones(int count, params (double freq, double amp)[] tones)
    {
      return Enumerable.Range(0, count)
        .Select(n => tones.Sum(t => t.amp * Math.Sin(2 * Math.PI * t.freq * n / Fs))).ToArray();
    }

    static double Rms(double[] x, int from, int to)
    {
      double s = 0;
      for (int i = from; i < to; i++) s += x[i] * x[i];
      return Math.Sqrt(s / (to - from));
    }

    // The job: a band-pass FIR (8-12 Hz) keeps a 10 Hz tone and removes a 100 Hz one; the delay
    // line carries the filter across blocks, so two blocks give what one block gives.
    [Fact]
    public void FirRemovesAnOutOfBandToneAcrossBlocks()
    {
      double[] input = Tones(4000, (10, 1.0), (100, 1.0));
      var fir = new OmniFilteringFIR();
      Assert.True(fir.CreateAllFilters(Fs, new FirSpecification(5, 20, 512)));

      double[] whole = (double[])input.Clone();
      fir.ProcessDataFIR(whole, new double[fir.GetFIROrder()], 0, whole.Length);

      double[] history = new double[fir.GetFIROrder()];
      double[] first = input.Take(2000).ToArray(), second = input.Skip(2000).ToArray();
      fir.ProcessDataFIR(first, history, 0, first.Length);
      fir.ProcessDataFIR(second, history, 0, second.Length);
      Assert.Equal(whole.Skip(2000).ToArray(), second);
      fir.DestroyAllFilters();

      // past the filter's delay the output is the 10 Hz tone alone, delayed by half the order
      double[] expected = Tones(4000, (10, 1.0));
      double[] residual = Enumerable.Range(1000, 3000).Select(i => whole[i] - expected[i - 256]).ToArray();
      Assert.InRange(Rms(whole, 1000, 4000), 0.6, 0.8);
      Assert.True(Rms(residual, 0, residual.Length) < 0.05, "residual " + Rms(residual, 0, residual.Length));
    }

    // The job: an aEEG envelope through the IIR (Butterworth) low-pass: a rectified 10 Hz tone of
    // amplitude 50 smooths to its mean, 2 * 50 / pi, with the ripple gone.
    [Fact]
    public void IirEnvelopeSmoothsARectifiedTone()
    {
      var aeeg = new OmniFilteringAEEG();
      var env = new EnvelopeSpecification { Mode = EnvelopeMode.IIR, Order = 4, FreqBase = 0.5, Square = false, Gain = 0 };
      Assert.True(aeeg.CreateAllFilters(Fs, new FirSpecification(2, 15, 640), env));

      double[] data = Tones(10000, (10, 50.0));
      aeeg.Envelope.ProcessData(data, new double[aeeg.GetEnvelopeHistoryLength()], 0, data.Length);
      aeeg.DestroyAllFilters();

      double mean = 2 * 50 / Math.PI;
      for (int i = 8000; i < 10000; i++) Assert.InRange(data[i], mean - 0.5, mean + 0.5);
    }

    // The job: the HRV filter replaces an artifact (an ECG run above the artifact edge), here 11
    // samples long, whole with the mean level before detection: no sample of it is left.
    [Fact]
    public void HrvArtifactIsReplacedWhole()
    {
      float[] ecg = Enumerable.Range(0, 200).Select(i => i >= 50 && i <= 60 ? 5000f : 100f).ToArray();
      double[] data = new OmniFilteringHRV().TransferData(ecg, 200);
      Assert.All(data, v => Assert.True(v < 3000, v.ToString()));
    }

    // The job: the BW5 aEEG band-pass (25 Hz, 10 Hz wide), fed a sample a call as the aEEG trend
    // feeds it, goes on past its 2,000,000-sample history: a steady 25 Hz tone keeps its steady
    // output across the wrap.
    [Fact]
    public void Bw5EnvelopeGoesOnPastItsHistory()
    {
      var aeeg = new OmniFilteringAEEG();
      var env = new EnvelopeSpecification { Mode = EnvelopeMode.AEEG_BW5, FreqBase = 0.05, FreqCut = 0.02 };
      Assert.True(aeeg.CreateAllFilters(Fs, null, env));
      double[] y = new double[2000100], one = new double[1], history = new double[aeeg.GetEnvelopeHistoryLength()];
      for (int n = 0; n < y.Length; n++)
      {
        one[0] = Math.Sin(2 * Math.PI * n / 40);
        aeeg.Envelope.ProcessData(one, history, 0, 1);
        y[n] = one[0];
      }
      aeeg.DestroyAllFilters();
      Assert.InRange(y.Skip(y.Length - 40).Max(), 0.5, 1.5);
      for (int n = y.Length - 200; n < y.Length; n++) Assert.InRange(y[n] - y[n - 40], -0.01, 0.01);
    }
  }
}
