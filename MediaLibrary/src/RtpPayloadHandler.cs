/*
 * Base for RTP payload handlers. Subclasses build a media context from a media description and
 * turn RTP packets into media packets, and may collect the fragments of one frame in packetBuffer.
 * FinalizeBuffer joins the buffered fragments into one packet by copying their data in order and
 * disposing them. ClearBuffer discards fragments without joining them, and disposal clears the
 * buffer once.
 */
using MediaLibrary.Common;
using MediaLibraryContracts;
using NLog;
using System;
using System.Collections.Generic;


namespace MediaLibrary
{
    public abstract class RtpPayloadHandler: IDisposable
    {   
        private static  NLog.Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Fragments of the frame being assembled, in arrival order; FinalizeBuffer joins them only
        /// when all share the first fragment's timestamp. The capacity of 100 only presizes the
        /// list.
        /// </summary>
        protected List<MediaPacket> packetBuffer = new List<MediaPacket>(100);
        public abstract MediaContext CreateContext(MediaDescription Description);
        public abstract MediaPacket Process(RtpPacket packet, double arrival);

        protected RtpPayloadHandler()
        {
        }

        /// <summary>
        /// Joins the buffered fragments into one packet and empties the buffer. Returns null when
        /// the buffer is empty, when timestamps differ (the fragments are then disposed), or when
        /// the total size is 0. For fragments of 1200, 1200 and 400 bytes with one timestamp, it
        /// allocates 2800 bytes and copies them at offsets 0, 1200 and 2400.
        /// </summary>
        protected virtual MediaPacket FinalizeBuffer()
        {
            MediaPacket packet = null;

            // Аггрегация сегментов одного фрейма
            if (packetBuffer.Count > 0)
            {
                try
                {
                    bool corrupt = false;
                  
                    int size = 0;
                    long timestamp = packetBuffer[0].timestamp;
                    // Timestamp and arrival come from the first fragment, while flags end up as
                    // those of the last fragment, because each iteration overwrites them.
                    int flags = packetBuffer[0].flags;
                    double arrival = packetBuffer[0].arrival;
                    packetBuffer.ForEach(pkt =>
                    {
                        if (pkt.timestamp != timestamp)
                        {
                            corrupt = true;
                            logger.Error("pkt.pts!= timestamp {0} {1}", pkt.timestamp, timestamp);
                        }
                        size += pkt.size;
                        flags = pkt.flags;
                    });

                    // Битый буфер.
                    if (corrupt)
                    {
                        logger.Error("Payload buffer corrupt; clear buffer");                        
                        ClearBuffer();
                        // Returning inside the try still runs the finally block.
                        return null;
                    }

                    if (size > 0)
                    {
                        packet = new MediaPacket(size, timestamp, flags, arrival);
                        int offset = 0;

                        packetBuffer.ForEach(pkt =>
                        {
                            // Each fragment is disposed right after its bytes are copied, so the
                            // buffered packets must not be used afterwards.
                            NativeMethods.CopyMemory(packet.data + offset, pkt.data, pkt.size);
                            offset += pkt.size;
                            pkt.Dispose();
                        });
                    }
                }
                finally
                {
                    // Runs even if copying throws, so the next frame never starts with leftover
                    // fragments.
                    packetBuffer.Clear();
                }

            }
            return packet;
        }

        /// <summary>
        /// Disposes every buffered fragment and empties the list; used for corrupt frames and on
        /// Dispose.
        /// </summary>
        protected void ClearBuffer()
        {
            if (packetBuffer != null)
            {
                packetBuffer.ForEach(pkt => 
                {
                    pkt.Dispose();
                    pkt = null;
                });

                packetBuffer.Clear();
                logger.Debug("ClearBuffer");
            }
        }
               
        private bool disposed = false;

        public void Dispose()
        {
            logger.Debug("Dispose");
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls do nothing.
            if (disposed)
            {
                return;
            }

            // Fragments are released only on an explicit Dispose, not on a finalizer path.
            if (disposing)
            {                
                ClearBuffer();
            }
            disposed = true;            
        }
    }
}
