using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    public partial class GradientScale
    {
        /// <summary>Number of colours a deployed palette holds (the maps and plots index it 0 to 1023).</summary>
        public const int PaletteSize = 1024;

        /// <summary>The deployed palette, from the first colour of the scale to the last.</summary>
        [XmlIgnore]
        public Color[] Palette;

        /// <summary>The deployed palette as ARGB values, as 32-bit ARGB bitmaps hold their pixels.</summary>
        [XmlIgnore]
        public uint[] PaletteUintImp;

        /// <summary>The scale drawn by the last bitmap deployment.</summary>
        [XmlIgnore]
        public Bitmap Bmp;

        private GradientDeployMode DeployedMode;

        public bool IsDeployed(GradientDeployMode Mode)
        {
            return Palette != null && DeployedMode == Mode;
        }

        /// <summary>
        /// Spreads the scale's colours evenly over the palette, each step blended linearly between
        /// its two neighbours; Reversed runs from the last colour to the first.
        /// </summary>
        public void DeployPalette(GradientDeployMode Mode)
        {
            Palette = new Color[PaletteSize];
            PaletteUintImp = new uint[PaletteSize];
            int n = Colors.Count;
            for (int i = 0; i < PaletteSize; i++)
            {
                Color c = Color.Black;
                if (n == 1)
                    c = Colors[0].ToColor();
                else if (n > 1)
                {
                    double pos = (double)i * (n - 1) / (PaletteSize - 1);
                    int k = Math.Min((int)pos, n - 2);
                    int percent = (int)Math.Round((pos - k) * 100);
                    c = Color.FromArgb((int)GraphicUtility.GetDissolveColor(Colors[k].ToUint(), Colors[k + 1].ToUint(), percent));
                }
                int at = Mode == GradientDeployMode.Reversed ? PaletteSize - 1 - i : i;
                Palette[at] = c;
                PaletteUintImp[at] = (uint)c.ToArgb();
            }
            DeployedMode = Mode;
        }

        /// <summary>
        /// Deploys the palette and draws it into Target as a band filling Rect, the first colour at
        /// the bottom (or on the left when not Vertical).
        /// </summary>
        public void DeployPalette(GradientDeployMode Mode, Rectangle Rect, bool Vertical, ref Bitmap Target)
        {
            DeployPalette(Mode);
            GraphicUtility.CreateBitmapDelicate(ref Target, Rect.Size);
            int length = Vertical ? Target.Height : Target.Width;
            using (Graphics g = Graphics.FromImage(Target))
            {
                for (int p = 0; p < length; p++)
                {
                    int index = length > 1 ? p * (PaletteSize - 1) / (length - 1) : 0;
                    using (Pen pen = new Pen(Palette[index]))
                    {
                        if (Vertical)
                            g.DrawLine(pen, 0, Target.Height - 1 - p, Target.Width, Target.Height - 1 - p);
                        else
                            g.DrawLine(pen, p, 0, p, Target.Height);
                    }
                }
            }
        }
    }
}
