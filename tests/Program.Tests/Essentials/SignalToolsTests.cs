using System.Collections.Generic;
using Ralvidor.Essentials;
using Xunit;

namespace Program.Tests.Essentials
{
  public class SignalToolsTests
  {
    // The job: a requested filter is replaced by the value certified for the amplifier's filter
    // set (FSI); a cut at or beyond the device limit turns the filter off.
    [Fact]
    public void SubstitutesCertifiedFilterValues()
    {
      Assert.Equal(38, FilterCoefficientManager.SubstituteLowPass(30, 0, 3));
      Assert.Equal(0, FilterCoefficientManager.SubstituteLowPass(200, 150, 3));
      Assert.Equal(0, FilterCoefficientManager.SubstituteLowPass(70, 0, 1));    // not offered in set 1
      Assert.Equal(33, FilterCoefficientManager.SubstituteLowPass(33, 0, 3));   // not a nominal value
      Assert.Equal(1.6, FilterCoefficientManager.SubstituteHighPass(1.6, 0, 3));
      Assert.Equal(0.397, FilterCoefficientManager.SubstituteHighPass(0.53, 0, 3));
      Assert.Equal(0, FilterCoefficientManager.SubstituteHighPass(0.53, 1, 3));
    }

    [Fact]
    public void FindsNearestAndIndexedFilters()
    {
      var notch = new SoftFilter(52, 4);
      FilterCoefficientManager.GetNearest(FilterCoefficientManager.FilterType.Notch, ref notch);
      Assert.Equal(new SoftFilter(50, 5, FilterFlags.Order_4), notch);
      var high = new SoftFilter(0.4);
      FilterCoefficientManager.GetNearest(FilterCoefficientManager.FilterType.HighPass, ref high);
      Assert.Equal(0.53, high.Freq);                 // 0.4 Hz is 0.397 s, nearest to 0.3 s
      Assert.Equal(6, FilterCoefficientManager.GetNotchIndex(new SoftFilter(50, 10, FilterFlags.Order_4 | FilterFlags.Session)));
      Assert.Equal(0, FilterCoefficientManager.GetNotchIndex(new SoftFilter(50, 10, FilterFlags.Order_2)));
      Assert.Equal(2, FilterCoefficientManager.GetLowPassIndex(new SoftFilter(30)));
    }

    // The job: the simulator generates each channel and references EEG channels on request;
    // the linked ears are the mean of A1 and A2, and the ear difference is A1 minus A2.
    [Fact]
    public void GeneratesReferencedSimulatedChannels()
    {
      var gen = new SignalGenerator(250);
      gen.AddSignalParameters(UID.FP1, SignalForm.Level, 0, 10, 0);
      gen.AddSignalParameters(UID.A1_ACT, SignalForm.Level, 0, 3, 0);
      gen.AddSignalParameters(UID.A2_ACT, SignalForm.Level, 0, 5, 0);
      gen.AddSignalParameters(UID.BIO1, SignalForm.Delta, 50, 7, 0);
      gen.Generate(10);
      Assert.Equal(6, gen.GetData_(UID.FP1, UID.AARF)[0]);
      Assert.Equal(7, gen.GetData_(UID.FP1, UID.AADIFF, GenericAlign.Left)[0]);
      Assert.Equal(10, gen.GetData_(UID.FP1, UID.AADIFF)[0]);
      Assert.Equal(-2, gen.GetData_(UID.AADIFF, UID.NOP)[9]);
      Assert.Equal(new double[] { 7, 0, 0, 0, 0, 7, 0, 0, 0, 0 }, gen.GetData_(UID.BIO1, UID.A1_ACT));
      Assert.Equal(new double[10], gen.GetData_(UID.O1, UID.NOP));
      Assert.Equal(UID.T5, gen.GetRefModeUID(new List<Electrode> { new Electrode(UID.A1_ACT, UID.T5, 0, null, ElectrodeState.Enabled) }, ReferentOperationMode.A1Electrode, false));
    }

    // The job: selected intervals are merged, their gaps found, and offsets mapped between the
    // whole record and the record cut down to the intervals.
    [Fact]
    public void CompactsAndInvertsIntervals()
    {
      var list = new TickIntervalList();
      long length = list.Compact(new List<TickInterval> { new TickInterval(30, 35), new TickInterval(15, 10), new TickInterval(18, 30), new TickInterval(-5, -1), new TickInterval(50, 60) });
      Assert.Equal(32, length);
      Assert.Equal(3, list.GetIntervalCount());
      Assert.Equal("10-15 18-35 50-60", Describe(list));
      Assert.Equal(IntervalComposition.OverlapsLeft, TickInterval.GetIntervalComposition(new TickInterval(0, 20), new TickInterval(10, 30)));
      list.Invert(70);
      Assert.Equal("0-10 15-18 35-50 60-70", Describe(list));
    }

    static string Describe(TickIntervalList list)
    {
      var parts = new List<string>();
      for (int i = 0; i < list.GetIntervalCount(); i++) parts.Add(list.GetInterval(i).Start + "-" + list.GetInterval(i).Stop);
      return string.Join(" ", parts);
    }

    // The job: the recording factory keeps each channel's statistics; with FIR coefficients set
    // the display statistics also track the spread of the smoothed signal.
    [Fact]
    public void EmitterFactoryKeepsChannelStatistics()
    {
      var factory = new EmitterDescriptionFactory();
      var fp1 = new EmitterDescription(UID.FP1, 3);
      factory.Add(fp1);
      factory.SetFir(new[] { 0.5f, 0.5f }, 250);
      Assert.True(factory.IsFirValidFor(250));
      Assert.False(factory.IsFirValidFor(500));
      foreach (float v in new[] { 0f, 2f, 0f, 2f })
      {
        fp1.DispMsrValues.AddValue(v);
        fp1.StatMsrValues.AddValue(v + 1);
      }
      Assert.Equal(2, fp1.DispMsrValues.Spread);
      Assert.Equal(1, fp1.DispMsrValues.DelayLineSpread);
      Assert.Equal(2, fp1.StatMsrValues.Mean);
      Assert.Equal(1.1547, fp1.StatMsrValues.StandardDeviation, 4);
      Assert.Equal(3, factory.GetHardwareIndex(UID.FP1));
      Assert.Equal(UID.NOP, factory.GetEmitterDescription(UID.O1).UID);
      factory.ClearStats();
      Assert.Equal(0, fp1.StatMsrValues.Mean);
    }
  }
}
