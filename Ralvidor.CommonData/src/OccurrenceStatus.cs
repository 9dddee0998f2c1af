namespace Ralvidor.CommonData
{
    public enum OccurrenceStatus
    {
        Disabled = 0,
        INVALID = 1,
        FUTURE = 2,
        VALID = 3,
        ActiveLocal = 4,
        ActiveGlobal = 5,
        Normal = ActiveLocal,
        // The normal state under the names the plot view draws (Ok) and finds (Defined) occurrences by.
        Ok = Normal,
        Defined = Normal,
        Deleted = 7,
        Hidden = 8,
        Broken = 9,
        Zoned = 10,
        Service = 12,
        Ghost = 14,
        Selected = 15,
        Monoselected = 16,
        // The normal state as the plot view's highlights and the occurrence trends read it.
        Active = Normal,
        Total = 18,
        ActiveTail = 19,
        OS_UpToDate = 20,
        AVAILABLE = 21,
        None = 22,
        INITIAL = 23,
        UNKNOWN = 24,
        ItemOK = 25,
        // A removed mark, as the event list leaves it out.
        Hadden = Deleted,
        StatusInvalid = 27,
        LabelExpanded = 28,
        Success = 29,
        New = 30,
        Complete = 31,
        Small = 32,
        SystemFaceless = 33,
        Details = 34,
        Consists = 35,
        VISIBLE = 36,
        NORMAL = 37,
    }
}
