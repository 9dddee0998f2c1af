namespace Ralvidor.CommonData
{
    /// <summary>
    /// A turning point of a wave: its sample tick, value, and the values of its neighbour samples.
    /// </summary>
    public class WaveNode
    {
        public long Tick;
        public double Value;
        public double PrevValue;
        public double NextValue;

        /// <summary>The node given where none exists yet.</summary>
        public static readonly WaveNode Empty = new WaveNode();

        public WaveNode()
        {
        }

        public WaveNode(long Tick, double Value)
        {
            this.Tick = Tick;
            this.Value = Value;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Tick, Value);
        }
    }
}
