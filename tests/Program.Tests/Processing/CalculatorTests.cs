using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using Xunit;

namespace Program.Tests.Processing
{
  public partial class CalculatorTests : IDisposable
  {
    const int Rate = 256;
    readonly string file = Path.Combine(Path.GetTempPath(), "calc-" + Guid.NewGuid().ToString("N") + ".garlara");

    public void Dispose() { File.Delete(file); }

    // A recording of the given channels (the last one the common referent, each sample from
    // signal(tick, line)), saved and opened again, with a montage of each channel against the
    // last and the active view the program builds from them. Referents are not checked.
    Session MakeSession(int ticks, Func<int, int, double> signal, params UID[] uids)
    {
      var doc = new GARLARADocument();
      doc.CreateDocument(file);
      var session = doc.GetSession(doc.AddDefaultSession());
      session.Parameters.MasterSamplingFrequency = Rate;
      var source = new DataSource(MatrixDataType.shorts, Rate) { Lines = uids.Length };
      session.Input.AddDataSource(source);
      doc.SaveDocument();
      doc.ReconcileBinaries(session, 0);
      var bytes = new byte[ticks * uids.Length * 2];
      for (int t = 0; t < ticks; t++)
        for (int l = 0; l < uids.Length; l++)
          BitConverter.GetBytes((short)Math.Round(signal(t, l))).CopyTo(bytes, (t * uids.Length + l) * 2);
      Assert.Equal(GARLARADocument.WriteToBinaryError.OK, doc.WriteToBinary(source, bytes, bytes.Length));
      source.TotalExpandedSampleCount = ticks;
      for (int l = 0; l < uids.Length; l++)
        session.Input.IncorporateChannel(new InputCompositeChannel(uids[l]) { DataSourceID = source.ID, DataIndex = l, UnitsPerSample = 1 });
      doc.SaveDocument();
      Assert.True(doc.CloseDocument());
      doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(file, false));
      session = doc.GetSession(0);
      session.Parameters.InvalidReferentsAllowed = true;
      session.Input.State = ProcessingSecureState.Fixed;
      doc.ReconcileBinaries(session, 0);
      session.View = new ViewComposite();
      for (int l = 0; l < uids.Length - 1; l++)
        session.View.AddChannel(new ViewCompositeChannel(uids[l], uids[uids.Length - 1]));
      session.ReallocateDataShell();
      return session;
    }

    static T Run<T>(T calculator, int ticks) where T : DataProcessor
    {
      var channels = calculator as ChannelDataProcessor;
      channels.CreateProcessWrappersList();
      Assert.Equal(EEG9ErrorCode.OK, calculator.ErrorCode);
      calculator.SetEntireIntervalOffsets(0, ticks);
      Assert.True(calculator.CreateProcessData(new List<TickInterval> { new TickInterval(0, ticks) }), calculator.ErrorCode + " " + calculator.ErrorMessage);
      calculator.ProcessDataInterval();
      Assert.Equal(EEG9ErrorCode.OK, calculator.ErrorCode);
      return calculator;
    }

    // The job: the power spectrum of a 10 Hz sine peaks at 10 Hz.
    [Fact]
    public void SpectrumOfSinePeaksAtItsFrequency()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 1000 * Math.Sin(2 * Math.PI * 10 * t / Rate), UID.O1, UID.Oz);
      var spectrum = Run(new SpectrumCalculator(session, new SpectrumCalcParameters()), ticks);
      float[] power = spectrum.Fibres[0].Fractions[0].Data;
      int peak = 0;
      for (int i = 1; i < power.Length; i++) if (power[i] > power[peak]) peak = i;
      Assert.Equal(10.0, peak / spectrum.OverallDataDensityFactor, 0);
    }

    // The same with the rectangular window (the same as none): the samples go to the FFT as they
    // are, and the spectrum, scaled by the window's sum, is finite.
    [Fact]
    public void SpectrumOfSineWithRectangularWindowPeaksAtItsFrequency()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 1000 * Math.Sin(2 * Math.PI * 10 * t / Rate), UID.O1, UID.Oz);
      var spectrum = Run(new SpectrumCalculator(session, new SpectrumCalcParameters { WindowType = FFTWindowType.Rect }), ticks);
      float[] power = spectrum.Fibres[0].Fractions[0].Data;
      Assert.All(power, v => Assert.False(float.IsInfinity(v) || float.IsNaN(v)));
      Assert.Equal(10.0, Array.IndexOf(power, power.Max()) / spectrum.OverallDataDensityFactor, 0);
    }

    // The job: coherence of two channels sharing a 10 Hz rhythm (under their own noise) is near 1
    // at 10 Hz and low where only the noise is; its horizontal axis is in Hz, as the spectrum's.
    [Fact]
    public void CoherenceOfRelatedChannelsIsHighAtSharedFrequency()
    {
      int ticks = Rate * 16;
      var noise = new Random(7);
      var n = new double[ticks, 2];
      for (int t = 0; t < ticks; t++) { n[t, 0] = noise.NextDouble() * 400 - 200; n[t, 1] = noise.NextDouble() * 400 - 200; }
      var session = MakeSession(ticks, (t, l) => l == 2 ? 0 : 1000 * Math.Sin(2 * Math.PI * 10 * t / Rate + l) + n[t, l], UID.O1, UID.O2, UID.Oz);
      var coherence = Run(new CoherenceCalculator(session, new CoherenceCalcParameters()), ticks);
      var f = coherence.Fibres;
      Func<int, double> at = bin =>
      {
        double re = f[f.GetFibreIndex(1, 0)].Fractions[0].Data[bin], im = f[f.GetFibreIndex(1, 0)].Fractions[1].Data[bin];
        return (re * re + im * im) / (f[f.GetFibreIndex(0)].Fractions[0].Data[bin] * f[f.GetFibreIndex(1)].Fractions[0].Data[bin]);
      };
      int ten = (int)Math.Round(10 * coherence.OverallDataDensityFactor);
      Assert.True(at(ten) > 0.9, "coherence at 10 Hz " + at(ten));
      Assert.True(at(3 * ten) < 0.5, "coherence at 30 Hz " + at(3 * ten));
      Assert.Equal(MeasureUnits.Hz, coherence.HorizontalUnits);
    }

    // The job: the amplitude method marks an artifact occurrence over a burst above its edge,
    // widened by the intervals before and after it, and nowhere else.
    [Fact]
    public void ArtifactDetectorMarksPlantedBurst()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : (t >= 1000 && t < 1050 ? 2000 : 50) * Math.Sin(2 * Math.PI * 10 * t / Rate), UID.O1, UID.Oz);
      var parameters = new ArtifactDetectionParameters();
      parameters.Validate();
      foreach (var method in parameters.Methods) method.Enabled = false;
      var amplitude = parameters.GetMethod(MethodType.Amplitude);
      amplitude.Enabled = true;
      amplitude.AmplitudeEdge = 500;
      amplitude.IntervalBefore_msec = amplitude.IntervalAfter_msec = 100;
      Run(new ArtifactCalculator(session, parameters), ticks);
      var found = session.Depository.Occurrences.FindAll(o => o.GlobalType == GlobalOccurrenceType.ARTIFACT);
      Assert.Single(found);
      Assert.InRange(found[0].Tail.ExpandedOffsetStart, 1000 - 26, 1000 - 20);
      Assert.InRange(found[0].Tail.ExpandedOffsetStop, 1050 + 20, 1050 + 26);
    }

    // The job: a sharp spike (39 ms up, 39 ms down, 200 uV) planted in a slow 10 uV rhythm is found,
    // as one spike cluster at its peak.
    [Fact]
    public void SpikeDetectorFindsPlantedSpike()
    {
      int ticks = Rate * 8;
      Func<int, double> spike = t => Math.Max(0, 200 - 20 * Math.Abs(t - 1000));
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 10 * Math.Sin(2 * Math.PI * 3 * t / Rate) + spike(t), UID.O1, UID.Oz);
      var detector = new SpikeCalculator(session, new SpikeDetectionParameters());
      detector.GetResourceString = name => name;
      Run(detector, ticks);
      var clusters = detector.ResultOccurrence.Tail.Clusters.Items;
      Assert.Single(clusters);
      Assert.InRange(clusters[0].ExpandedOffsetStart, 995, 1005);
    }

    // The job: the measures of a 10 Hz sine of amplitude 1000: its extremes, its deviation
    // (amplitude / sqrt 2) and its mean frequency from the half-waves.
    [Fact]
    public void MeasuresOfSine()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 1000 * Math.Sin(2 * Math.PI * 10 * t / Rate), UID.O1, UID.Oz);
      var parameters = new MeasureCalcParameters { Set = new MeasureSet() };
      foreach (var id in new[] { MeasureID.F_MIN, MeasureID.F_MAX, MeasureID.F_STDDEV, MeasureID.F_MEAN_FREQ })
        parameters.Set.items.Add(new MeasureItem(id, true));
      var measures = Run(new SimpleMeasureCalculator(session, parameters), ticks).ActiveMsrSet[0];
      Assert.Equal(-1000, measures.GetMeasureItem(MeasureID.F_MIN).Value, 0);
      Assert.Equal(1000, measures.GetMeasureItem(MeasureID.F_MAX).Value, 0);
      Assert.Equal(1000 / Math.Sqrt(2), measures.GetMeasureItem(MeasureID.F_STDDEV).Value, 0);
      Assert.Equal(10, measures.GetMeasureItem(MeasureID.F_MEAN_FREQ).Value, 1);
    }

    // A segment whose buffer holds no samples is skipped: the first and last samples come from the
    // segment measured after it.
    [Fact]
    public void AnEmptySegmentIsSkippedByTheMeasures()
    {
      var set = new MeasureSet();
      set.AddItem(MeasureID.Kolichestvo, MeasureUnits.UV, 0, true);
      set.AddItem(MeasureID.Poslednij, MeasureUnits.UV, 0, true);
      MeasureCore.MeasureArray(set, new float[0], new TickInterval(0, Rate));
      MeasureCore.MeasureArray(set, new float[] { 5, 6, 7 }, new TickInterval(Rate, Rate + 3));
      Assert.Equal(5, set.GetMeasureItem(MeasureID.Kolichestvo).Value);
      Assert.Equal(7, set.GetMeasureItem(MeasureID.Poslednij).Value);
    }

    // The job: the zero-crossing index of a 10 Hz sine puts its half-waves at 10 Hz.
    [Fact]
    public void IndexOfSinePeaksAtItsFrequency()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 1000 * Math.Sin(2 * Math.PI * 10 * t / Rate), UID.O1, UID.Oz);
      var parameters = new IndicesCalcParameters();
      parameters.Validate();
      var index = Run(new Indices_Calculator(session, parameters), ticks);
      float[] histogram = index.Fibres[0].Fractions[0].Data;
      int peak = 0;
      for (int i = 1; i < histogram.Length; i++) if (histogram[i] > histogram[peak]) peak = i;
      Assert.True(histogram[peak] > 0);
      Assert.Equal(10.0, peak / index.OverallDataDensityFactor, 0);
    }

    // The job: amplitude mapping samples every channel at each step, time after time.
    [Fact]
    public void AmplitudeMappingSamplesEachChannelAtItsStep()
    {
      int ticks = 400;
      var session = MakeSession(ticks, (t, l) => l == 0 ? 3 * t : l == 1 ? -2 * t : 0, UID.O1, UID.O2, UID.Oz);
      var mapping = Run(new AmplitudeMapping_Calculator(session, new AmpMappingCalcParameters { Step = 4, TotalCount = 100 }), ticks);
      Assert.Equal(2, mapping.RawDataChannelCount);
      Assert.Equal(100, mapping.RawTicksCount);
      for (int k = 0; k < 100; k++)
      {
        Assert.Equal(3 * 4 * k, mapping.RawTopoData[k * 2], 0);
        Assert.Equal(-2 * 4 * k, mapping.RawTopoData[k * 2 + 1], 0);
      }
    }

    // The job: ICA over a recording whose five electrodes each carry a different mix of five
    // sources gives a spatial filter whose components are the sources (up to sign and scale).
    [Fact]
    public void IcaFilterSeparatesMixedSources()
    {
      int ticks = Rate * 12;
      var random = new Random(3);
      var sources = new double[5, ticks];
      for (int t = 0; t < ticks; t++)
      {
        sources[0, t] = Math.Sin(2 * Math.PI * 7 * t / Rate);
        sources[1, t] = (t / 19) % 2 == 0 ? 1 : -1;
        sources[2, t] = (t % 50) / 25.0 - 1;
        sources[3, t] = Math.Sin(2 * Math.PI * 3 * t / Rate) * Math.Sin(2 * Math.PI * 0.5 * t / Rate);
        sources[4, t] = random.NextDouble() * 2 - 1;
      }
      var mix = new double[5, 5];
      for (int l = 0; l < 5; l++) for (int k = 0; k < 5; k++) mix[l, k] = l == k ? 1 : random.NextDouble() - 0.5;
      Func<int, int, double> signal = (t, l) => { double v = 0; for (int k = 0; k < 5; k++) v += 300 * mix[l, k] * sources[k, t]; return v; };
      var session = MakeSession(ticks, signal, UID.O1, UID.O2, UID.P3, UID.P4, UID.Oz);
      var parameters = new IcaParameters { PrefilteringEnabled = false };
      var ica = Run(new IcaCalculator(session, parameters), ticks);
      var filter = ica.Filter;
      Assert.True(filter.Validate(5));
      int n = filter.ValidComponentCount;
      Assert.Equal(5, n);
      for (int c = 0; c < n; c++)
      {
        var component = new double[ticks];
        for (int t = 0; t < ticks; t++)
          for (int l = 0; l < 5; l++) component[t] += filter.Matrix[c * n + filter.MatrixIndex[l]] * signal(t, l);
        double best = 0;
        for (int k = 0; k < 5; k++)
        {
          var source = new double[ticks];
          for (int t = 0; t < ticks; t++) source[t] = sources[k, t];
          best = Math.Max(best, Math.Abs(Correlation(component, source)));
        }
        Assert.True(best > 0.98, "component " + c + " " + best);
      }
    }

    static double Correlation(double[] a, double[] b)
    {
      double ma = 0, mb = 0, sab = 0, saa = 0, sbb = 0;
      for (int i = 0; i < a.Length; i++) { ma += a[i] / a.Length; mb += b[i] / b.Length; }
      for (int i = 0; i < a.Length; i++)
      {
        sab += (a[i] - ma) * (b[i] - mb);
        saa += (a[i] - ma) * (a[i] - ma);
        sbb += (b[i] - mb) * (b[i] - mb);
      }
      return sab / Math.Sqrt(saa * sbb);
    }

    // The selected channel's spectrum mode prints its own name, not its alias SelectedChannelOnly
    // (Mono prints the name its search of the names in value order meets first).
    [Fact]
    public void TheSelectedChannelsSpectrumModePrintsItsName()
    {
      Assert.Equal("SpectrumSingle", CombineChannelProcessingMode.SpectrumSingle.ToString());
    }

    // The job: the combined calculation the instant measures run with the mode their manager
    // builds (measures and spectra of all channels) gives both the measures and the spectrum.
    [Fact]
    public void CombinedMeasuresAndSpectrumOfSine()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 1000 * Math.Sin(2 * Math.PI * 10 * t / Rate), UID.O1, UID.Oz);
      var parameters = new CombineCalcParameters { Set = new MeasureSet() };
      parameters.Set.items.Add(new MeasureItem(MeasureID.F_MAX, true));
      var mode = CombineChannelProcessingMode.ConsiderWorkingIntervalButMsrs | CombineChannelProcessingMode.AvailableChannelsOnly;
      var combine = Run(new CombineCalculator(session, null, parameters, mode, 0), ticks);
      Assert.Equal(1000, combine.ActiveMsrSet[0].GetMeasureItem(MeasureID.F_MAX).Value, 0);
      float[] power = combine.Fibres[0].Fractions[0].Data;
      int peak = 0;
      for (int i = 1; i < power.Length; i++) if (power[i] > power[peak]) peak = i;
      Assert.Equal(10.0, peak / combine.OverallDataDensityFactor, 0);
    }

    // The job: the combined run blanks each sample over its edge with its spread, also a spike
    // one spread after another, and averages the spectrum over its whole segments only, so a
    // short last segment leaves the power as it is.
    [Fact]
    public void CombineBlanksEachArtifactAndAveragesWholeSegments()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks + Rate / 2, (t, l) => l == 0 ? 100 * Math.Sin(2 * Math.PI * 10 * t / Rate) : l == 1 && (t == 300 || t == 350) ? 2000 : 0, UID.O1, UID.O2, UID.Oz);
      var parameters = new CombineCalcParameters { Set = new MeasureSet() };
      parameters.Set.items.Add(new MeasureItem(MeasureID.F_MAX, true));
      var mode = CombineChannelProcessingMode.ConsiderWorkingIntervalButMsrs | CombineChannelProcessingMode.AvailableChannelsOnly;
      var blanked = Run(new CombineCalculator(session, null, parameters, mode, 500), ticks);
      Assert.Equal(0, blanked.ActiveMsrSet[1].GetMeasureItem(MeasureID.F_MAX).Value, 0);
      Func<int, float> peak = n => Run(new CombineCalculator(session, null, parameters, mode, 0), n).Fibres[0].Fractions[0].Data.Max();
      Assert.Equal(1, peak(ticks + Rate / 2) / peak(ticks), 3);
    }
  }
}
