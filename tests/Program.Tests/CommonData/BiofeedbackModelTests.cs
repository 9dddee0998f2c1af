using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Xunit;

namespace Program.Tests.CommonData
{
  public class BiofeedbackModelTests
  {
    // The job: the protocol wizard asks a test's channel appointment, creating what is missing,
    // and the feedback setup finds it again without creating anything.
    [Fact]
    public void ChannelAppointmentIsMadeOnDemandAndFoundAgain()
    {
      var protocol = new BioProtocol();
      Assert.Null(protocol.GetChannelAppointment(1, -1, ChannelAppointmentMode.Classic, false));

      ChannelAppointment made = protocol.GetChannelAppointment(1, -1, ChannelAppointmentMode.Classic, true);
      made.FirstUID = UID.A1;
      Assert.Equal(2, protocol.TestList.Count);
      Assert.Same(made, protocol.GetChannelAppointment(1, -1, ChannelAppointmentMode.Unknown, false));
      Assert.Null(protocol.GetChannelAppointment(1, -1, ChannelAppointmentMode.Bipolar, false));
    }

    // The formula's bands are those of the items switched on; with none there is no band set.
    [Fact]
    public void FormulaGivesBandsOfEnabledItemsOnly()
    {
      var formula = new BioTestFormula();
      Assert.Null(formula.GetBandSet());
      formula.Items.Add(new BioTestFormulaItem { EnabledState = 1, RangeFrom = 8, RangeTo = 13, Role = FormulaItemRole.Positive });
      formula.Items.Add(new BioTestFormulaItem { EnabledState = 0, RangeFrom = 4, RangeTo = 8, Role = FormulaItemRole.Main });

      BandSet bands = formula.GetBandSet();
      Assert.Single(bands.Entries);
      Assert.Equal(8, bands.Entries[0].From);
      Assert.Equal(13, bands.Entries[0].To);
      Assert.False(formula.ContainsRole(FormulaItemRole.Main));
    }

    // The tracked value is smoothed by 1/(N+1) of each step, and Init with Reset starts anew.
    [Fact]
    public void TrackedValueIsSmoothedAndRestartsOnReset()
    {
      var param = new BFBTrackingParam(BFBTrackingType.ProcessedValue, 0, BFBTrackingParamFlags.Visible);
      Assert.True(param.Main);
      param.CalculateSmoothFactorValue(3);
      param.Init(true, 250);
      Assert.Equal(10.0, param.GetProcessedValue(10));
      Assert.Equal(12.5, param.GetProcessedValue(20));
      param.Init(true, 250);
      Assert.Equal(40.0, param.GetProcessedValue(40));
    }
  }
}
