namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kinds of view operations.
    /// </summary>
    public static class ViewOperationExExtentions
    {
        /// <summary>A step (by page, delta, second or to the next event, not a media frame) that repeats while its button is held.</summary>
        public static bool IsRepeatable(this ViewOperationEx Operation)
        {
            return (Operation & ViewOperationEx.PANE_SCROLL) != 0
                || ((Operation & ViewOperationEx.MoveToEvent) == ViewOperationEx.MoveToEvent && (Operation & ViewOperationEx.MediaMask) == 0);
        }
    }
}
