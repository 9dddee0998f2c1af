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
        public string BandsCompactFileName;
        [XmlIgnore]
        public AverageMatrix AvMatrix;
        [XmlAttribute]
        public DataValueMode ValueMode;
        [XmlIgnore]
        public GradientScaleAdjust Adj_GradientScale;
        public ValueScaleAdjust Adj_ValueScale;

        public RequiredBandsMode GetBandsMode()
        {
            return KindPars == null ? RequiredBandsMode.NotRequired : KindPars.BandsMode;
        }

        /// <summary>Each modification of a kind keeps its own gradient scale.</summary>
        public int GetGradientScaleAdjustID()
        {
            return Kind == null ? 0 : Kind.Modification;
        }

        /// <summary>Takes a copy of the given value scale where one is given; an empty scale where none stands.</summary>
        public void ValidateValueScaleAdjust(ValueScaleAdjust Sample)
        {
            if (Sample != null) Adj_ValueScale = (ValueScaleAdjust)Sample.Clone();
            if (Adj_ValueScale == null) Adj_ValueScale = new ValueScaleAdjust();
        }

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
            if (KindPars != null) result.KindPars = (TrendKindParameters)KindPars.Clone();
            if (Adj_ValueScale != null) result.Adj_ValueScale = (ValueScaleAdjust)Adj_ValueScale.Clone();
            return result;
        }
    }
}
