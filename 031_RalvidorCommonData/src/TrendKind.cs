using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a trend shows: its base data type and a modification number of that type.
    /// </summary>
    [Serializable]
    public class TrendKind : ICloneable
    {
        public static readonly TrendKind None = new TrendKind(TrendBaseDataType.None, 0);
        public static readonly TrendKind Biofeedback = new TrendKind(TrendBaseDataType.BIOFEEDBACK, 0);
        public static readonly TrendKind BiofeedbackTotal = new TrendKind(TrendBaseDataType.BIOFEEDBACKTOTAL, 0);

        [XmlAttribute]
        public TrendBaseDataType BaseType;

        [XmlAttribute]
        public int Modification;

        public TrendKind()
        {
        }

        public TrendKind(TrendBaseDataType BaseType, int Modification = 0)
        {
            this.BaseType = BaseType;
            this.Modification = Modification;
        }

        public static implicit operator TrendKind(TrendBaseDataType BaseType)
        {
            return new TrendKind(BaseType);
        }

        public bool TheSameAs(TrendKind other)
        {
            return other != null && other.BaseType == BaseType && other.Modification == Modification;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return BaseType + (Modification != 0 ? "." + Modification : "");
        }
    }
}
