using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A trend slot of a dashboard: the trend kind it shows and the curves chosen by the user.
    /// </summary>
    [Serializable]
    public class TrendSlotLayout : ICloneable
    {
        public TrendKind Kind = new TrendKind();

        [XmlAttribute]
        public UID UserPrimaryUID;

        [XmlAttribute]
        public UID UserSecondaryUID;

        public TrendKindParameters KindPars = new TrendKindParameters();

        [XmlAttribute]
        public TrendChannelConfigurationMode ChannelConfigMode;

        [XmlAttribute]
        public string MatrixCompactFileName;

        /// <summary>The lead the slot shows now.</summary>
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
