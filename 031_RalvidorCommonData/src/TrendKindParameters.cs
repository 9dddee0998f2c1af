using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings a dashboard keeps for one trend kind.
    /// </summary>
    [Serializable]
    public class TrendKindParameters : ICloneable
    {
        public TrendKind Kind = new TrendKind();

        /// <summary>Which channels a trend of this kind needs.</summary>
        public RequiredChannelMode ChannelMode;

        /// <summary>Colours the user gave this kind; null where the kind's default applies.</summary>
        public ColorStorage _DefaultBackColor;

        public ColorStorage _DefaultForeColor;

        public TrendKindParameters()
        {
        }

        public TrendKindParameters(TrendKind Kind)
        {
            this.Kind = Kind;
        }

        public void SetDefaultParameters()
        {
        }

        public void Validate()
        {
            if (Kind == null) Kind = new TrendKind();
        }

        public void Validate(DashboardLayout Layout)
        {
            Validate();
        }

        public object Clone()
        {
            TrendKindParameters result = (TrendKindParameters)MemberwiseClone();
            if (Kind != null) result.Kind = (TrendKind)Kind.Clone();
            if (_DefaultBackColor != null) result._DefaultBackColor = (ColorStorage)_DefaultBackColor.Clone();
            if (_DefaultForeColor != null) result._DefaultForeColor = (ColorStorage)_DefaultForeColor.Clone();
            return result;
        }
    }
}
