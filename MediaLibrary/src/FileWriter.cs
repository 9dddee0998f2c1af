/*
 * Writes packets from several media sources into a segmented output file through an FFMuxer, on a
 * dedicated writer thread. Run registers one FFMuxerStream per source with the muxer, opens the
 * muxer and subscribes each stream to its source. Each source callback tags its packet with the
 * stream id, pushes it into the shared PacketBuffer and wakes the writer through syncEvent.
 * WriterLoop writes one buffered packet per pass, turns the muxer's returned flags into segment
 * records and WriterEvent notifications, and stops on Close or on a thrown write error. CleanUp
 * runs after a failed Run or at the end of the loop, and it unsubscribes the streams, disposes the
 * muxer and empties the buffer.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MediaLibrary;
using MediaLibraryContracts;

using FFmpegWrapper;

namespace MediaLibrary
{
    /// <summary>
    /// Params holds one element: a snapshot of the current segment, or null if there is none.
    /// </summary>
    class WriterEvent
    {
        public FileWriterEventCode EventCode;
        public FileWriterState     State;
        public object[]            Params;
    }


    class FileWriter
    {
        #region Private Fields

        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        List<FFMuxerStream> ffstreams;
        FFMuxer ffmuxer;

        string initialFileName = "";

        /// <summary>
        /// Shared between the source callbacks, which run on the sources' threads, and WriterLoop.
        /// It stays null until every stream has subscribed, and the callback skips packets while it
        /// is null.
        /// </summary>
        PacketBuffer buffer;

        Thread thread;

        /// <summary>
        /// Volatile because Close writes it on the caller's thread and WriterLoop reads it on the
        /// writer thread.
        /// </summary>
        volatile bool closing = false;

        FileWriterState state  = FileWriterState.None;

        #endregion


        #region EventOccurred

        /// <summary>
        /// Raised on the writer thread, so handlers run inside the write loop and hold back the
        /// next packet.
        /// </summary>
        public event Action<object, WriterEvent> EventOccurred;

        void OnEventOccurred(WriterEvent e)
        {
            if (EventOccurred != null)
                EventOccurred(this, e);
        }

        #endregion


        #region Property currentSegment

        /// <summary>
        /// Replaced whenever the muxer reports EV_SEG_OPENING; segments keeps every segment in the
        /// order they were opened.
        /// </summary>
        public FileSegment currentSegment { get; private set; }
        public List<FileSegment> segments { get; private set; }

        #endregion


        #region Property FFMuxer.EventCode

        public FFMuxer.EventCode lastEventCode;

        #endregion


        #region Property Selected Media Context

        public int StatusCode { get; private set; }

        public FileWriterState State
        {
            get { return state; }

            private set { state = value; }
        }

        #endregion


        #region Public Functions

        /// <summary>
        /// Builds everything on the caller's thread and returns once the writer thread has started.
        /// Streams are created after Init and before Open, because the FFMuxerStream constructor
        /// calls AddStream. On any failure, partial state is cleaned up, State becomes Faulted and
        /// the exception is rethrown; no StateChanged event is raised in that case.
        /// </summary>
        public void Run(IEnumerable<IMediaPacketSource<MediaContext>> sources, string file, TimeSpan duration = new TimeSpan())
        {
            logger.Trace("Start()");

            try {
                State = FileWriterState.Opening;

                this.initialFileName = file;

                this.segments   = new List<FileSegment>();
                this.ffmuxer    = new FFMuxer();
                this.ffmuxer.Init(this.initialFileName);

                this.ffstreams = new List<FFMuxerStream>();
                foreach (var src in sources) {
                    this.ffstreams.Add(new FFMuxerStream(this, src));
                }


                // For example, a 5-minute duration becomes 300000; the default zero duration
                // passes 0.
                long seg_duration = (long)duration.TotalMilliseconds;
                ffmuxer.Open(seg_duration);

                foreach (var s in this.ffstreams) {
                    s.Open();
                }

                currentSegment = new FileSegment { FileName = ffmuxer.CurrentFileName };
                segments.Add(this.currentSegment);


                // Created only after all streams have subscribed, so packets that arrive in
                // between are dropped by the callback's null check.
                this.buffer = new PacketBuffer();

                // Cleared here rather than on the thread, so a Close right after Run is not lost.
                closing = false;

                this.thread = new Thread(WriterLoop);
                this.thread.Name = "WriterThread";
                this.thread.Start();

            }
            catch (Exception data_err) {
                logger.Error(data_err);
                CleanUp();
                State = FileWriterState.Faulted;
                throw;
            }
        }



        public void Abort(int timeout = 0)
        {
            Close();
        }

        /// <summary>
        /// Returns at once. It flags the loop and signals syncEvent so the writer wakes before its
        /// 10 ms timeout; the muxer is closed later on the writer thread, which then reports Closed
        /// through StateChanged.
        /// </summary>
        public void Close()
        {
            logger.Debug("Writer begin close...");

            closing = true;

            syncEvent.Set();
        }

        #endregion


        #region Private Functions

        /// <summary>
        /// Each pass checks closing first, so a pending Close shuts the muxer before any further
        /// packet is written. It then writes at most one packet and waits until the next signal or
        /// for up to 10 ms.
        /// </summary>
        void WriterLoop(object obj)
        {
            logger.Trace("WRITER LOOP BEGIN...");

            Exception loopError = null;

            try
                {
                    State     = FileWriterState.Opened;
                    RaiseEvent(FileWriterEventCode.StateChanged);

                    while (true)
                        {
                            if (closing)
                                {
                                    ffmuxer.Close();
                                    break;
                                }

                            // ReadData returns a new packet that this loop owns, so the using
                            // block disposes it after it has been written.
                            using (MediaPacket packet = buffer.ReadData())
                                {
                                    if (packet != null)
                                        {
                                            FFMuxer.EventCode code = ffmuxer.WritePacket(packet);

                                            // A fatal or no-space flag records an error code on
                                            // the current segment and throws. The catch below then
                                            // leaves State as Faulted.
                                            if (code.HasFlag(FFMuxer.EventCode.ERR_FATAL)) {
                                                logger.Error("FFMuxer.EventCode.FATAL");

                                                currentSegment.ErrorCode = 268443649;
                                                throw new Exception("An error occurred while writing packet to the file");
                                            }

                                            if (code.HasFlag(FFMuxer.EventCode.ERR_NOSPC)) {
                                                logger.Error("FFMuxer.EventCode.ERR_NOSPC");

                                                currentSegment.ErrorCode = 268443651;
                                                throw new Exception("No space left on device. No more space for writing is available on the device");
                                            }

                                            // This order matters: CloseSegment reports the old
                                            // segment with its last timestamp before
                                            // EV_SEG_OPENING replaces currentSegment, and a first
                                            // timestamp that arrives with the same packet goes to
                                            // the new segment.
                                            if (code.HasFlag(FFMuxer.EventCode.EV_SEG_CLOSING)) {
                                                currentSegment.LastTimestamp = ffmuxer.LastTimestamp;
                                                logger.Info("CLOSE_SEG " + this.currentSegment);
                                                RaiseEvent(FileWriterEventCode.CloseSegment);
                                            }

                                            if (code.HasFlag(FFMuxer.EventCode.EV_SEG_OPENING)) {
                                                currentSegment = new FileSegment { FileName = ffmuxer.CurrentFileName };
                                                segments.Add(currentSegment);

                                                logger.Info("NEW_SEG " + this.currentSegment);
                                                RaiseEvent(FileWriterEventCode.NewSegment);
                                            }

                                            if (code.HasFlag(FFMuxer.EventCode.EV_SEG_FIRSTTS)) {
                                                currentSegment.FirstTimestamp = ffmuxer.FirstTimestamp;

                                                logger.Info("FIRST_TS " + this.currentSegment);
                                                RaiseEvent(FileWriterEventCode.FirstTs);
                                            }

                                            this.lastEventCode = code;
                                        }
                                }
                            ; //using MediaPacket


                            // Пауза, чтобы не загружать процессор
                            syncEvent.WaitOne(10);

                        } // !while

                } catch (Exception loop_err)
                {
                    loopError = loop_err;
                    logger.Error(loop_err);
                } finally
                {
                    // Runs on both exits and records the final timestamp before CleanUp disposes
                    // the muxer.
                    currentSegment.LastTimestamp = ffmuxer.LastTimestamp;

                    CleanUp();


                    State = loopError != null ? FileWriterState.Faulted : FileWriterState.Closed;

                    logger.Info("Writer closing (last media segment: " + currentSegment + ")");
                    RaiseEvent(FileWriterEventCode.StateChanged);
                }

            logger.Trace("WRITER LOOP END...");
        }

        /// <summary>
        /// Passes a Clone of the segment, so handlers get a snapshot rather than the object the
        /// loop keeps updating.
        /// </summary>
        private void RaiseEvent(FileWriterEventCode code)
        {
            var state = State;
            FileSegment seg = null;
            if (currentSegment != null) {
                seg = currentSegment.Clone();
            }

            var e = new WriterEvent {
                EventCode = code,
                State     = state,
                Params    = new object[] { seg }
            };

            OnEventOccurred(e);
        }


        /// <summary>
        /// Every field is null-checked, so this also works after Run fails partway.
        /// </summary>
        private void CleanUp()
        {
            if (ffstreams != null)
                {
                    foreach (var s in ffstreams)
                        {
                            s.Close();
                        }
                }

            if (ffmuxer != null)
                ffmuxer.Dispose();
            if (buffer != null)
                buffer.Clear();
        }

        #endregion



        AutoResetEvent syncEvent = new AutoResetEvent(false);


        class FFMuxerStream
        {
            FileWriter fileWriter;

            IMediaPacketSource<MediaContext> packetSource;

            public readonly int StreamId = -1;

            public FFMuxerStream(FileWriter writer, IMediaPacketSource<MediaContext> source)
            {
                fileWriter = writer;

                packetSource = source;
                // The id returned by AddStream is stamped on every packet from this source; a
                // negative id throws, and Run turns that into Faulted.
                StreamId = fileWriter.ffmuxer.AddStream(packetSource.Context);
                if (StreamId < 0) {
                    throw new System.InvalidOperationException("streamId < 0");
                }
            }


            public void Open()
            {
                if (StreamId < 0) {
                    new System.InvalidOperationException("streamId < 0");
                }

                packetSource.DataReceived += PacketSource_DataReceived;
            }


            /// <summary>
            /// Runs on the source's thread. The buffer is read once into a local variable, and the
            /// writer is woken only when AddData accepts the packet.
            /// </summary>
            void PacketSource_DataReceived(object sender, MediaPacket packet)
            {
                packet.index = this.StreamId;

                var buf = this.fileWriter.buffer;
                if (buf != null) {
                    if (buf.AddData(packet)) {
                        this.fileWriter.syncEvent.Set();
                    }
                }
            }


            public void Close()
            {
                if (packetSource != null) {
                    packetSource.DataReceived -= PacketSource_DataReceived;
                }
            }
        }

    }
}
