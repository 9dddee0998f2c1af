using Ralvidor.CommonData;
using Xunit;

namespace Program.Tests.CommonData
{
  public class DashboardLayoutTests
  {
    // The trend manager's slot operations: a slot added after the selected one takes the next
    // free instance number and that place; moves past either end are refused; removing "all of
    // the selected" removes every slot of its kind, -1 every slot.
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

      layout.RemoveAllTrendSlotLayouts(4);
      Assert.Single(layout.TrendSlotList);
      Assert.Same(layout.GetTrendSlotLayout(7), layout.GetTrendSlotLayout(new TrendKind(TrendBaseDataType.HR)));
      layout.RemoveAllTrendSlotLayouts(-1);
      Assert.Empty(layout.TrendSlotList);
    }
  }
}
