using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A trend slot of a dashboard: the trend kind it shows, the curves chosen by the user,
    /// its channel configuration, active contacts and bands.
    /// </summary>
    [Serializable]
    public class TrendSlotLayout : ICloneable
    {
        public TrendKind Kind = new TrendKind();

        [XmlAttribute]
        public UID UserPrimaryUID;

        [XmlAttribute]
        public UID UserSecondaryUID;

        [XmlIgnore]
        public TrendKindParameters KindPars = new TrendKindParameters();
        public TrendChannelConfigurationMode ChannelConfigMode;
        public string MatrixCompactFileName;
        [XmlIgnore]
        public UID ActivePrimaryUID;
        [XmlIgnore]
        public UID ActiveSecondaryUID;
        [XmlIgnore]
        public BandSet ActiveBands;

        public TrendSlotLayout()
        {
        }

        public TrendSlotLayout(TrendKind Kind)
        {
            this.Kind = Kind;
        }

        public object Clone()
        {
            TrendSlotLayout result = (TrendSlotLayout)MemberwiseClone();
            if (Kind != null) result.Kind = (TrendKind)Kind.Clone();
            return result;
        }
    }
}
