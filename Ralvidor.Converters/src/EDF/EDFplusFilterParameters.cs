namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One prefiltering field of the EDF channel table (80 bytes).
    /// </summary>
    public unsafe struct EDFplusFilterParameters
    {
        public fixed byte Value[80];
    }
}
