namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kinds of view operations.
    /// </summary>
    public static class ViewOperationExExtentions
    {
        /// <summary>A step (by page, delta, second or to the next event) that repeats while its button is held.</summary>
        public static bool IsRepeatable(this ViewOperationEx Operation)
        {
            const ViewOperationEx steps = ViewOperationEx.MoveByPage | ViewOperationEx.MoveByDelta | ViewOperationEx.MoveToSecond | ViewOperationEx.MoveToEvent;
            return (Operation & steps) != 0;
        }
    }
}
