namespace Ralvidor.CommonData
{
    /// <summary>The values of BioTestFormulaItem.EnabledState: any nonzero value counts as on.</summary>
    public static class BioFormulaItemEnabledState
    {
        public const int Disabled = 0;
        public const int Enabled = 1;
    }
}
