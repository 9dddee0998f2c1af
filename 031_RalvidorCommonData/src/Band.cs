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

        public ColorStorage Color = new ColorStorage();

        [XmlIgnore]
        public BandEnabledState EnabledState;

        /// <summary>True when the band's value comes from its expression, not from summing the spectrum.</summary>
        [XmlIgnore]
        public bool ExpressionAssigned
        {
            get { return !string.IsNullOrEmpty(FullExpressionStr); }
        }

        public object Clone()
        {
            Band result = (Band)MemberwiseClone();
            result.Color = (ColorStorage)Color.Clone();
            return result;
        }
    }
}
