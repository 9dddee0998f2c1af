/*
 * Holds one decoded EDF+ channel: its header values, such as name, ranges and ticks per block,
 * plus fields for its data and index mapping. The constructor sets defaults, and ToString prints
 * type, name, electrode and ticks per block.
 */
using System;
using System.Text;
using Ralvidor.Essentials;

namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// The EDF file channel definition.
    /// </summary>
    internal class EDFplusChannel
    {
        #region Public Methods

        /// <summary>
        /// EDF channel constructor.
        /// Initializes a new instance of the <see cref="EDFplusChannel"/> class.
        /// </summary>
        public EDFplusChannel()
        {
            ChannelType = EDFChannelType.Unknown;
            // Until header values are assigned, the name is "*" and the text fields are null.
            ChannelName = "*";
            ElectrodeType = null;
            PhysicalDimension = null;
            PhysicalMinimum = -1000f;
            PhysicalMaximum = 1000f;
            // The default digital range of 0 to 65535 spans every unsigned 16-bit value.
            DigitalMinimum = 0;
            DigitalMaximum = 65535;
            Filters = null;
            TicksPerBlock = 0;
            Reserved = null;
            SourceTickBlockOffset = 0;
            // Starts at -1, which is outside any valid array index.
            DestinationDataIndex = -1;
        }

        /// <summary>
        /// Prints the description of the channel for message in case of error.
        /// </summary>
        /// <returns>The result string.</returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append("Type=");
            result.Append(ChannelType);
            result.Append(" Name=");
            result.Append(ChannelName);
            result.Append(" El=");
            result.Append(ElectrodeType);
            result.Append(" TPB=");
            result.Append(TicksPerBlock);
            return result.ToString();
        }
        #endregion

        #region Internal Fields

        internal EDFChannelType ChannelType;
        internal string ChannelName;
        internal string ElectrodeType;
        internal string PhysicalDimension;
        internal float PhysicalMinimum;
        internal float PhysicalMaximum;
        internal int DigitalMinimum;
        internal int DigitalMaximum;
        internal string Filters;
        /// <summary>
        /// Holds ticks per data block; it stays 0 until set from the header.
        /// </summary>
        internal int TicksPerBlock;
        internal string Reserved;
        internal UnionArray data;
        internal int SourceTickBlockOffset;
        internal int DestinationDataIndex;

        #endregion
    }
}
