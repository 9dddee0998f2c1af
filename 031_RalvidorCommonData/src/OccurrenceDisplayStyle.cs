namespace Ralvidor.CommonData
{
    /// <summary>
    /// How an occurrence is drawn; combined as flags.
    /// </summary>
    [System.Flags]
    public enum OccurrenceDisplayStyle : uint
    {
        None = 0,
        LowBar = 0x1,
        HighBar = 0x2,
        Highlight = 0x4,
        Interval = 0x8,
        Filled = 0x10,
        FramedDepended = 0x20,
        ShowText = 0x40,
        TextOnLine = 0x80,
        Default = 0x100,
        Hightlight = 0x200,
        FlagDown = 0x400,
        LongtailUp = 0x800,
    }
}
