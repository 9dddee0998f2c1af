/*
 * Window functions with six distinct values, 0 to 5. Every other member is an alias of one of
 * them, so different names compare equal.
 */
namespace Ralvidor.CommonData
{
    /// <summary>
    /// Window function applied before an FFT. The callers name each window several ways.
    /// </summary>
    public enum FFTWindowType
    {
        Rect = 0,
        Hann = 1,
        /// <summary>
        /// This member has the value 2; Hamming, HAMMING and Window_Hamming are aliases of it.
        /// </summary>
        Hamminng = 2,
        Blackman = 3,
        Kaiser = 4,
        Triangle = 5,
        Hanning = Hann,
        Rectangle = Rect,
        RECTANGULAR = Rect,
        Square = Rect,
        None = Rect,
        NONE = Rect,
        Window_Square = Rect,
        HANN = Hann,
        Window_Hann = Hann,
        Hamming = Hamminng,
        HAMMING = Hamminng,
        Window_Hamming = Hamminng,
        BlackmanStd = Blackman,
        BLACKMAN = Blackman,
        Window_Blackman = Blackman,
        KAISER = Kaiser,
        Window_Kaiser = Kaiser,
        /// <summary>
        /// Bartlett has the same value as Triangle, 5.
        /// </summary>
        Bartlett = Triangle,
        Triangular = Triangle,
        TRIANGULAR = Triangle,
        Window_Triangle = Triangle,
    }
}
