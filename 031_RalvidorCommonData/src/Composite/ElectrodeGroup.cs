using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.Composite
{
    /// <summary>A named group of electrodes with its glyph and colours. State 0 is not in use.</summary>
    [Serializable]
    public class ElectrodeGroup : ICloneable
    {
        [XmlAttribute]
        public int ID;
        [XmlAttribute]
        public int State = 1;
        [XmlAttribute]
        public string BaseName;
        [XmlAttribute]
        public string GlyphLetter;
        public ColorStorage GlyphColor = new ColorStorage();
        public ColorStorage LineColor = new ColorStorage();

        public object Clone()
        {
            var clone = (ElectrodeGroup)MemberwiseClone();
            clone.GlyphColor = (ColorStorage)GlyphColor.Clone();
            clone.LineColor = (ColorStorage)LineColor.Clone();
            return clone;
        }
    }
}
