namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One digital maximum field of the EDF channel table (8 bytes).
    /// </summary>
    public unsafe struct EDFplusDigitalMaximum
    {
        public fixed byte Value[8];
    }
}
