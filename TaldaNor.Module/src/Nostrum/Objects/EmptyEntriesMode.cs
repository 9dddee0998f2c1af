namespace Nostrum.Objects {
    /// <summary>
    /// What ObjectFormatter does with an entry whose value is empty.
    /// </summary>
    public enum EmptyEntriesMode {
        Keep,
        RemoveDelimeterWhenEntryIsEmpty
    }
}
