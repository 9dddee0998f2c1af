namespace Ralvidor.EEG9
{
    /// <summary>
    /// What a grid editor reports through EventGridChanged. Each editor and its page use their own
    /// names for the same four levels: a selection, an error selection, an edited cell (what
    /// ApplyValue returns) and a change in the rows (insert, copy, move, remove, menu commands),
    /// which the pages test as a bit.
    /// </summary>
    [System.Flags]
    public enum GlobalGridChangeLevel
    {
        None = 0,
        Nothing = None,
        NoChanges = None,

        SelectionChanged = 0x1,
        GridChangeLevelSelection = SelectionChanged,
        ListSelected = SelectionChanged,
        LowestCell = SelectionChanged,
        Header = SelectionChanged,
        ModelRecalculation = SelectionChanged,
        Reset = SelectionChanged,
        IncorrectCurrent = SelectionChanged,
        DefaultValue = SelectionChanged,
        GridContent = SelectionChanged,
        ProcessingCompleted = SelectionChanged,

        Error = 0x2,
        AllAction = Error,
        Row = Error,
        ModelLinking = Error,
        TableContentChanged = Error,
        ChangedByUser = Error,
        LowerValues = Error,
        GridAppearance = Error,
        Modified = Error,

        Cell = 0x4,
        LocalChange = Cell,
        RowContent = Cell,
        ListInternalChanges = Cell,
        Grid = Cell,
        CellMinor = Cell,
        RedrawCells = Cell,
        UserOperation = Cell,
        PropertyChanged = Cell,
        RowHeaderClicked = Cell,
        Full = Cell,
        RequiredCheck = Cell,
        FromSelf = Cell,
        Direct = Cell,
        FittingChanged = Cell,
        NewState_Local = Cell,
        Params = Cell,
        CleanData = Cell,
        GridChangeLevelCommon = Cell,

        StructureFlag = 0x8,
        InsertObject = StructureFlag,
        CopyObject = StructureFlag,
        MoveObject = StructureFlag,
        RemoveObject = StructureFlag,
        GridChangeLevelInsert = StructureFlag,
        Replaced = StructureFlag,
        TableEntriesChanged = StructureFlag,
        ListExternalChangesMask = StructureFlag,
        Interactive = StructureFlag,
        Highest = StructureFlag,
        Reload = StructureFlag,
        ChangedCount = StructureFlag,
        ItemsChanged = StructureFlag,
        X_Changed = StructureFlag,
        Undoable = StructureFlag,
        FromParent = StructureFlag,
        NewState_Global = StructureFlag,
        FilterChanged = StructureFlag,

        NewData_Local = 0x10,
        NewHighlightState = 0x20
    }
}
