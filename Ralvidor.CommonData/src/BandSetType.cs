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
        /// <summary>The sets the band ranges page lists (the library's numeric and expression sets).</summary>
        Report = Numeric | Expression,
        /// <summary>A set offered for biofeedback publishing beside the service set.</summary>
        Advanced = 64,
        /// <summary>The bands of a lead's values (a processing window's): the numeric sets.</summary>
        Channel = Numeric,
    }
}
