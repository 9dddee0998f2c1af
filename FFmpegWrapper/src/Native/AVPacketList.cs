namespace FFmpegWrapper
{
    /// <summary>
    /// A packet queue link, as the player's queues hold them.
    /// </summary>
    public unsafe struct AVPacketList
    {
        public AVPacket pkt;
        public AVPacketList* next;
    }
}
