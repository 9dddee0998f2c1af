namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One digital minimum field of the EDF channel table (8 bytes).
    /// </summary>
    public unsafe struct EDFplusDigitalMimimum
    {
        public fixed byte Value[8];
    }
}
