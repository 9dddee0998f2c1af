// Stand-in for SlimDX's Color4 and Vector3: plain values.
namespace SlimDX
{
    public struct Color4
    {
        public float Alpha, Red, Green, Blue;

        public Color4(float alpha, float red, float green, float blue)
        {
            Alpha = alpha; Red = red; Green = green; Blue = blue;
        }

        /// <summary>The colour of a packed ARGB value.</summary>
        public Color4(int argb)
            : this(((argb >> 24) & 0xFF) / 255f, ((argb >> 16) & 0xFF) / 255f, ((argb >> 8) & 0xFF) / 255f, (argb & 0xFF) / 255f)
        {
        }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x; Y = y; Z = z;
        }
    }
}
