// Stand-in for XNA Framework 4.0's maths and colour types (Microsoft.Xna.Framework): plain values.
namespace Microsoft.Xna.Framework
{
    public struct Color
    {
        public byte R, G, B, A;

        public Color(int r, int g, int b, int a)
        {
            // A value outside 0 to 255 wraps through the byte cast, so 256 gives 0. XNA clamps it
            // to that range instead.
            R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a;
        }

        public static Color White { get { return new Color(255, 255, 255, 255); } }

        /// <summary>The colour with its red, green and blue multiplied by its alpha.</summary>
        public static Color FromNonPremultiplied(int r, int g, int b, int a)
        {
            return new Color(r * a / 255, g * a / 255, b * a / 255, a);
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

        public static Vector3 Zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 Forward { get { return new Vector3(0, 0, -1); } }
        public static Vector3 Down { get { return new Vector3(0, -1, 0); } }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x; Y = y; Width = width; Height = height;
        }

        public static Rectangle Empty { get { return new Rectangle(); } }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity { get { return new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 }; } }

        public Vector3 Translation
        {
            get { return new Vector3(M41, M42, M43); }
            set { M41 = value.X; M42 = value.Y; M43 = value.Z; }
        }

        public static Matrix CreateOrthographic(float width, float height, float zNearPlane, float zFarPlane)
        {
            Matrix m = Identity;
            m.M11 = 2f / width;
            m.M22 = 2f / height;
            m.M33 = 1f / (zNearPlane - zFarPlane);
            m.M43 = zNearPlane / (zNearPlane - zFarPlane);
            return m;
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Matrix m = Identity;
            // The target and the up vector are ignored here. XNA also rotates the view toward the
            // target.
            m.Translation = new Vector3(-cameraPosition.X, -cameraPosition.Y, -cameraPosition.Z);
            return m;
        }
    }
}
