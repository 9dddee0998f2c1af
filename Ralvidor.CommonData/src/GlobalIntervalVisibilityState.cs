namespace Ralvidor.CommonData
{
    public enum GlobalIntervalVisibilityState
    {
        None = 0,
        UserDefined = 1,
        ForcedCollapsed = 2,
        InterNaturalyCollapsed = 3,
        IntraNaturalyCollapsed = 4,
        CompletelyVisible = 5,
        IntervalHidden = 6,
        IntervalVisible = 7,
        Expand = 8,
        Collapse = 9,
        /// <summary>Also the collapse bit of a tail's IntervalState (see OccurrenceTail.IsCollapsed).</summary>
        Collapsed = 0x100,
        /// <summary>Also the expand bit of a tail's IntervalState.</summary>
        Expanded = 0x200,
        // The EEG window's print hides and shows the epochs under these names; the depository says Interval.
        EpochesHidden = IntervalHidden,
        EpochesVisible = IntervalVisible,
    }
}
