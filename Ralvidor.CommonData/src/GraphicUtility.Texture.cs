using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralvidor.CommonData
{
    public static partial class GraphicUtility
    {
        /// <summary>
        /// Draws a skin texture over Target, stretched along the directions asked (both by
        /// default); a direction not stretched keeps the texture's own size.
        /// </summary>
        public static void stretchElegantTexture(Image Texture, ref Bitmap Target, bool StretchHorizontal = true, bool StretchVertical = true)
        {
            if (Texture == null || Target == null)
                return;
            using (Graphics g = Graphics.FromImage(Target))
            {
                int w = StretchHorizontal ? Target.Width : Texture.Width;
                int h = StretchVertical ? Target.Height : Texture.Height;
                stretchElegantTexture(Texture, g, w, h, true, false);
            }
        }

        /// <summary>
        /// Draws a skin texture into Width x Height at the origin of Target; without Skinned
        /// nothing is drawn. Smooth asks for bilinear filtering instead of nearest pixels.
        /// </summary>
        public static void stretchElegantTexture(Image Texture, Graphics Target, int Width, int Height, bool Skinned, bool Smooth)
        {
            if (Texture == null || !Skinned || Width <= 0 || Height <= 0)
                return;
            InterpolationMode old = Target.InterpolationMode;
            Target.InterpolationMode = Smooth ? InterpolationMode.HighQualityBilinear : InterpolationMode.NearestNeighbor;
            Target.DrawImage(Texture, new Rectangle(0, 0, Width, Height), 0, 0, Texture.Width, Texture.Height, GraphicsUnit.Pixel);
            Target.InterpolationMode = old;
        }
    }
}
