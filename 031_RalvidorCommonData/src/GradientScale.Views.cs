using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    public partial class GradientScale
    {
        /// <summary>Colours of the frame drawn round a scale band: dark outside, light inside.</summary>
        public static readonly Color BorderPenOuterColor = Color.Black;
        public static readonly Color BorderPenInnerColor = Color.White;

        /// <summary>Logarithmic base of an impedance scale; 0 leaves the choice to the view.</summary>
        [XmlAttribute]
        public double LogBase;

        /// <summary>Threshold impedance (kΩ) a service impedance scale stands for; 0 for none.</summary>
        [XmlAttribute]
        public int ThresholdValue;

        /// <summary>Where the scale may be used (TypeFlags).</summary>
        [XmlIgnore]
        public GradientScaleTypeFlag ScaleTypeFlag
        {
            get { return TypeFlags; }
            set { TypeFlags = value; }
        }

        /// <summary>The colour stops of the scale (Colors).</summary>
        [XmlIgnore]
        public List<ColorStorage> ColorInfo
        {
            get { return Colors; }
        }

        /// <summary>The deployed palette as ARGB values; null until deployed.</summary>
        [XmlIgnore]
        public uint[] PaletteUint
        {
            get { return PaletteUintImp; }
        }
    }
}
