using System;

namespace Ralvidor.Essentials.Audio
{
    /// <summary>
    /// A node of an impulse's amplitude slope: a point in the impulse (per mille of its length)
    /// and the level there.
    /// </summary>
    [Serializable]
    public class SlopeNode
    {
        public int Position { get; set; }
        public int Level { get; set; }

        public SlopeNode() { }

        public SlopeNode(int Position, int Level)
        {
            this.Position = Position;
            this.Level = Level;
        }
    }
}
