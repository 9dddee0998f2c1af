/*
 * Plain mutable record of session statistics: a received frame count, current, first and last
 * timestamps, and a time interval. Each value sits behind a get/set property with no checks.
 */
namespace FFmpegWrapper
{
    /// <summary>
    /// No access modifier makes it internal; AvDemuxerDecoder and AvMuxer each keep one.
    /// </summary>
    class SessionValueCounter
    {
        private long receivedFrameCount;
        private long currTimestamp;
        private long firstTimestamp;
        private long lastTimestamp;
        private long timeInterval;

        public long ReceivedFrameCount
        {
            get { return this.receivedFrameCount; }
            set { this.receivedFrameCount = value; }
        }

        public long CurrTimestamp
        {
            get { return this.currTimestamp; }
            set { this.currTimestamp = value; }
        }

        public long LastTimestamp
        {
            get { return this.lastTimestamp; }
            set { this.lastTimestamp = value; }
        }

        public long TimeInterval
        {
            get { return this.timeInterval; }
            set { this.timeInterval = value; }
        }

        public long FirstTimestamp
        {
            get { return this.firstTimestamp; }
            set { this.firstTimestamp = value; }
        }
    }
}
