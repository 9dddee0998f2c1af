/*
 * A bounded FIFO of media packets built as a singly linked list and guarded by one lock, used
 * between threads that receive packets and a loop that consumes them. AddData appends; once
 * MaxCount packets are held, it first unlinks and disposes the oldest. ReadData removes the oldest
 * packet and returns a new MediaPacket built from it, and Clear disposes every queued packet. The
 * count and byte size are updated along with the list.
 */
using MediaLibraryContracts;

namespace MediaLibrary
{
    class PacketBuffer
    {
        /// <summary>
        /// Settable by users; the video channel lowers it to 16.
        /// </summary>
        public int MaxCount = 256;

        object internalSync = new object();

        PacketBufferItem first = null;
        PacketBufferItem last  = null;

        public const int MaxSize = 31457280;
        int totalSize;
        int totalCount;

        public int TotalSize  { get { return totalSize; }}
        public int TotalCount { get { return totalCount; }}

        /// <summary>
        /// True once at least half of MaxCount is queued; for example, 128 of 256.
        /// </summary>
        public bool IsUnderflow { get { return totalCount >= (MaxCount/2); }}


        /// <summary>
        /// Returns false only for a null packet. Otherwise the packet is always accepted, and the
        /// oldest one is evicted when the queue is full.
        /// </summary>
        public bool AddData(MediaPacket pkt)
        {
            #region Проверки

            if (pkt == null)
                return false;

            #endregion

            lock (internalSync)
            {
                // With MaxCount 16, adding a 17th packet removes and disposes the head before
                // appending the new packet, keeping the newest data.
                if (totalCount >= MaxCount)
                {
                    var first = (this.first as PacketBufferItem);
                    this.first = first.Next;

                    var payload = first.Packet as MediaPacket;
                    if (payload != null) {
                        this.totalSize -= payload.size;
                    }

                    this.totalCount -= 1;

                    first.Clear();
                }

                // Emptiness is judged by first rather than last, because ReadData can leave last
                // pointing at an item it removed; this branch resets both ends.
                if (this.first == null)
                {
                    this.first = new PacketBufferItem(pkt as MediaPacket);

                    this.last = this.first;

                    totalSize += pkt.size;
                    totalCount++;
                } else {
                    var last = (this.last as PacketBufferItem);

                    if (last == null)
                    {
                        last = (this.first as PacketBufferItem);

                        {
                            var payload = last.Packet as MediaPacket;
                            if (payload != null) {
                                this.totalSize = payload.size; // MediaPacket + payload
                            }
                        }

                        while (last.Next != null)
                        {
                            last = (last.Next as PacketBufferItem);

                            {
                                var payload = last.Packet as MediaPacket;
                                if (payload != null) {
                                    this.totalSize = payload.size;
                                }
                            }


                            this.totalCount++;
                        }
                    }

                    last.Next = new PacketBufferItem(pkt as MediaPacket);
                    this.last = last.Next;

                    totalSize += pkt.size;
                    totalCount++;
                }
            };

            return true;
        }

        /// <summary>
        /// Returns null when the queue is empty. Otherwise the caller owns and must dispose the
        /// returned packet, while the node's own packet is disposed here with first.Clear.
        /// </summary>
        public MediaPacket ReadData()
        {
            lock (internalSync)
            {
                if (first != null)
                {
                    var first = (this.first as PacketBufferItem);

                    this.first = first.Next;

                    var payload = first.Packet as MediaPacket;
                    MediaPacket outPkt = null;
                    if (payload != null) { 
                        this.totalSize -= payload.size;
                        this.totalCount--;

                        // FFMuxer в AddStream создает копию Stream-а, то и Dispose должен быть вызван только для копии пакета;
                        outPkt = new MediaPacket(payload);
                    }

                    first.Clear();


                    return outPkt;
                }

                return null;
            }
        }

        /// <summary>
        /// Disposes every queued packet and resets both counters to zero.
        /// </summary>
        public void Clear()
        {
            lock (internalSync)
            {
                var item = first as PacketBufferItem;

                while (item != null) {
                    var next = (item.Next as PacketBufferItem);

                    item.Clear();
                    item = next;
                }

                first = null;
                last = null;
                totalSize = 0;
                totalCount = 0;
            }
        }


        #region Private Classes

        /// <summary>
        /// The constructor wraps the incoming packet in a new MediaPacket, so the caller keeps its
        /// own instance and Clear disposes only the node's instance.
        /// </summary>
        private class PacketBufferItem
        {
            public PacketBufferItem Next;
            public MediaPacket Packet;

            public PacketBufferItem(MediaPacket Payload)
            {
                Packet = new MediaPacket(Payload);
            }


            public void Clear()
            {
                if (Packet != null) {
                    Packet.Dispose();
                    Packet = null;
                }
            }
        }

        #endregion
    }
}
