namespace Ralvidor.CommonData
{
    /// <summary>
    /// State of a scroll in progress.
    /// </summary>
    public enum ScrollStatus
    {
        Dragged = 0,
        End = 1,
        EndDragged = 2,
        // a board tells a master scroller's release as its end, its moves (a drag, a page's press,
        // its buttons, the wheel) as scrolling: the plot view renders its bounds at each
        EndScroll = End,
        Mouse = Scrolling,
        MovingPageSlowly = Scrolling,
        Normal = 6,
        Repaint = Scrolling,
        Scroll = Scrolling,
        Scrolling = 9,
        Start = 10,
        ThumbDragged = 11,
    }
}
