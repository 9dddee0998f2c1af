namespace Ralvidor.CommonData
{
    /// <summary>
    /// Storage state of a library item: Modified items are written by the library's Sync.
    /// </summary>
    public enum LibraryItemStatus
    {
        UnChanged = 0,
        Modified = 1,
        New = 2,
        OrderService = 3,
        Normal = 4,
        Calibration = 5,
    }
}
