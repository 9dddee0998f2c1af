namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Base of the signal packet decoders. SetParameters fixes the layout: chips, service fields,
    /// channels per chip, bytes per sample and the number of sample sets in one packet.
    /// </summary>
    public abstract class SignalDataPackBase
    {
        public int PacketDataSize { get; protected set; }
        public int ChipCount { get; private set; }
        public int ServiceChannelCount { get; private set; }
        public int ChannelsPerChip { get; private set; }
        public int BPS { get; private set; }
        public int Density { get; private set; }
        public int TotalSignalChannelCount { get { return ChipCount * ChannelsPerChip; } }

        public int SubTypePosition { get; protected set; }
        public int ServiceDataPosition { get; protected set; }
        public int SignalDataPosition { get; protected set; }

        public int[] ServiceData { get; protected set; }
        public int[] Signal { get; protected set; }

        protected void SetParameters(int ChipCount, int ServiceChannelCount, int ChannelsPerChip, int BPS, int Density)
        {
            this.ChipCount = ChipCount;
            this.ServiceChannelCount = ServiceChannelCount;
            this.ChannelsPerChip = ChannelsPerChip;
            this.BPS = BPS;
            this.Density = Density;
        }

        public abstract void SetData(byte[] contents_);
    }
}
