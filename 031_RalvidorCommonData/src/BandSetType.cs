namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kind of bands a band set holds; tested as flags.
    /// </summary>
    [System.Flags]
    public enum BandSetType
    {
        No = 0,
        Numeric = 1,
        Expression = 2,
        Standard = 4,
        AEEG2 = 8,
        Channel = 16,
        Report = 32,
        /// <summary>A set offered for biofeedback publishing beside the service set.</summary>
        Advanced = 64,
    }
}
