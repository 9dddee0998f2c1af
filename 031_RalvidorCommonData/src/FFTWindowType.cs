namespace Ralvidor.CommonData
{
    /// <summary>
    /// Window function applied before an FFT.
    /// </summary>
    public enum FFTWindowType
    {
        Rect = 0,
        Hann = 1,
        Hamminng = 2,
        Hanning = Hann,
    }
}
