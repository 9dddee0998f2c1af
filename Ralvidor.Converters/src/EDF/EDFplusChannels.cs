using Ralvidor.CommonData.BinarySerialization;

namespace Ralvidor.Converters.EDF
{
    public struct EDFplusChannels
    {
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusChannelName[] ChannelNames;
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusElectrodeType[] ElectrodeTypes;
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusPhysicalDimension[] PhysicalDimensions;
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusPhysicalMinimum[] PhysicalMinimums;
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusPhysicalMaximum[] PhysicalMaximums;
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusDigitalMimimum[] DigitalMinimums;
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusDigitalMaximum[] DigitalMaximums;
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusFilterParameters[] Filters;
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusTicksPerBlock[] TicksPerBlock;
        /// <summary>
        /// EDFplus file's channels.
        /// </summary>
        public EDFplusReserved[] Reserved;

        /// <summary>
        /// All ten arrays have ChannelsCount entries. Only the reserved fields are explicitly
        /// filled; the other fields are left zeroed.
        /// </summary>
        public unsafe EDFplusChannels(int ChannelsCount)
        {
            ChannelNames = new EDFplusChannelName[ChannelsCount];
            ElectrodeTypes = new EDFplusElectrodeType[ChannelsCount];
            PhysicalDimensions = new EDFplusPhysicalDimension[ChannelsCount];
            PhysicalMinimums = new EDFplusPhysicalMinimum[ChannelsCount];
            PhysicalMaximums = new EDFplusPhysicalMaximum[ChannelsCount];
            DigitalMinimums = new EDFplusDigitalMimimum[ChannelsCount];
            DigitalMaximums = new EDFplusDigitalMaximum[ChannelsCount];
            Filters = new EDFplusFilterParameters[ChannelsCount];
            TicksPerBlock = new EDFplusTicksPerBlock[ChannelsCount];
            Reserved = new EDFplusReserved[ChannelsCount];

            for (int i = 0; i < ChannelsCount; i++)
            {
                fixed (byte* bChannelReserved = Reserved[i].Value)
                {
                    Ralvidor.CommonData.BinarySerialization.FixedBuffers.NullifyEDFRange(bChannelReserved, 32);
                }
            }
        }
    }
}
