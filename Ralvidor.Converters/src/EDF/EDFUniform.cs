using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using System.Text;

namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// Describes the data and source indexes concordance.
    /// </summary>
    class EDFUniform
    {
        /// <summary>
        /// The source data.
        /// </summary>
        public DataSource dataSource;

        /// <summary>
        /// The EDF data channel start tick.
        /// </summary>
        public int SourceTickPerChannel;

        /// <summary>
        /// The EDF data channel finish tick.
        /// </summary>
        public int DestinationTickPerChannel;

        /// <summary>
        /// The length of decimated(if it two dimentional array int[i][j] then i) avaliable from source.
        /// </summary>
        public int DecimationFactor = 1;

        /// <summary>
        /// The converted output data.
        /// </summary>
        public UnionArray OutData;

        /// <summary>
        /// The offset to OutData array for actual samples to save.
        /// </summary>
        public int OutDataTicksOffset;

        /// <summary>
        /// The count of the OutData ticks needed to save.
        /// </summary>
        public int OutDataTicksCount;

        /// <summary>
        /// Constructs the indexes translator from EDF <see cref="EDFHeader"/> and data block we just readed.
        /// </summary>
        /// <param name="SourceTickPerChannel">The length of a data block in samples.</param>
        public EDFUniform(int SourceTickPerChannel)
        {
            // The data source is created here, so it is never null after construction, although
            // the field stays public and can be reassigned.
            this.SourceTickPerChannel = SourceTickPerChannel;
            dataSource = new DataSource();
        }

        /// <summary>
        /// Writes the index translator object fields information for debugging purposes.
        /// </summary>
        /// <returns>The result message.</returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            result.AppendFormat("Ticks= {0} >> {1} ",
            this.SourceTickPerChannel,
            this.DestinationTickPerChannel);

            // The null check covers the case where a caller has replaced the data source with null
            // after construction.
            if (dataSource != null)
            {
                result.AppendFormat("DS= {0} ", dataSource.ToString());
            }

            // This throws if OutData has not been assigned, so call it only after output data
            // exists.
            result.AppendFormat("OUT= {0} ", OutData.data_byte.Length);

            return result.ToString();
        }
    }
}
