using System;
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

        /// <summary>
        /// The scale's gallery image: its colours as a vertical band over a copy of Background, with
        /// Text (if any) written across the middle.
        /// </summary>
        public Image GetThumbnail(Image Background, string Text)
        {
            Bitmap result = new Bitmap(Background);
            Rectangle band = new Rectangle(result.Width / 4, 2, Math.Max(1, result.Width / 2), Math.Max(1, result.Height - 4));
            Bitmap strip = null;
            DeployPalette(GradientDeployMode.Bitmap, band, true, ref strip);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.DrawImage(strip, band.Location);
                if (!string.IsNullOrEmpty(Text))
                {
                    using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        g.DrawString(Text, SystemFonts.DefaultFont, Brushes.Black, new RectangleF(0, 0, result.Width, result.Height), sf);
                }
            }
            strip.Dispose();
            return result;
        }

        /// <summary>The deployed palette as ARGB values; null until deployed.</summary>
        [XmlIgnore]
        public uint[] PaletteUint
        {
            get { return PaletteUintImp; }
        }
    }
}
