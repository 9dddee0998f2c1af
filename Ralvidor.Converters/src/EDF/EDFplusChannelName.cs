namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One label field of the EDF channel table (16 bytes).
    /// </summary>
    public unsafe struct EDFplusChannelName
    {
        public fixed byte Value[16];
    }
}
