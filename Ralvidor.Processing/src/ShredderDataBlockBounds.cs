/*
 * Describes a sample range by Start and Stop plus an Offset, with Length as Stop minus Start; for
 * Start 100 and Stop 600, ToString gives "100-600( 500) Offset " followed by the offset.
 */
namespace Ralvidor.Processing
{
    public class ShredderDataBlockBounds
    {
        public long Start, Stop;
        public long Offset;

        public long Length { get { return Stop - Start; } }
        public ShredderDataBlockBounds(long Start, long Stop, long Offset)
        {
            this.Start = Start;
            this.Stop = Stop;
            this.Offset = Offset;
        }
        public override string ToString()
        {
            return Start.ToString() + "-" + Stop.ToString() + "( " + (Stop - Start).ToString() + ") Offset " + Offset.ToString();
        }
    }
}
