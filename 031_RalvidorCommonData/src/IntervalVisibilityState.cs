namespace Ralvidor.CommonData
{
    /// <summary>Visibility bits of an interval; bits 0-3 of a tail's state belong to IntervalMode.</summary>
    [System.Flags]
    public enum IntervalVisibilityState
    {
        UNINITIALIZED = 0,
        ENABLED_VISIBLE = 1 << 4,
        IntraNaturalyCollapsed = 1 << 5,
        InterNaturalyCollapsed = 1 << 6,
        Visible = 1 << 7,
        Fixed = 1 << 8,
        Undefined = 1 << 9,
        ShowIndend = 1 << 10,
        ShowPoints = 1 << 11,
        VISIBLE = 1 << 12,
        NONZERO = 1 << 13,
        COLLAPSED_STATE = 1 << 14,
        ACTIVE = 1 << 15,
        IsFixed = 1 << 16,
        IsSpecable = 1 << 17,
        Invisible = 1 << 18,
        GoodOK = 1 << 19,
        Active = 1 << 20,
    }
}
