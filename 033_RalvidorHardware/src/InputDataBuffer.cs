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
    }
}
