namespace Ralvidor.EEG9
{
    /// <summary>
    /// What an options page refreshes in its UpdateLayout. The pages name the same bits in their own
    /// words: the head (bits 0-3, (UpdateLayoutMode)15 on the montage page), errors, highlights, the
    /// referents, selection, caption, data and the playlist's preview.
    /// </summary>
    [System.Flags]
    public enum UpdateLayoutMode : uint
    {
        None = 0,
        Nothing = None,

        UpdateHead = 0x1,
        Head = UpdateHead,
        UpdateHeadWithconnections = 0x2,
        HeadCoords = UpdateHeadWithconnections,
        UpdateMenus = 0x4,
        UpdateElecMenusData = 0x8,
        JointAll = UpdateHead | UpdateHeadWithconnections,

        UpdateErrors = 0x10,
        UpdateCompile = UpdateErrors,
        JointErrors = UpdateErrors,

        UpdateHighlight = 0x20,
        JointHighlights = UpdateHighlight,
        UpdateMainLabel = UpdateHighlight,
        TrackChanged = UpdateHighlight,
        SetIndexes = UpdateHighlight,

        UpdateRefs = 0x40,
        UpdateSelection = 0x80,
        UpdateDiagram = 0x100,
        UpdatePreviewDiagram = 0x200,
        UpdateCaption = 0x400,
        UpdateData = 0x800,

        UpdatePreview = 0x1000,
        ListChanged = UpdatePreview,
        EnsureGalleryView = 0x2000,
        SelectionChanged = EnsureGalleryView,
        OptionsChanged = 0x4000,
        UserRowSelection = 0x8000,

        All = 0xFFFFFFFF,
        UpdateAll = All
    }
}
