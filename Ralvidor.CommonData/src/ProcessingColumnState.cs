namespace Ralvidor.CommonData
{
    /// <summary>
    /// The name the tables use for the column state they test (ColumnEnabledState).
    /// </summary>
    public static class ProcessingColumnState
    {
        /// <summary>The column is enabled in the processing options.</summary>
        public const ColumnEnabledState OptionsEnabled = ColumnEnabledState.Enable;
    }
}
