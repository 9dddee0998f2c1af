using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A frequency band: a From-To range in hertz, or an expression over other bands.
    /// EnabledAttribute holds one '1'/'0' a place the band may be shown.
    /// </summary>
    [Serializable]
    public class Band : ICloneable
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public double From;

        [XmlAttribute]
        public double To;

        [XmlAttribute]
        public string EnabledAttribute;

        [XmlAttribute]
        public string FullExpressionStr;

        /// <summary>The name other bands' expressions use for this band's value (null: "X" and its index).</summary>
        [XmlAttribute]
        public string VariableID;

        public ColorStorage Color = new ColorStorage();

        /// <summary>What the band is kept for (NONE: an ordinary band, shown in reports).</summary>
        [XmlAttribute]
        public BandServiceMode ServiceMode;

        [XmlIgnore]
        public ColumnEnabledState EnabledState;

        /// <summary>True when the band's value comes from its expression, not from summing the spectrum.</summary>
        [XmlIgnore]
        public bool ExpressionAssigned
        {
            get { return !string.IsNullOrEmpty(FullExpressionStr); }
        }

        /// <summary>
        /// The range in hertz: "From-To Hz" when both edges are set (only "&lt; To Hz" unless
        /// ShowMinMaxIfBoth), "&gt; From Hz" or "&lt; To Hz" when one is.
        /// </summary>
        public string GetDescription(bool ShowMinMaxIfBoth)
        {
            var c = System.Globalization.CultureInfo.CurrentCulture;
            if (From > 0 && To > 0)
                return ShowMinMaxIfBoth ? string.Format(c, "{0}-{1} {2}", From, To, CommonStrings.Herz) : string.Format(c, "< {0} {1}", To, CommonStrings.Herz);
            if (From > 0)
                return string.Format(c, "> {0} {1}", From, CommonStrings.Herz);
            return string.Format(c, "< {0} {1}", To, CommonStrings.Herz);
        }

        /// <summary>
        /// Sets EnabledState from the band's places (bit N where character N of EnabledAttribute is
        /// '1') and marks it VALIDATED when its value can be had: an expression, or a range whose
        /// From is below its To.
        /// </summary>
        public void Validate()
        {
            EnabledState = ColumnEnabledState.NONE;
            for (int bit = 0; EnabledAttribute != null && bit < EnabledAttribute.Length && bit < 32; bit++)
                if (EnabledAttribute[bit] == '1')
                    EnabledState |= (ColumnEnabledState)(1 << bit);
            EnabledState &= ~ColumnEnabledState.VALIDATED;
            if (ExpressionAssigned || From < To)
                EnabledState |= ColumnEnabledState.VALIDATED;
        }

        public object Clone()
        {
            Band result = (Band)MemberwiseClone();
            result.Color = (ColorStorage)Color.Clone();
            return result;
        }
    }
}
