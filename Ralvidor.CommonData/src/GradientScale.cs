using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A colour scale for maps and value panels, kept in the gradient scale library.
    /// </summary>
    [Serializable]
    public partial class GradientScale : LibraryItem
    {
        /// <summary>Where the scale may be used.</summary>
        [XmlAttribute]
        public GradientScaleTypeFlag TypeFlags = GradientScaleTypeFlag.Standard;

        [XmlElement("Color")]
        public List<ColorStorage> Colors = new List<ColorStorage>();

        public override void CheckAfterDeserialization()
        {
            if (Colors == null) Colors = new List<ColorStorage>();
        }

        public override object Clone()
        {
            GradientScale result = (GradientScale)base.Clone();
            result.Colors = new List<ColorStorage>();
            foreach (ColorStorage c in Colors) result.Colors.Add((ColorStorage)c.Clone());
            return result;
        }
    }
}
