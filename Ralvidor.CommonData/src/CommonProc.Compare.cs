namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        /// <summary>Equality of two doubles up to a millionth.</summary>
        public static bool AlmostEqual(double a, double b)
        {
            return AlmostEqual(a, b, 1e-6);
        }
    }
}
