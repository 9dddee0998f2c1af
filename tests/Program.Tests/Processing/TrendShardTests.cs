using System;
using System.Collections.Generic;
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
  }
}
