namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One transducer type field of the EDF channel table (80 bytes).
    /// </summary>
    public unsafe struct EDFplusElectrodeType
    {
        public fixed byte Value[80];
    }
}
