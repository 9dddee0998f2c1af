namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One physical dimension field of the EDF channel table (8 bytes).
    /// </summary>
    public unsafe struct EDFplusPhysicalDimension
    {
        public fixed byte Value[8];
    }
}
