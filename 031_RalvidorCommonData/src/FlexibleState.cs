namespace Ralvidor.CommonData
{
    /// <summary>
    /// The name the charts use for the column state they test (ColumnEnabledState).
    /// </summary>
    public static class FlexibleState
    {
        public const ColumnEnabledState Checked = ColumnEnabledState.EnabledChecked;
    }
}
