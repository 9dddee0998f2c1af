namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kinds of scroll states.
    /// </summary>
    public static class ScrollStatusExtentions
    {
        /// <summary>
        /// The scroll moves the bounds (dragged, scrolling, or a jump by a page, to a point or by the
        /// wheel, which a dashboard tells as its repaint), not begun or ended.
        /// </summary>
        public static bool InProgress(this ScrollStatus Status)
        {
            switch (Status)
            {
                case ScrollStatus.Dragged:
                case ScrollStatus.Scrolling:
                case ScrollStatus.ThumbDragged:
                    return true;
            }
            return false;
        }
    }
}
