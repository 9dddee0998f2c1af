// Stand-in for SlimDX's result code, colour and vector types: plain values.
namespace SlimDX
{
    public struct Result
    {
        public Result(int code)
        {
            Code = code;
        }

        public int Code { get; private set; }

        public static bool operator ==(Result a, Result b) { return a.Code == b.Code; }
        public static bool operator !=(Result a, Result b) { return a.Code != b.Code; }
        public override bool Equals(object obj) { return obj is Result && ((Result)obj).Code == Code; }
        public override int GetHashCode() { return Code; }
    }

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

    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y)
        {
            X = x; Y = y;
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

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity { get { return new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 }; } }
    }
}
