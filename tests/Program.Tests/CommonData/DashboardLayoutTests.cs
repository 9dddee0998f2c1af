using System.Linq;
using Ralvidor.CommonData;
using Xunit;

namespace Program.Tests.CommonData
{
  public class DashboardLayoutTests
  {
    // The trend manager's slot operations: a slot added after the selected one takes the next
    // free instance number and that place; moves past either end are refused; removing "the
    // others" keeps the named slot alone, -1 (no slot) removes every slot.
    [Fact]
    public void SlotsAreAddedMovedAndRemovedAsTheTrendManagerAsks()
    {
      var layout = new DashboardLayout();
      layout.TrendSlotList.Add(new TrendSlotLayout(new TrendKind(TrendBaseDataType.DSA)) { InstanceID = 4 });
      layout.TrendSlotList.Add(new TrendSlotLayout(new TrendKind(TrendBaseDataType.HR)) { InstanceID = 7 });

      var added = new TrendSlotLayout(new TrendKind(TrendBaseDataType.DSA));
      Assert.True(layout.AddTrendSlotLayout(added, layout.GetTrendSlotLayoutIndex(4) + 1));
      Assert.Equal(8, added.InstanceID);
      Assert.Equal(1, layout.GetTrendSlotLayoutIndex(8));

      Assert.False(layout.SwapTrendSlotLayout(2, 3));
      Assert.True(layout.SwapTrendSlotLayout(1, 2));
      Assert.Equal(7, layout.TrendSlotList[1].InstanceID);

      layout.RemoveAllTrendSlotLayouts(8);
      Assert.Same(layout.GetTrendSlotLayout(8), layout.TrendSlotList.Single());
      layout.RemoveAllTrendSlotLayouts(-1);
      Assert.Empty(layout.TrendSlotList);
    }
  }
}
