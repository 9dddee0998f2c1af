using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A rule of a biofeedback formula: the power of channel ChID in the band RangeFrom-RangeTo
    /// (Hz) is rewarded when it rises (RoleUp) or falls (RoleDown).
    /// </summary>
    [Serializable]
    public class BioTestFormulaItem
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

        public BioTestFormulaItem()
        {
        }

        public BioTestFormulaItem(int ChID)
        {
            this.ChID = ChID;
        }
    }
}
