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
        // Styles the plot view draws tails, captions and labels in.
        ClusterTail = 0x400,
        TailSmallHeight = 0x800,
        ClusterTailSmallHeight = ClusterTail | TailSmallHeight,
        Smear = 0x1000,
        Clipped = 0x2000,
        OccureceCaptionOnTop = 0x4000,
        VerticalLine = 0x8000,
        HorizontalLabel = 0x10000,
        Horz = HorizontalLabel,
        Text = ShowText,
        FlagDown = 0x20000,
        LongtailUp = 0x40000,
        // Styles the scenario and biofeedback managers and the label pages mark with.
        Volatile = 0x80000,
        TopMost = 0x100000,
        NoSound = 0x200000,
        NoHighlighting = 0x400000,
        MarkedList = 0x800000,
        LeftBottom = 0x1000000,
        LeftTop = 0x2000000,
        GridView = 0x4000000,
        ProbeCornerTriangeTop = 0x8000000,
        LabelCornerHorisontalUp = 0x10000000,
        // The label page's other two label styles: the text upright in the corner, and a stripe
        // between vertical borders.
        LabelCornerVertical = 0x40000000,
        LabelVerticalBorders = 0x80000000,
        MarkedFromTopLeftCorner = 0x20000000,
        ProbeFrame = FramedDepended,
        LabelFrame = FramedDepended,
        TXT_RND_BAR_GBAR = ShowText | LowBar | HighBar,
        // Names the MDFF import draws its labels with: a mark low or at the top, an interval's
        // edges or its whole box.
        Place = LowBar,
        PlaceTop = HighBar,
        IntervallEdgeLineBorder = Interval,
        IntervallFullBox = Filled,
        // Names the WinEEG import and export use: the classic label (the default look), the
        // simple one (its text), and the point and letter marks (codes their comments give).
        Classic = Default,
        SimpleClassic = ShowText,
        BlackPoint = 0x1010,
        PointNL = 0x1110,
        Letters = 0x1120,
        // Names the SmartEEG import draws its start mark with: a clipped corner triangle and line,
        // the whole text, on a grey smear.
        ClippedTriangle = ProbeCornerTriangeTop,
        ClippedLine = Clipped,
        FullText = ShowText,
        GradientGray = Smear,
    }
}
