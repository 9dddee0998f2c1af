using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>What a trend slot shows: its channel configuration, active contacts and bands.</summary>
    public class TrendSlotLayout
    {
        public TrendKindParameters KindPars = new TrendKindParameters();
        public TrendChannelConfigurationMode ChannelConfigMode;
        public string MatrixCompactFileName;
        public UID ActivePrimaryUID;
        public UID ActiveSecondaryUID;
        public BandSet ActiveBands;
    }
}
