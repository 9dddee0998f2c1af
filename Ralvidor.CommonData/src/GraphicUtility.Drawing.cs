using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Ralvidor.CommonData
{
    public static partial class GraphicUtility
    {
        /// <summary>
        /// The colour of a stored value; a Swapped value keeps red in its low byte and blue in its
        /// third, as the style colours are stored.
        /// </summary>
        public static Color IntToColor(this uint Value, bool Swapped = true)
        {
            if (Swapped)
                Value = (Value & 0xFF00FF00) | ((Value & 0xFF) << 16) | ((Value & 0xFF0000) >> 16);
            return Color.FromArgb((int)Value);
        }

        /// <summary>The stored (swapped) value of a colour; IntToColor(.., true) gives it back.</summary>
        public static uint ColorToInt(this Color Col)
        {
            uint v = (uint)Col.ToArgb();
            return (v & 0xFF00FF00) | ((v & 0xFF) << 16) | ((v & 0xFF0000) >> 16);
        }

        /// <summary>The red, green and blue bytes of an ARGB colour value.</summary>
        public static void SplitColor(uint Color, out uint Red, out uint Green, out uint Blue)
        {
            Red = (Color >> 16) & 0xFF;
            Green = (Color >> 8) & 0xFF;
            Blue = Color & 0xFF;
        }

        /// <summary>Color, or Reserve when Color is fully transparent (no colour set).</summary>
        public static uint GetColorWithReserve(uint Color, uint Reserve)
        {
            return (Color & 0xFF000000) == 0 ? Reserve : Color;
        }

        /// <summary>
        /// Makes Bmp a bitmap of the given size and format, keeping the one there when it already is
        /// one (unless ForceNew); returns true when the bitmap was kept.
        /// </summary>
        public static bool CreateBitmapDelicate(ref Bitmap Bmp, int Width, int Height, PixelFormat Format = PixelFormat.Format32bppArgb, bool ForceNew = false)
        {
            Width = Math.Max(1, Width);
            Height = Math.Max(1, Height);
            if (!ForceNew && Bmp != null && Bmp.Width == Width && Bmp.Height == Height && Bmp.PixelFormat == Format)
                return true;
            DestroyBitmapDelicate(ref Bmp);
            Bmp = new Bitmap(Width, Height, Format);
            return false;
        }

        public static bool CreateBitmapDelicate(ref Bitmap Bmp, Size Size, PixelFormat Format = PixelFormat.Format32bppArgb, bool ForceNew = false)
        {
            return CreateBitmapDelicate(ref Bmp, Size.Width, Size.Height, Format, ForceNew);
        }

        public static void DestroyBitmapDelicate(ref Bitmap Bmp)
        {
            if (Bmp != null)
            {
                Bmp.Dispose();
                Bmp = null;
            }
        }

        /// <summary>
        /// Draws the polyline through Points, leaving out the points that lie on the straight run of
        /// their neighbours; Closed joins the last point to the first.
        /// </summary>
        public static void DrawOptimizedPolyline(Graphics g, Pen pen, List<Point> Points, bool Closed)
        {
            if (Points == null || Points.Count < 2)
                return;
            List<Point> kept = new List<Point>(Points.Count) { Points[0] };
            for (int i = 1; i < Points.Count - 1; i++)
            {
                Point a = kept[kept.Count - 1], b = Points[i], c = Points[i + 1];
                if ((long)(b.X - a.X) * (c.Y - a.Y) != (long)(b.Y - a.Y) * (c.X - a.X))
                    kept.Add(b);
            }
            kept.Add(Points[Points.Count - 1]);
            if (Closed)
                g.DrawPolygon(pen, kept.ToArray());
            else
                g.DrawLines(pen, kept.ToArray());
        }

        /// <summary>
        /// The part of B (moved by DX, DY) that lies inside A; Rectangle.Empty when they do not meet.
        /// </summary>
        public static Rectangle GetIntersectionRect(Rectangle A, Rectangle B, int DX = 0, int DY = 0)
        {
            B.Offset(DX, DY);
            Rectangle r = Rectangle.Intersect(A, B);
            return (r.Width <= 0 || r.Height <= 0) ? Rectangle.Empty : r;
        }

        public static void DrawImageDisabled(Graphics g, Image image, int X, int Y, double ScaleFactor)
        {
            DrawImageDisabled(g, image, X, Y, image.Width, image.Height, ScaleFactor);
        }

        public static void DrawImageDisabled(Graphics g, Image image, Point Location, double ScaleFactor)
        {
            DrawImageDisabled(g, image, Location.X, Location.Y, ScaleFactor);
        }

        /// <summary>Draws image greyed out, its size multiplied by ScaleFactor.</summary>
        public static void DrawImageDisabled(Graphics g, Image image, int X, int Y, int Width, int Height, double ScaleFactor)
        {
            if (image == null)
                return;
            ColorMatrix grey = new ColorMatrix(new float[][]
            {
                new float[] { 0.3f, 0.3f, 0.3f, 0, 0 },
                new float[] { 0.59f, 0.59f, 0.59f, 0, 0 },
                new float[] { 0.11f, 0.11f, 0.11f, 0, 0 },
                new float[] { 0, 0, 0, 0.5f, 0 },
                new float[] { 0, 0, 0, 0, 1 },
            });
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(grey);
                Rectangle target = new Rectangle(X, Y, (int)Math.Round(Width * ScaleFactor), (int)Math.Round(Height * ScaleFactor));
                g.DrawImage(image, target, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
        }
    }
}
