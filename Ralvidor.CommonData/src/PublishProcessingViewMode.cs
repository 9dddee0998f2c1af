namespace Ralvidor.CommonData
{
    /// <summary>One processing view mode (and its sub-view) a publication captures.</summary>
    public class PublishProcessingViewMode
    {
        public GlobalProcessingViewMode GlobalViewMode;
        public GlobalSubViewMode SubViewMode;

        public PublishProcessingViewMode(GlobalProcessingViewMode GlobalViewMode, GlobalSubViewMode SubViewMode)
        {
            this.GlobalViewMode = GlobalViewMode;
            this.SubViewMode = SubViewMode;
        }
    }
}
