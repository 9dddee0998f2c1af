namespace Ralvidor.Hardware
{
    /// <summary>
    /// The last block of samples a device delivered: channel-interleaved values and the ticks
    /// they hold.
    /// </summary>
    public class InputDataBuffer
    {
        public int[] DataOut = new int[0];

        public int TicksTotalReady;

        /// <summary>Ticks of the last block, and the ticks received in all.</summary>
        public int TicksReady;
        public int TicksReceived;

        /// <summary>Least and most ticks a block takes, and the ticks skipped at the start.</summary>
        public int TicksMin;
        public int TicksMax;
        public int TicksSkip;
    }
}
