using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Clipping mask of a square map of Size pixels a side: one byte a pixel, row by row, 1 inside
    /// the circle the head is drawn in and 0 outside.
    /// </summary>
    public class MapMask : ICloneable
    {
        public byte[] Data = new byte[0];

        private int size;

        public MapMask()
        {
        }

        public MapMask(int Size)
        {
            this.Size = Size;
        }

        /// <summary>Side of the map; setting it builds the mask anew.</summary>
        public int Size
        {
            get { return size; }
            set
            {
                size = Math.Max(0, value);
                Data = new byte[size * size];
                double r = size / 2.0;
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                    {
                        double dx = x + 0.5 - r, dy = y + 0.5 - r;
                        Data[y * size + x] = (byte)(dx * dx + dy * dy <= r * r ? 1 : 0);
                    }
            }
        }

        public object Clone()
        {
            MapMask result = (MapMask)MemberwiseClone();
            result.Data = (byte[])Data.Clone();
            return result;
        }
    }
}
