namespace Ralvidor.CommonData
{
    [System.Flags]
    public enum IntervalVisibilityState
    {
        UNINITIALIZED = 0,
        ENABLED_VISIBLE = 1 << 0,
        IntraNaturalyCollapsed = 1 << 1,
        InterNaturalyCollapsed = 1 << 2,
        Visible = 1 << 3,
        Fixed = 1 << 4,
        Undefined = 1 << 5,
        ShowIndend = 1 << 6,
        ShowPoints = 1 << 7,
        VISIBLE = 1 << 8,
        NONZERO = 1 << 9,
        COLLAPSED_STATE = 1 << 10,
        ACTIVE = 1 << 11,
        IsFixed = 1 << 12,
        IsSpecable = 1 << 13,
        Invisible = 1 << 14,
        GoodOK = 1 << 15,
        Active = 1 << 16,
    }
}
