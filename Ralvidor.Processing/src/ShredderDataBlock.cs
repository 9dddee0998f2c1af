/*
 * Holds one block of float results together with the sample offset it starts at; ToString reports
 * the offset and the array length, or notes that no array is attached.
 */
using System.Linq;
using System.Text;

namespace Ralvidor.Processing
{
    //=======
    public class ShredderDataBlock
    {
        public long Offset;
        public float[] ResultData;

        public ShredderDataBlock(long Offset, float[] ResultData)
        {
            this.Offset = Offset;
            this.ResultData = ResultData;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Shredder block Offset="); sb.Append(Offset); sb.Append(" ");
            // A null ResultData is reported rather than dereferenced, so the text stays usable for
            // blocks whose data was never filled.
            if (ResultData != null)
            {
                sb.Append("data "); sb.Append(ResultData.Length);
            }
            else
            {
                sb.Append(" NO data ");
            }

            return sb.ToString();
        }
    }
    //=======
}
