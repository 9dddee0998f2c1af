namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One physical minimum field of the EDF channel table (8 bytes).
    /// </summary>
    public unsafe struct EDFplusPhysicalMinimum
    {
        public fixed byte Value[8];
    }
}
