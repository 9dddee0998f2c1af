namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kinds of scroll states.
    /// </summary>
    public static class ScrollStatusExtentions
    {
        /// <summary>The scroll is still moving (dragged, scrolling), not begun, ended or only repainted.</summary>
        public static bool InProgress(this ScrollStatus Status)
        {
            switch (Status)
            {
                case ScrollStatus.Dragged:
                case ScrollStatus.Mouse:
                case ScrollStatus.MovingPageSlowly:
                case ScrollStatus.Scroll:
                case ScrollStatus.Scrolling:
                case ScrollStatus.ThumbDragged:
                    return true;
            }
            return false;
        }
    }
}
