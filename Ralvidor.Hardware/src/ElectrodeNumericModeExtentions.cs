namespace Ralvidor.Hardware
{
    /// <summary>
    /// What an electrode numbering mode allows.
    /// </summary>
    public static class ElectrodeNumericModeExtentions
    {
        /// <summary>The numbers of the contacts can be shown (the device numbers its contacts).</summary>
        public static bool CanBeON(this ElectrodeNumericMode Mode)
        {
            return Mode == ElectrodeNumericMode.NumericNamingOnly
                || Mode == ElectrodeNumericMode.NumericNamingANDOnTheHead
                || Mode == ElectrodeNumericMode.OnTheHeadANDNumericNaming;
        }
    }
}
