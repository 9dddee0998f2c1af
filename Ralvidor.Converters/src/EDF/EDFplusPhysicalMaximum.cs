namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One physical maximum field of the EDF channel table (8 bytes).
    /// </summary>
    public unsafe struct EDFplusPhysicalMaximum
    {
        public fixed byte Value[8];
    }
}
