using System;
using System.Collections.Generic;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using Xunit;

namespace Program.Tests.Processing
{
  public partial class CalculatorTests
  {
    // The job: a shredder trend (statistics arrays) of an 8 Hz sine of amplitude 1000 about 300
    // gives, for each 250 ms portion (two whole waves), its mean, minimum and maximum.
    [Fact]
    public void ShredderTrendGivesEachPortionsMeanMinMax()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 300 + 1000 * Math.Sin(2 * Math.PI * 8 * t / Rate), UID.O1, UID.Oz);
      var kind = new TrendKind(TrendBaseDataType.ArraysStat);
      var slot = new TrendSlotLayout(kind) { ActivePrimaryUID = UID.O1, ActiveSecondaryUID = UID.Oz, RequiresRecalculation = true };
      var parameters = new TrendArrayCalcParameters { TrendSlotList = new List<TrendSlotLayout> { slot }, ConfigPars = new DashboardConfigParameters() };
      parameters.ConfigPars.TrendCalcParList = new List<TrendCalculationParameters> { new TrendShredderCalculationParameters(kind) { ShredderPortionMilliseconds = 250 } };
      var trends = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
      Assert.NotNull(trends.CreateTrendCalculationStructure(session.View, null, true));
      Run(trends, ticks);
      DataBankTracedElements bank = null;
      foreach (DataBankGeneric b in trends.Banks) bank = b as DataBankTracedElements;
      Assert.Equal(ticks / 64, bank.DataElementCount);
      var element = (DataElementStats)bank.GetDataElement(3);
      Assert.Equal(300, element.Values[0], 0);
      Assert.Equal(-700, element.Values[1], 0);
      Assert.Equal(1300, element.Values[2], 0);
    }
    // The job: a band trend of a 10 Hz sine of amplitude 100 gets the FFT shard's banks, a core
    // of each 1 s window's spectrum (128 bins, one a hertz) and a band bank over it: its 8-12 Hz
    // band holds the sine's power, spread by the Hann window over bins 9-11 as (1 + 1/4 + 1/4) of
    // 100 squared, and its 20-30 Hz band none.
    [Fact]
    public void BandTrendGetsBandBankOverTheFFTCore()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 100 * Math.Sin(2 * Math.PI * 10 * t / Rate), UID.O1, UID.Oz);
      var kind = new TrendKind(TrendBaseDataType.BAND);
      var bands = new BandSet();
      bands.Entries.Add(new Band { From = 8, To = 12, EnabledState = ColumnEnabledState.IsVariable });
      bands.Entries.Add(new Band { From = 20, To = 30, EnabledState = ColumnEnabledState.IsVariable });
      var slot = new TrendSlotLayout(kind) { ActivePrimaryUID = UID.O1, ActiveSecondaryUID = UID.Oz, RequiresRecalculation = true, ActiveBands = bands, KindPars = new TrendKindParameters { Kind = kind } };
      var parameters = new TrendArrayCalcParameters { TrendSlotList = new List<TrendSlotLayout> { slot }, ConfigPars = new DashboardConfigParameters() };
      // A band trend is calculated with the dashboard's spectrum settings.
      parameters.ConfigPars.TrendCalcParList = new List<TrendCalculationParameters> { new TrendSpectrumCalculationParameters(new TrendKind(TrendBaseDataType.AutoSpectrum)) { WindowWidth_MS = 1000, OverlapFactor = 0 } };
      var trends = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
      Assert.NotNull(trends.CreateTrendCalculationStructure(session.View, null, true));
      Run(trends, ticks);
      var bank = (DataBankBands)trends.Banks.GetCompatibleDataBank(slot, true);
      Assert.Equal(128, bank.FFTCoreBank.ValuesArrayLength);
      Assert.Equal(bank.FFTCoreBank.DataElementCount, bank.DataElementCount);
      Assert.True(bank.DataElementCount >= 6);
      var values = ((DataElementArray)bank.GetDataElement(3)).Values;
      Assert.InRange(values[0], 1.5 * 100 * 100 * 0.95, 1.5 * 100 * 100 * 1.05);
      Assert.InRange(values[1], 0, 10);
    }
    // A spectrum trend of the same sine is an FFT core of its own kind, filled by the shard with
    // no message box: the dashboard's reader of the slot gets each window's spectrum (the default
    // 2 s window, two bins a hertz), peaking at the sine's bin.
    [Fact]
    public void SpectrumTrendGetsTheFFTCoreOfItsKind()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 100 * Math.Sin(2 * Math.PI * 10 * t / Rate), UID.O1, UID.Oz);
      var kind = new TrendKind(TrendBaseDataType.Spectrum);
      var slot = new TrendSlotLayout(kind) { ActivePrimaryUID = UID.O1, ActiveSecondaryUID = UID.Oz, RequiresRecalculation = true, KindPars = new TrendKindParameters { Kind = kind } };
      var parameters = new TrendArrayCalcParameters { TrendSlotList = new List<TrendSlotLayout> { slot }, ConfigPars = new DashboardConfigParameters() };
      var trends = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
      Assert.NotNull(trends.CreateTrendCalculationStructure(session.View, null, true));
      Run(trends, ticks);
      var bank = (DataBankTracedElements)trends.Banks.GetCompatibleDataBank(slot, slot.KindPars.RequiresBands);
      Assert.True(bank.DataElementCount >= 6);
      var values = ((DataElementArray)bank.GetDataElement(3)).Values;
      Assert.Equal(256, values.Length);
      Assert.Equal(20, Array.IndexOf(values, values.Max()));
    }
    // The same with the spectrum settings' rectangular window (the same as none): the samples go
    // to the FFT as they are, and the peak, scaled by the window's sum, is the sine's amplitude.
    [Fact]
    public void SpectrumTrendWithRectangularWindowPeaksAtTheSine()
    {
      int ticks = Rate * 8;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 100 * Math.Sin(2 * Math.PI * 10 * t / Rate), UID.O1, UID.Oz);
      var kind = new TrendKind(TrendBaseDataType.Spectrum);
      var slot = new TrendSlotLayout(kind) { ActivePrimaryUID = UID.O1, ActiveSecondaryUID = UID.Oz, RequiresRecalculation = true, KindPars = new TrendKindParameters { Kind = kind } };
      var parameters = new TrendArrayCalcParameters { TrendSlotList = new List<TrendSlotLayout> { slot }, ConfigPars = new DashboardConfigParameters() };
      parameters.ConfigPars.TrendCalcParList = new List<TrendCalculationParameters> { new TrendSpectrumCalculationParameters(new TrendKind(TrendBaseDataType.AutoSpectrum)) { WindowType = FFTWindowType.Rect } };
      var trends = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
      Assert.NotNull(trends.CreateTrendCalculationStructure(session.View, null, true));
      Run(trends, ticks);
      var values = ((DataElementArray)((DataBankTracedElements)trends.Banks.GetCompatibleDataBank(slot, false)).GetDataElement(3)).Values;
      Assert.Equal(20, Array.IndexOf(values, values.Max()));
      Assert.InRange(values.Max(), 95, 105);
    }
    // The job: an amplitude chaser's track of a lead (unsmoothed: no delay line) marks the span
    // where the lead stands above the track's upper threshold: 300 over the second second, 100
    // elsewhere, against the thresholds 50 and 200.
    [Fact]
    public void AmpChaserMarksTheSpanAboveItsUpperThreshold()
    {
      int ticks = Rate * 4;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : (t / Rate == 1 ? 300 : 100), UID.O1, UID.Oz);
      var kind = new TrendKind(TrendBaseDataType.AmpChaser);
      var slot = new TrendSlotLayout(kind) { ActivePrimaryUID = UID.O1, ActiveSecondaryUID = UID.Oz, RequiresRecalculation = true };
      var parameters = new TrendArrayCalcParameters { TrendSlotList = new List<TrendSlotLayout> { slot }, ConfigPars = new DashboardConfigParameters() };
      var pars = new TrendAmpChaserCalculationParameters(kind);
      pars.Channels.Items.Add(new Ralvidor.CommonData.Trends.AmpChaseTrackParameters { UID = UID.O1, LowerMax = 50, UpperMin = 200 });
      parameters.ConfigPars.TrendCalcParList = new List<TrendCalculationParameters> { pars };
      var trends = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
      Assert.NotNull(trends.CreateTrendCalculationStructure(session.View, null, true));
      Run(trends, ticks);
      DataBankOccurrence bank = null;
      foreach (DataBankGeneric b in trends.Banks) bank = b as DataBankOccurrence ?? bank;
      var cluster = bank.OccList.Single().Tail.Clusters.Items.Single();
      Assert.Equal(Rate, cluster.ExpandedOffsetStart);
      Assert.Equal(2 * Rate, cluster.ExpandedOffsetStop);
    }
    // A biofeedback trend of a record that holds no biofeedback session is calculated too, its
    // bank traced to the record's end.
    [Fact]
    public void BiofeedbackTrendOfARecordWithoutBiofeedbackIsCalculated()
    {
      int ticks = Rate * 4;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 100, UID.O1, UID.Oz);
      var kind = new TrendKind(TrendBaseDataType.BFB);
      var slot = new TrendSlotLayout(kind) { ActivePrimaryUID = UID.O1, ActiveSecondaryUID = UID.Oz, RequiresRecalculation = true };
      var parameters = new TrendArrayCalcParameters { TrendSlotList = new List<TrendSlotLayout> { slot }, ConfigPars = new DashboardConfigParameters() };
      var trends = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
      Assert.NotNull(trends.CreateTrendCalculationStructure(session.View, null, true));
      Run(trends, ticks);
      DataBankTracedElements bank = null;
      foreach (DataBankGeneric b in trends.Banks) bank = b as DataBankTracedElements ?? bank;
      Assert.True(bank.DataElementCount > 0);
    }
    // A dashboard kind (Shredder2) is traced under its base type plus modification, the key the
    // biofeedback manager looks a tracer up by, and is calculated with no message box.
    [Fact]
    public void DashboardShredderKindGetsTracerGroupOfItsKind()
    {
      int ticks = Rate * 4;
      var session = MakeSession(ticks, (t, l) => l == 1 ? 0 : 100, UID.O1, UID.Oz);
      var kind = new TrendKind(TrendBaseDataType.Shredder2);
      var slot = new TrendSlotLayout(kind) { ActivePrimaryUID = UID.O1, ActiveSecondaryUID = UID.Oz, RequiresRecalculation = true };
      var parameters = new TrendArrayCalcParameters { TrendSlotList = new List<TrendSlotLayout> { slot }, ConfigPars = new DashboardConfigParameters() };
      var trends = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
      trends.CreateTrendCalculationStructure(session.View, null, true);
      Run(trends, ticks);
      DataBankTracedElements bank = null;
      foreach (DataBankGeneric b in trends.Banks) bank = b as DataBankTracedElements;
      Assert.Equal((int)TrendBaseDataType.Shredder2, bank.TracerGroupID);
      Assert.Equal(ticks * 5 / Rate, bank.DataElementCount);
    }
    // The job: amplitude trends keep each its own lead's values at their own times, as a trend's
    // export lists them: a line a change of the lead's square wave (O1's every 32 ticks, O2's
    // every 80). A clone of O1's trend, calculated by itself, takes the trend's bank; moved to O2
    // and calculated by itself, it takes a bank of its own, and the first trend keeps O1's.
    [Fact]
    public void AmplitudeTrendsExportTheirOwnLeadsValuesAtTheirTimes()
    {
      int ticks = Rate * 4;
      int[] half = { 32, 80 };
      var session = MakeSession(ticks, (t, l) => l == 2 ? 0 : (l + 1) * 100 * ((t / half[l]) % 2 == 0 ? 1 : -1), UID.O1, UID.O2, UID.Oz);
      var kind = new TrendKind(TrendBaseDataType.Amplitude);
      Func<int, TrendSlotLayout> slot = id => new TrendSlotLayout(kind) { ActivePrimaryUID = UID.O1, ActiveSecondaryUID = UID.Oz, InstanceID = id, RequiresRecalculation = true };
      var parameters = new TrendArrayCalcParameters { TrendSlotList = new List<TrendSlotLayout> { slot(1) }, ConfigPars = new DashboardConfigParameters() };
      Func<DataBankArray, DataBankArray> run = old =>
      {
        var trends = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
        trends.CreateTrendCalculationStructure(session.View, old, old == null);
        return Run(trends, ticks).Banks;
      };
      DataBankArray banks = run(null);
      parameters.TrendSlotList[0].RequiresRecalculation = false;
      parameters.TrendSlotList.Add(slot(2));
      banks = run(banks);
      parameters.TrendSlotList[1].ActivePrimaryUID = UID.O2;
      banks = run(banks);
      for (int l = 0; l < 2; l++)
      {
        var bank = (DataBankTracedElements)banks.GetCompatibleDataBank(parameters.TrendSlotList[l], true);
        string[] lines = bank.GetExportText(session).ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal((ticks + half[l] - 1) / half[l], lines.Length);
        for (int i = 0; i < lines.Length; i++)
          Assert.Equal(session.GetAbsoluteDateTime_ExportDefault(i * half[l]).ToDetailedTimeString(true) + "\t" + (l + 1) * 100 * (i % 2 == 0 ? 1 : -1), lines[i]);
      }
    }
    // A run that recalculates some slots keeps the banks of the others from the run before, with
    // the tracer they were traced by, so that its bank set can replace the old one whole.
    [Fact]
    public void TrendRunKeepsBanksOfSlotsNotRecalculated()
    {
      int ticks = Rate * 4;
      var session = MakeSession(ticks, (t, l) => l == 2 ? 0 : 100 * l, UID.O1, UID.O2, UID.Oz);
      var kind = new TrendKind(TrendBaseDataType.ArraysStat);
      Func<UID, int, TrendSlotLayout> slot = (uid, id) => new TrendSlotLayout(kind) { ActivePrimaryUID = uid, ActiveSecondaryUID = UID.Oz, InstanceID = id, ChannelConfigMode = TrendChannelConfigurationMode.InputSelectionList, RequiresRecalculation = true };
      var parameters = new TrendArrayCalcParameters { TrendSlotList = new List<TrendSlotLayout> { slot(UID.O1, 1), slot(UID.O2, 2) }, ConfigPars = new DashboardConfigParameters() };
      parameters.ConfigPars.TrendCalcParList = new List<TrendCalculationParameters> { new TrendShredderCalculationParameters(kind) };
      var first = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
      first.CreateTrendCalculationStructure(session.View, null, true);
      Run(first, ticks);
      Assert.Equal(2, first.Banks.Count);
      parameters.TrendSlotList[1].RequiresRecalculation = false;
      var second = new TrendShardArrayCalculator(session, parameters, GlobalTrendCalculatorMode.Standard, false) { CalculateSecondsMin = 1 };
      second.CreateTrendCalculationStructure(session.View, first.Banks, false);
      Assert.Equal(1, second.Banks.Count);
      Assert.True(second.PostProcessData());
      DataBankTracedElements kept = null;
      foreach (DataBankGeneric b in second.Banks) if (b.InstanceID_ == 2) kept = b as DataBankTracedElements;
      Assert.Equal(2, second.Banks.Count);
      Assert.NotNull(kept.Tracer);
      Assert.Same(kept.Tracer, second.Banks.GetTracer(kept.TracerGroupID, false));
      foreach (DataBankGeneric b in first.Banks) if (b.InstanceID_ == 2) Assert.Same(b, kept);
    }
  }
}
