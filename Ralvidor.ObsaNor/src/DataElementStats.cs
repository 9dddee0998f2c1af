using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
    /* derived from array element with no element tracing (always matches main value stamp grain) */
    public class DataElementStats : DataElementArray
    {
        public DataElementStats()
        {
        }

        /// <summary>
        /// Needs an array of at least three values, stored as mean, min and max.
        /// </summary>
        public float ValueMean { get { return this.Values[0]; } }
        public float ValueMin { get { return this.Values[1]; } }
        public float ValueMax { get { return this.Values[2]; } }

        #region Overrides

        public override string ToString()
        {
            return ValueMin.ToString() + " " + ValueMean.ToString() + " " + ValueMax.ToString();
        }
        #endregion
    }
}
