using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A measure of a measure set and whether it is calculated.
    /// </summary>
    [Serializable]
    public class MeasureItem : ICloneable
    {
        [XmlAttribute]
        public MeasureID ID;

        [XmlAttribute]
        public bool Enabled;

        /// <summary>The value last measured.</summary>
        [XmlIgnore]
        public float Value;

        public MeasureItem()
        {
        }

        public MeasureItem(MeasureID ID, bool Enabled)
        {
            this.ID = ID;
            this.Enabled = Enabled;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
