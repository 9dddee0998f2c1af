namespace Ralvidor.CommonData
{
    /// <summary>Where a trend's FIR profile comes from: the user's library item, or the built-in service item.</summary>
    public enum FirProfileSelectionMode
    {
        LibraryItem = 0,
        ServiceItem = 1,
    }
}
