using System;

namespace Ralvidor.CommonData
{
    /// <summary>A trend's kind: its base data type and a modification number.</summary>
    [Serializable]
    public class TrendKind
    {
        public static readonly TrendKind None = new TrendKind(TrendBaseDataType.None, 0);
        public static readonly TrendKind Biofeedback = new TrendKind(TrendBaseDataType.BIOFEEDBACK, 0);
        public static readonly TrendKind BiofeedbackTotal = new TrendKind(TrendBaseDataType.BIOFEEDBACKTOTAL, 0);

        public TrendBaseDataType BaseType;
        public int Modification;

        public TrendKind()
        {
        }

        public TrendKind(TrendBaseDataType BaseType, int Modification)
        {
            this.BaseType = BaseType;
            this.Modification = Modification;
        }

        public bool TheSameAs(TrendKind other)
        {
            return other != null && BaseType == other.BaseType && Modification == other.Modification;
        }

        public override string ToString()
        {
            return BaseType + (Modification != 0 ? "." + Modification : "");
        }
    }
}
