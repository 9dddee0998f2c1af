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
        Collapsed = 10,
        Expanded = 11,
        EpochesHidden = 12,
        EpochesVisible = 13,
    }
}
