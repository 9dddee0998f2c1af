/*
 * Acts as a selection button on a dashboard slot. When the base handler leaves a body press
 * unconsumed, it passes its parent trend scroller's layout and its Checked state to a trends
 * board.
 */
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView.Dashboard
{
    public class DashButtonSelect : DashButtonEx
    {
        public DashButtonSelect(DashboardCompound Board) : base(Board)
        {
            GlobalType = SlotGlobalType.ButtonSelect;
            LeftFeatureDetection = DashSlotFeature.HotAreaBody;
            RightFeatureDetection = DashSlotFeature.None;
        }

        public override bool FireHotAreaBodyMouseDown(int Clicks)
        {
            if (base.FireHotAreaBodyMouseDown(Clicks) == true)
                return true;

            DashboardTrendsCompound TrendsBoard = Board as DashboardTrendsCompound;
            if (TrendsBoard != null)
                TrendsBoard.ProcessSelection((ParentSlot as DashScrollerTrend).Layout, Checked, true);

            // Reports the press as unhandled even after the selection is processed.
            return false;
        }
    }   // Конец class DashButtonSelect
}
