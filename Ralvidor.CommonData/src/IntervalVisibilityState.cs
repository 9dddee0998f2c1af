namespace Ralvidor.CommonData
{
    /// <summary>
    /// Bits of an occurrence tail's IntervalState, as its readers test them: 0x1 the start is set,
    /// 0x2 the stop is set (IntervalMode.Legal/Occurrence, the plot's left/right edge), 0x100
    /// collapsed, 0x200/0x400 naturally collapsed (cleared together when completely visible).
    /// </summary>
    [System.Flags]
    public enum IntervalVisibilityState
    {
        UNINITIALIZED = 0,
        Undefined = 0,
        ShowIndend = 1 << 0,
        ShowPoints = 1 << 1,
        ENABLED_VISIBLE = ShowIndend | ShowPoints,
        Visible = ENABLED_VISIBLE,
        VISIBLE = ENABLED_VISIBLE,
        NONZERO = ENABLED_VISIBLE,
        Fixed = ENABLED_VISIBLE,
        IsFixed = ENABLED_VISIBLE,
        IsSpecable = ENABLED_VISIBLE,
        GoodOK = ENABLED_VISIBLE,
        ACTIVE = ENABLED_VISIBLE,
        Active = ENABLED_VISIBLE,
        COLLAPSED_STATE = 1 << 8,
        Invisible = COLLAPSED_STATE,
        IntraNaturalyCollapsed = 1 << 9,
        InterNaturalyCollapsed = 1 << 10,
    }
}
