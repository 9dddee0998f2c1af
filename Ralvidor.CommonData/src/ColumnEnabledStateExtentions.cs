namespace Ralvidor.CommonData
{
    /// <summary>
    /// Tests of a column's state flags.
    /// </summary>
    public static class ColumnEnabledStateExtentions
    {
        public static bool IsEnabled(this ColumnEnabledState State)
        {
            return (State & ColumnEnabledState.Enable) != 0;
        }
    }
}
