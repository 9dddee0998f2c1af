using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A rule of a biofeedback formula: the power of channel ChID in the band RangeFrom-RangeTo
    /// (Hz) is rewarded when it rises (RoleUp) or falls (RoleDown).
    /// </summary>
    [Serializable]
    public class BioTestFormulaItem : ICloneable
    {
        [XmlAttribute]
        public int ChID;

        [XmlAttribute]
        public int EnabledState;

        [XmlAttribute]
        public float RangeFrom;

        [XmlAttribute]
        public float RangeTo;

        [XmlAttribute]
        public FormulaItemRole Role;

        public ColorStorage Color = new ColorStorage();

        /// <summary>The channel's number, under the name the formula grid uses.</summary>
        [XmlIgnore]
        public int ChannelID
        {
            get { return ChID; }
            set { ChID = value; }
        }

        /// <summary>A copy with its own colour.</summary>
        public object Clone()
        {
            BioTestFormulaItem copy = (BioTestFormulaItem)MemberwiseClone();
            copy.Color = (ColorStorage)Color.Clone();
            return copy;
        }

        public BioTestFormulaItem()
        {
        }

        public BioTestFormulaItem(int ChID)
        {
            this.ChID = ChID;
        }
    }
}
