namespace Ralvidor.CommonData
{
    /// <summary>Bits of a commutation profile's BIO mode.</summary>
    [System.Flags]
    public enum BIOMode
    {
        BIO_POLARIZED = 1 << 0,
    }
}
