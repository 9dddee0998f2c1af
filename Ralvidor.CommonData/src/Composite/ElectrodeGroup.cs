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
        /// <summary>Which pattern the group's glyph is drawn in.</summary>
        [XmlAttribute]
        public int GlyphPattern;
        /// <summary>True for a group the user made, false for one that came with the program.</summary>
        [XmlAttribute]
        public bool Created;

        public ElectrodeGroup()
        {
        }

        public ElectrodeGroup(int ID, string GlyphLetter, System.Drawing.Color GlyphColor)
        {
            this.ID = ID;
            this.GlyphLetter = GlyphLetter;
            this.GlyphColor = new ColorStorage(GlyphColor);
        }

        /// <summary>Same glyph: the same letter, colour and pattern.</summary>
        public bool TheSame(ElectrodeGroup Other)
        {
            return Other != null && GlyphLetter == Other.GlyphLetter && GlyphPattern == Other.GlyphPattern &&
                GlyphColor.ToUint() == Other.GlyphColor.ToUint();
        }

        public object Clone()
        {
            var clone = (ElectrodeGroup)MemberwiseClone();
            clone.GlyphColor = (ColorStorage)GlyphColor.Clone();
            clone.LineColor = (ColorStorage)LineColor.Clone();
            return clone;
        }
    }
}
