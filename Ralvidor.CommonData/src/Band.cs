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

        /// <summary>
        /// The places of EnabledState as the file keeps them: character N is '1' where bit N is set
        /// (eight places: "11111111" a band shown in every place, as the library's bands).
        /// </summary>
        [XmlAttribute]
        public string EnabledAttribute
        {
            get
            {
                char[] places = new char[8];
                for (int bit = 0; bit < places.Length; bit++)
                    places[bit] = ((int)EnabledState & (1 << bit)) != 0 ? '1' : '0';
                return new string(places);
            }
            set
            {
                EnabledState = ColumnEnabledState.NONE;
                for (int bit = 0; value != null && bit < value.Length && bit < 32; bit++)
                    if (value[bit] == '1')
                        EnabledState |= (ColumnEnabledState)(1 << bit);
            }
        }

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
        /// Marks the band VALIDATED when it is used somewhere and its value can be had: an
        /// expression, or a range whose From is below its To.
        /// </summary>
        public void Validate()
        {
            EnabledState &= ~ColumnEnabledState.VALIDATED;
            if (EnabledState != ColumnEnabledState.NONE && (ExpressionAssigned || From < To))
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
