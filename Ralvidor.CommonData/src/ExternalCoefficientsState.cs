namespace Ralvidor.CommonData
{
    /// <summary>
    /// Whether a FIR filter is designed from its parameters (Unknown: no outside coefficients) or
    /// comes with coefficients calculated elsewhere (Ipp: they are valid and are used as they are).
    /// </summary>
    public enum ExternalCoefficientsState
    {
        Unknown = 0,
        Disabled = Unknown,
        Ipp = 1,
        Valid = Ipp
    }
}
