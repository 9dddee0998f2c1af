namespace Ralvidor.CommonData
{
    /// <summary>
    /// Storage state of a library item: Modified items are written by the library's Sync; the states combine.
    /// </summary>
    [System.Flags]
    public enum LibraryItemStatus
    {
        UnChanged = 0,
        Modified = 0x1,
        /// <summary>
        /// A montage or pair set taken from its page's grid (its leads or pairs edited): to be written
        /// by the next Sync, as Modified (declared here, Mono still prints the value as Modified).
        /// </summary>
        HasBeenEdited = Modified,
        /// <summary>
        /// A biofeedback protocol or its service montage taken from the wizard's protocols page
        /// (with HistoryItem): to be written by the next Sync, as Modified.
        /// </summary>
        UserItem = Modified,
        HistoryItem = Modified,
        New = 0x2,
        OrderService = 0x4,
        Normal = 0x8,
        Calibration = 0x10,
        DataModifiedByUser = 0x20,
        BasisSys = 0x40,
        SomeElectrodesAreDisabled = 0x80,
        Edited = 0x100,
        Internal = 0x200,
        LiftCommit = 0x400,
        ExtractingFromGrid = 0x800,
        Default = 0x4000,
        Updated = 0x8000,
        AppearanceChanged = 0x10000,
        OK = 0x40000,
        Common = 0x80000,
        UserDefined = 0x100000,
        PlugInDetectableAttribute = 0x200000,
        /// <summary>
        /// A plug-in description new, imported or left on the options' Plugins page, edited in place:
        /// to be written by the next Sync, as Modified.
        /// </summary>
        InInitialization = Modified,
        None = UnChanged,
    }
}
