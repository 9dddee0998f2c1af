namespace Ralvidor.Essentials
{
    /// <summary>
    /// One entry of a ReferentKit: the referent mode of the data of one source and device, the
    /// mode suggested for it, and the UID to highlight for that mode.
    /// </summary>
    public class ReferentScope : System.ICloneable
    {
        public string DataSourceID { get; set; }
        public int DeviceIndex { get; set; }
        public ReferentOperationMode RefMode { get; set; } = ReferentOperationMode.Invalid;
        public ReferentOperationMode SuggestedRefMode { get; set; } = ReferentOperationMode.Invalid;
        public UID HighlightedUID { get; set; } = UID.NOP;
        public bool Valid { get; set; }
        public bool AADetected { get; set; }
        public UTID UIDType { get; set; } = UTID.NOP;

        public ReferentScope(ReferentOperationMode RefMode, int DeviceIndex)
        {
            this.RefMode = RefMode;
            this.DeviceIndex = DeviceIndex;
            HighlightedUID = ReferentForge.GetHighlightUIDForReferentOperationMode(RefMode);
        }

        public ReferentScope(string DataSourceID, int DeviceIndex)
        {
            this.DataSourceID = DataSourceID;
            this.DeviceIndex = DeviceIndex;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The name of the mode's UID, as ReferentKit.ToString lists it.
        /// </summary>
        public override string ToString()
        {
            return ReferentForge.GetUIDForReferentOperationMode(RefMode).ToString();
        }
    }
}
