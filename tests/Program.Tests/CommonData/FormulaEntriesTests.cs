using System.Collections.Generic;
using Ralvidor.CommonData;
using Xunit;

namespace Program.Tests.CommonData
{
  public class FormulaEntriesTests
  {
    // The job: the formula view draws an expression as a fraction, its terms before the '/'
    // over those after it, each variable in the colour of the array's expression it names.
    [Fact]
    public void ExpressionSplitsIntoTermsAroundTheDelimiter()
    {
      var array = new ExpressionArray();
      var x00 = new Expression("8-13", "alpha", "X00", array);
      var x01 = new Expression("4-8", "theta", "X01", array);
      array.Add(x00);
      array.Add(x01);
      var ex = new Expression("X00 + 2.5 / X01", "EX", "EX", array);

      List<ExpressionEntry> entries = ex.GetExpressionEntryList();

      Assert.Equal(new[] { OperationCode.opVariable, OperationCode.opOperator, OperationCode.opNumber, OperationCode.opDelimiter, OperationCode.opVariable },
        entries.ConvertAll(e => e.Code).ToArray());
      Assert.Same(x00, entries[0].Exp);
      Assert.Equal(2.5, entries[2].fValue);
      Assert.Same(x01, entries[4].Exp);
      Assert.Null(new Expression("", "", "E", array).GetExpressionEntryList());
    }

    // The feedback setup keeps, in each test's channels, only the appointments of the mode the
    // biofeedback settings name, and the library's every-channel one (AddAll), which answers for
    // any mode.
    [Fact]
    public void SessionProtocolKeepsOnlyTheConfiguredAppointmentMode()
    {
      var protocol = new BioProtocol();
      protocol.GetChannelAppointment(0, 0, ChannelAppointmentMode.Classic, true);
      protocol.GetChannelAppointment(0, 0, ChannelAppointmentMode.Bipolar, true);
      protocol.GetChannelAppointment(1, 2, ChannelAppointmentMode.Bipolar, true);
      protocol.GetChannelAppointment(1, 3, ChannelAppointmentMode.AddAll, true);

      protocol.RemoveOtherAppointments(ChannelAppointmentMode.Bipolar);

      Assert.Null(protocol.GetChannelAppointment(0, 0, ChannelAppointmentMode.Classic, false));
      Assert.NotNull(protocol.GetChannelAppointment(0, 0, ChannelAppointmentMode.Bipolar, false));
      Assert.NotNull(protocol.GetChannelAppointment(1, 2, ChannelAppointmentMode.Bipolar, false));
      Assert.Equal(ChannelAppointmentMode.AddAll, protocol.GetChannelAppointment(1, 3, ChannelAppointmentMode.Classic, false).Mode);
    }
  }
}
