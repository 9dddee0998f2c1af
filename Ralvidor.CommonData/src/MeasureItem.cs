using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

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
        public bool Visible;

        /// <summary>Units the measure is shown in, in place of the window's.</summary>
        [XmlAttribute]
        public MeasureUnits UnitsOverride;

        /// <summary>Name of the measure as a variable of the table's expressions.</summary>
        [XmlIgnore]
        public string VariableID
        {
            get { return ID.ToString(); }
        }

        /// <summary>The value last measured.</summary>
        [XmlIgnore]
        public float Value;

        public MeasureItem()
        {
        }

        public MeasureItem(MeasureID ID, bool Visible)
        {
            this.ID = ID;
            this.Visible = Visible;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
