using System;

namespace Ralvidor.Essentials.Audio
{
    /// <summary>
    /// A node of an impulse's amplitude slope: a point in the impulse (per mille of its length,
    /// 0 .. 1000) and the level there.
    /// </summary>
    [Serializable]
    public class SlopeNode
    {
        public double Pos { get; set; }
        public int Level { get; set; }

        public SlopeNode() { }

        public SlopeNode(double Pos, int Level)
        {
            this.Pos = Pos;
            this.Level = Level;
        }
    }
}
