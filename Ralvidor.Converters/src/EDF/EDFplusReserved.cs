namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One reserved field of the EDF channel table (32 bytes).
    /// </summary>
    public unsafe struct EDFplusReserved
    {
        public fixed byte Value[32];
    }
}
