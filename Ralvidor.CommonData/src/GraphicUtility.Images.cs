using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Ralvidor.CommonData
{
    public static partial class GraphicUtility
    {
        /// <summary>Color1 with Percent (0..100) of Color2 blended in; Color1's alpha stays.</summary>
        public static Color GetDissolveColor(this Color Color1, Color Color2, int Percent)
        {
            return Color.FromArgb((int)GetDissolveColor((uint)Color1.ToArgb(), (uint)Color2.ToArgb(), Percent, false));
        }

        /// <summary>Src laid over Dst with Alpha (0..255), channel by channel; the result is opaque.</summary>
        public static uint GetAlphaBlended(uint Dst, uint Src, uint Alpha)
        {
            uint result = 0xFF000000;
            for (int shift = 0; shift < 24; shift += 8)
            {
                uint d = (Dst >> shift) & 0xFF;
                uint s = (Src >> shift) & 0xFF;
                result |= ((s * Alpha + d * (255 - Alpha)) / 255) << shift;
            }
            return result;
        }

        /// <summary>Draws Overlay onto Target at Location, in place.</summary>
        public static void CombineImages(Bitmap Target, Image Overlay, Point Location)
        {
            if (Target == null || Overlay == null) return;
            using (Graphics g = Graphics.FromImage(Target))
            {
                g.DrawImage(Overlay, new Rectangle(Location, Overlay.Size));
            }
        }

        /// <summary>Both diagonals of Rect.</summary>
        public static void DrawCross(Graphics g, Pen Pen, Rectangle Rect)
        {
            g.DrawLine(Pen, Rect.Left, Rect.Top, Rect.Right, Rect.Bottom);
            g.DrawLine(Pen, Rect.Left, Rect.Bottom, Rect.Right, Rect.Top);
        }

        /// <summary>
        /// Where an image of ImageSize goes in Target: all of it, or, keeping its proportions, as
        /// large as fits and centred.
        /// </summary>
        public static Rectangle AspectRatioResize(Size Target, Size ImageSize, bool PreserveAspectRatio)
        {
            if (!PreserveAspectRatio || ImageSize.Width <= 0 || ImageSize.Height <= 0)
                return new Rectangle(Point.Empty, Target);
            double scale = Math.Min((double)Target.Width / ImageSize.Width, (double)Target.Height / ImageSize.Height);
            int w = (int)(ImageSize.Width * scale), h = (int)(ImageSize.Height * scale);
            return new Rectangle((Target.Width - w) / 2, (Target.Height - h) / 2, w, h);
        }

        /// <summary>
        /// A rectangle whose sides are half-ellipses where a radius is given (Left, Top, Right,
        /// Bottom), e.g. a horizontal track with round ends.
        /// </summary>
        public static GraphicsPath GetEllipticalRect(Rectangle R, int Left, int Top, int Right, int Bottom)
        {
            Left = Math.Min(Left, R.Width / 2);
            Right = Math.Min(Right, R.Width / 2);
            Top = Math.Min(Top, R.Height / 2);
            Bottom = Math.Min(Bottom, R.Height / 2);
            var path = new GraphicsPath();
            if (Top > 0) path.AddArc(R.X, R.Y, R.Width, 2 * Top, 180, 180); else path.AddLine(R.Left, R.Top, R.Right, R.Top);
            if (Right > 0) path.AddArc(R.Right - 2 * Right, R.Y, 2 * Right, R.Height, 270, 180); else path.AddLine(R.Right, R.Top, R.Right, R.Bottom);
            if (Bottom > 0) path.AddArc(R.X, R.Bottom - 2 * Bottom, R.Width, 2 * Bottom, 0, 180); else path.AddLine(R.Right, R.Bottom, R.Left, R.Bottom);
            if (Left > 0) path.AddArc(R.X, R.Y, 2 * Left, R.Height, 90, 180); else path.AddLine(R.Left, R.Bottom, R.Left, R.Top);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// The colour gallery's standard colours, 16 a row: a grey ramp, then 16 hues at five
        /// lightnesses from dark to light.
        /// </summary>
        public static Color[] GetStandardColorMatrix()
        {
            List<Color> colors = new List<Color>();
            for (int i = 0; i < 16; i++)
            {
                int v = 255 * i / 15;
                colors.Add(Color.FromArgb(v, v, v));
            }
            double[] lightness = { 0.25, 0.4, 0.5, 0.65, 0.8 };
            foreach (double l in lightness)
            {
                for (int i = 0; i < 16; i++)
                {
                    colors.Add(FromHsl(360.0 * i / 16, 1.0, l));
                }
            }
            return colors.ToArray();
        }

        static Color FromHsl(double h, double s, double l)
        {
            double c = (1 - Math.Abs(2 * l - 1)) * s, x = c * (1 - Math.Abs(h / 60 % 2 - 1)), m = l - c / 2;
            double r = 0, g = 0, b = 0;
            if (h < 60) { r = c; g = x; }
            else if (h < 120) { r = x; g = c; }
            else if (h < 180) { g = c; b = x; }
            else if (h < 240) { g = x; b = c; }
            else if (h < 300) { r = x; b = c; }
            else { r = c; b = x; }
            return Color.FromArgb((int)((r + m) * 255), (int)((g + m) * 255), (int)((b + m) * 255));
        }

        /// <summary>A colour matrix that adds Red, Green and Blue (0..255) to each pixel.</summary>
        public static ColorMatrix CreateColorMatrix(int Red, int Green, int Blue)
        {
            var cm = new ColorMatrix();
            cm.Matrix40 = Red / 255f;
            cm.Matrix41 = Green / 255f;
            cm.Matrix42 = Blue / 255f;
            return cm;
        }

        /// <summary>A colour matrix that turns pixels grey by their luminance.</summary>
        public static ColorMatrix CreateGrayscaleMaxtrix()
        {
            return new ColorMatrix(new float[][]
            {
                new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
                new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
                new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 }
            });
        }

        /// <summary>Bmp made a bitmap of the size and format (a new one when ForceNew).</summary>
        public static bool EnsureBitmapSize(ref Bitmap Bmp, int Width, int Height, bool ForceNew, PixelFormat Format)
        {
            return CreateBitmapDelicate(ref Bmp, Width, Height, Format, ForceNew);
        }
    }
}
