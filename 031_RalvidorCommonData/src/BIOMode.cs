namespace Ralvidor.CommonData
{
    [System.Flags]
    public enum BIOMode
    {
        BIO_POLARIZED = 0,
    }
}
