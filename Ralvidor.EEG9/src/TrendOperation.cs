namespace Ralvidor.EEG9
{
    /// <summary>
    /// What the trend manager does to the board's trends. The menus name some operations
    /// otherwise and combine others: recalculating and rebuilding together removes the trend's
    /// occurrence, and copying to a file exports to media.
    /// </summary>
    [System.Flags]
    public enum TrendOperation
    {
        None = 0,
        Build = 0x1,
        Recalculate = Build,
        Calculate = Build,
        RebuildOccurrence = 0x2,
        Rebuild = RebuildOccurrence,
        RemoveOccurrence = Build | RebuildOccurrence,
        Insert = 0x4,
        Append = 0x8,
        Duplicate = 0x10,
        Add = Duplicate,
        Remove = 0x20,
        MoveUp = 0x40,
        MoveDown = 0x80,
        ExportToGraphic = 0x100,
        CopyToClipboard = ExportToGraphic,
        ExportToConclusion = 0x200,
        CopyToConclusion = ExportToConclusion,
        ExportFile = 0x400,
        ExportToMedia = ExportToGraphic | ExportFile,
        PropTrend = 0x800,
        Properties = PropTrend,
    }
}
