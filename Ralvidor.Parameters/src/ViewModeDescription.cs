/*
 * Groups a view mode, a sub-view mode and a slice group ID into one value type. The default value
 * leaves all three at zero.
 */
namespace Ralvidor.Parameters
{
    using Ralvidor.CommonData;

    public struct ViewModeDescription
    {
        public GlobalProcessingViewMode ViewMode;
        public GlobalSubViewMode SubViewMode;
        public int SliceGroupID;
        public ViewModeDescription(GlobalProcessingViewMode ViewMode, GlobalSubViewMode SubViewMode, int SliceGroupID)
        {
            this.ViewMode = ViewMode;
            this.SubViewMode = SubViewMode;
            this.SliceGroupID = SliceGroupID;
        }
    }
}
