namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One samples-per-record field of the EDF channel table (8 bytes).
    /// </summary>
    public unsafe struct EDFplusTicksPerBlock
    {
        public fixed byte Value[8];
    }
}
