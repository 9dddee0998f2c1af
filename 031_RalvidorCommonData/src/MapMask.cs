using System;
using System.Drawing;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Clipping mask of a map: one flag a pixel, true where the map is drawn.
    /// </summary>
    public class MapMask : ICloneable
    {
        public bool[,] Mask;

        public MapMask()
        {
        }

        public MapMask(Size Size)
        {
            Mask = new bool[Size.Width, Size.Height];
        }

        public Size Size
        {
            get { return Mask == null ? Size.Empty : new Size(Mask.GetLength(0), Mask.GetLength(1)); }
        }

        public object Clone()
        {
            MapMask result = new MapMask();
            if (Mask != null) result.Mask = (bool[,])Mask.Clone();
            return result;
        }
    }
}
