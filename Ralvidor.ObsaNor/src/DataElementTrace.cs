/*
 * One trace position, pairing an expanded offset with its collapsed counterpart.
 */
namespace Ralvidor.ObsaNor
{
    public class DataElementTrace : DataElementBase
    {
        public long ExpandedOffset;
        public long CollapsedOffset;

        /// <summary>
        /// Copies a position shifted by offset on both axes, as TransferElements does when
        /// appending traces.
        /// </summary>
        public DataElementTrace(DataElementTrace elem, long offset)
        {
            this.ExpandedOffset = elem.ExpandedOffset + offset;
            this.CollapsedOffset = elem.CollapsedOffset + offset;
        }

        public DataElementTrace(long ExpandedOffset, long CollapsedOffset)
        {
            this.ExpandedOffset = ExpandedOffset;
            this.CollapsedOffset = CollapsedOffset;
        }

        #region "Overrides"
        public override string ToString()
        {
            return "E: " + this.ExpandedOffset.ToString() + " C: " + this.CollapsedOffset.ToString();
        }
        #endregion
    }
}
