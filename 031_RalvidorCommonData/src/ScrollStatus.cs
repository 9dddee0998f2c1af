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
        EndScroll = 3,
        Mouse = 4,
        MovingPageSlowly = 5,
        Normal = 6,
        Repaint = 7,
        Scroll = 8,
        Scrolling = 9,
        Start = 10,
        ThumbDragged = 11,
    }
}
