// Stand-in for SlimDX's core types (results, errors, the disposable object base, the math the callers use).
using System;

namespace SlimDX
{
    public struct Result
    {
        public Result(int code) { Code = code; }

        public int Code { get; }
        public bool IsSuccess => Code >= 0;
        public bool IsFailure => Code < 0;

        public static bool operator ==(Result a, Result b) => a.Code == b.Code;
        public static bool operator !=(Result a, Result b) => a.Code != b.Code;
        public override bool Equals(object obj) => obj is Result r && r.Code == Code;
        public override int GetHashCode() => Code;
        public override string ToString() => "HRESULT: [0x" + Code.ToString("X8") + "]";
    }

    public class SlimDXException : Exception
    {
        public SlimDXException(Result result) : base(result.ToString()) { ResultCode = result; }
        public Result ResultCode { get; }
    }

    public abstract class ComObject : IDisposable
    {
        public bool Disposed { get; private set; }

        public void Dispose()
        {
            if (Disposed)
                return;
            Disposed = true;
            Release();
        }

        /// <summary>
        /// Nothing is released in this stub's base, whereas SlimDX's Dispose releases the wrapped
        /// COM object; a subclass's override runs once, on the first Dispose.
        /// </summary>
        protected virtual void Release()
        {
        }
    }

    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity => new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 };

        public static Matrix Scaling(float x, float y, float z)
        {
            var m = Identity;
            m.M11 = x; m.M22 = y; m.M33 = z;
            return m;
        }

        public static Matrix Translation(float x, float y, float z)
        {
            var m = Identity;
            m.M41 = x; m.M42 = y; m.M43 = z;
            return m;
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            var x = new float[4, 4];
            var p = a.ToArray();
            var q = b.ToArray();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        x[i, j] += p[i, k] * q[k, j];
            return new Matrix
            {
                M11 = x[0, 0], M12 = x[0, 1], M13 = x[0, 2], M14 = x[0, 3],
                M21 = x[1, 0], M22 = x[1, 1], M23 = x[1, 2], M24 = x[1, 3],
                M31 = x[2, 0], M32 = x[2, 1], M33 = x[2, 2], M34 = x[2, 3],
                M41 = x[3, 0], M42 = x[3, 1], M43 = x[3, 2], M44 = x[3, 3],
            };
        }

        private float[,] ToArray()
        {
            return new float[,] { { M11, M12, M13, M14 }, { M21, M22, M23, M24 }, { M31, M32, M33, M34 }, { M41, M42, M43, M44 } };
        }
    }
}
