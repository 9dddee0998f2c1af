/*
 * Decodes every video and audio packet source into frames, giving each channel its own decoder
 * thread, and supervises them from a controller thread. Open wraps each video source in a
 * VideoChannel and each audio source in an AudioChannel; if there is at least one channel, it
 * starts EventProc. EventProc opens the channels, sets State to Opened, then polls every 100 ms or
 * whenever it is signalled. A negative ErrorCode on any channel, or a Close call, makes it close
 * all channels and wait until each one reports Closed before setting State to Closed. Decoded
 * frames reach consumers through the channels exposed by MediaSources.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using MediaLibraryContracts;
using FFmpegWrapper;

namespace MediaLibrary
{
    /// <summary>
    /// State changes send this event with Params left null.
    /// </summary>
    class MediaControllerEvent
    {
        public MediaControllerEventCode EvenCode;
        public object[] Params;
    }

    class MediaChannelsController
    {
        #region Private Fields

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private Thread thread;

        #endregion


        #region Property MediaSources

        private System.Collections.Generic.List<IMediaChannel<MediaContext>> mediaChannels;
        /// <summary>
        /// Null before Open. After Open, it returns a new array of the channels in creation order,
        /// with all video channels before all audio channels.
        /// </summary>
        public IMediaSourceEx<MediaContext>[] MediaSources
        {
            get {
                if (mediaChannels != null)
                    return (from c in mediaChannels.Cast<IMediaSourceEx<MediaContext>>() select c).ToArray();

                return null;
            }
        }

        #endregion


        #region EventOccurred [event]

        /// <summary>
        /// Raised synchronously on the thread that changes State: the caller of Close for Closing,
        /// and the controller thread for Opened, Faulted and Closed.
        /// </summary>
        public event Action<object, MediaControllerEvent> EventOccurred;

        void OnEventOccurred(MediaControllerEvent e)
        {
            if (EventOccurred != null)
                {
                    EventOccurred(this, e);
                }
        }

        #endregion


        #region Property State

        MediaControllerState state;
        public MediaControllerState State
        {
            get { return state; }

            // Notifies only on an actual change, so repeated Faulted assignments while polling
            // raise a single event.
            private set {
                if (state != value)
                    {
                        state = value;
                        OnEventOccurred(new MediaControllerEvent{ EvenCode = MediaControllerEventCode.StateChanged });
                    }
            }
        }

        #endregion


        #region PUBLIC Open() Close()

        /// <summary>
        /// Sources that are neither video nor audio packet sources are skipped. If no channel is
        /// created, no thread starts and State is left unchanged.
        /// </summary>
        public void Open(System.Collections.Generic.IEnumerable<IMediaPacketSource<MediaContext>> sources)
        {
            this.mediaChannels = new System.Collections.Generic.List<IMediaChannel<MediaContext>>();

            var videoSources = from s in sources.OfType<IMediaPacketSource<VideoContext>>() select s;
            if (videoSources != null)
                {
                    foreach (var src in videoSources)
                        {
                            this.mediaChannels.Add(new VideoChannel(src));
                        }
                }

            var audioSources = from s in sources.OfType<IMediaPacketSource<AudioContext>>() select s;
            if (audioSources != null)
                {
                    foreach (var src in audioSources)
                        {
                            this.mediaChannels.Add(new AudioChannel(src));
                        }
                }

            if (mediaChannels.Count > 0)
                {
                    thread = new Thread(EventProc);
                    thread.Start();
                }
        }

        /// <summary>
        /// Lets Close cut the controller's 100 ms waits short. Each channel has its own separate
        /// event.
        /// </summary>
        AutoResetEvent syncEvent = new AutoResetEvent(false);


        /// <summary>
        /// Body of the controller thread. Channels are opened here rather than in Open, so Open
        /// returns before any decoder thread exists; each channel's Open only starts that channel's
        /// own decoder thread.
        /// </summary>
        private void EventProc(object obj)
        {
            logger.Trace("EventProc() BEGIN");

            mediaChannels.ForEach((channel) => {
                channel.Open();
            });

            State = MediaControllerState.Opened;


            // Контроль ошибок в каналах
            while (true)
                {
                    // Channel failures reach the controller only through a negative ErrorCode,
                    // which the channels set when their decoder loop throws.
                    if (mediaChannels.Any(s => s.ErrorCode < 0))
                        {
                            logger.Warn("One of media chanels faulted!!!");
                            State = MediaControllerState.Faulted;
                        }

                    // Checked after the error test, so a fault found in this pass is acted on
                    // without waiting again.
                    if ((State == MediaControllerState.Closing) ||
                        (State == MediaControllerState.Faulted))
                        {
                            mediaChannels.ForEach((channel) => {
                                channel.Close();
                            });
                            logger.Debug("EventProc() BREAK");
                            break;
                        }

                    this.syncEvent.WaitOne(100);
                }


            // Ожидать закрытия всех каналов
            while (true)
                {
                    // Each channel sets Closed at the end of its own CleanUp, which runs when its
                    // decoder loop exits.
                    if (mediaChannels.All(s => s.State == ChannelState.Closed))
                        {
                            logger.Debug("All media channels closed");
                            break;
                        }

                    // Пауза, чтобы не загружать процессор
                    this.syncEvent.WaitOne(100);
                }

            State = MediaControllerState.Closed;

            logger.Trace("EventProc() END");
        }

        /// <summary>
        /// Returns immediately; closing the channels and the final Closed state happen on the
        /// controller thread.
        /// </summary>
        public void Close()
        {
            State = MediaControllerState.Closing;
            this.syncEvent.Set();
        }

        public void Abort()
        {
            Close();
        }

        #endregion


        #region Private Classes

        /// <summary>
        /// Each channel sets its own state: Opened once its decoder is ready, Closed at the end of
        /// CleanUp.
        /// </summary>
        enum ChannelState { None, Opened, Closed }

        /// <summary>
        /// Declared covariant in TContext so that VideoChannel and AudioChannel can be held
        /// together in one List&lt;IMediaChannel&lt;MediaContext&gt;&gt;.
        /// </summary>
        interface IMediaChannel<out TContext> : IMediaSourceEx<TContext>
            where TContext : MediaContext
        {
            void Open();
            void Close();

            ChannelState State { get; }

            int ErrorCode { get; }
        }


        /// <summary>
        /// Decodes one video source on its own thread. Packets arrive on the source's thread, are
        /// queued in a small PacketBuffer and are decoded in order by DecoderLoop, which raises
        /// FrameReceived for each decoded frame.
        /// </summary>
        class VideoChannel : IMediaChannel<VideoContext>
        {
            #region Private Fields

            private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

            private System.Threading.Thread decoderThread;

            private PacketBuffer buffer;
            /// <summary>
            /// Volatile because these flags are written and read on different threads: Close and
            /// CleanUp on one side, the source callback and the loop on the other.
            /// </summary>
            private volatile bool cleanedUp;
            private volatile bool closing;

            private AutoResetEvent syncEvent = new AutoResetEvent(false);

            #endregion

            #region Property Context

            public VideoContext Context { get; private set; }
            public FFmpegVideoDecoder Decoder { get; private set; }
            public IMediaPacketSource<VideoContext> VideoSource { get; private set; }
            public ChannelState State { get; private set; }

            public int ErrorCode { get; private set; }

            #endregion


            #region Public Functions

            /// <summary>
            /// With no output context given, frames are requested as RGB24 at the source size; for
            /// example, a 1280x720 source gives a 1280x720 RGB24 output context.
            /// </summary>
            public VideoChannel(IMediaPacketSource<VideoContext> videoSource, VideoContext outputVideoContext = null)
            {
                this.VideoSource = videoSource;

                if (outputVideoContext == null)
                {
                    var width  = this.VideoSource.Context.Width;
                    var height = this.VideoSource.Context.Height;
                    outputVideoContext = new VideoContext {
                        Format = PixelFmt.RGB24, Width = width, Height = height
                    };
                }

                this.Context  = outputVideoContext;
            }

            /// <summary>
            /// Only starts the thread. Decoder setup and the subscription happen in DecoderLoop, so
            /// failures there appear later as a negative ErrorCode rather than here.
            /// </summary>
            public void Open()
            {
                logger.Trace("Open()");

                try
                {
                    this.decoderThread = new System.Threading.Thread(DecoderLoop);
                    this.decoderThread.Start();

                } catch (Exception open_err)
                {
                    logger.Error(open_err);
                    ErrorCode = -100500;
                    CleanUp();
                }
            }

            void DecoderLoop()
            {
                logger.Trace("VIDEO SOURCE LOOP BEGIN");

                try
                {
                    // The buffer is created before the subscription below, so the callback never
                    // finds it null. With MaxCount set to 16, a 17th pending packet makes AddData
                    // drop the oldest one.
                    this.buffer = new PacketBuffer();
                    buffer.MaxCount = 16;

                    // The decoder is constructed for the output context and opened with the
                    // source's context.
                    this.Decoder = new FFmpegVideoDecoder(Context);
                    this.Decoder.Open(this.VideoSource.Context);


                    this.VideoSource.DataReceived += this.MediaSource_DataReceived;

                    State = ChannelState.Opened;


                    while (true)
                        {
                            if (closing)
                                {
                                    logger.Trace("VIDEO SOURCE BREAK");
                                    break;
                                }

                            if (buffer != null)
                                {
                                    using (MediaPacket packet = buffer.ReadData())
                                        {
                                            if (packet != null)
                                                {
                                                    var ptrFrame = IntPtr.Zero;

                                                    // The return value tells whether ptrFrame holds a
                                                    // finished frame; a packet that produces no frame is
                                                    // simply consumed.
                                                    if (this.Decoder.ProcessData(packet, ref ptrFrame))
                                                        {
                                                            var frame = (MediaFrame)Marshal.PtrToStructure(ptrFrame, typeof(MediaFrame));
                                                            if (frame != null)
                                                                {
                                                                    // The decoder's timestamp is multiplied by 1000 and
                                                                    // truncated; for example, 2.0415 becomes 2041.
                                                                    frame.Timestamp = (long)(FFUtils.GetFrameTimestamp(ptrFrame) * 1000.0);


                                                                    // Handlers run on this decoder thread and delay
                                                                    // decoding of the next packet.
                                                                    OnFrameReceived(new MediaFrameEventArgs(frame));
                                                                }
                                                        }
                                                }
                                        }
                                    ;
                                }

                            // Пауза, чтобы не загружать процессор
                            syncEvent.WaitOne(10);


                        } // !while true

                } catch (Exception dec_err)
                {
                    logger.Error("DecoderLoop() " + dec_err.ToString());
                    // The controller's polling loop sees this negative value and shuts all
                    // channels down.
                    ErrorCode = -100500;
                } finally
                {
                    CleanUp();
                }

                logger.Trace("VIDEO SOURCE LOOP END");
            }

            /// <summary>
            /// Runs on the source's thread. After CleanUp sets cleanedUp, any callbacks still in
            /// flight during unsubscription return without queuing.
            /// </summary>
            void MediaSource_DataReceived(object sender, MediaPacket packet)
            {
                if (cleanedUp)
                    return;

                buffer.AddData(packet);
                syncEvent.Set();
            }

            /// <summary>
            /// Signals syncEvent so the loop sees closing right away instead of after its 10 ms
            /// wait.
            /// </summary>
            public void Close()
            {
                logger.Trace("Close()");

                closing = true;

                syncEvent.Set();
            }

            /// <summary>
            /// Runs on the decoder thread after the loop ends, or on the caller's thread if the
            /// thread failed to start. State is set to Closed last, so the controller sees Closed
            /// only after the decoder is closed and the buffer is cleared.
            /// </summary>
            private void CleanUp()
            {
                logger.Trace("CleanUp()");

                cleanedUp = true;

                if (VideoSource != null)
                    {
                        VideoSource.DataReceived -= this.MediaSource_DataReceived;
                    }

                if (Decoder != null)
                    {
                        Decoder.Close();
                        Decoder = null;
                    }

                if (buffer != null)
                    {
                        buffer.Clear();
                    }

                State = ChannelState.Closed;
            }

            #endregion


            #region FrameReceived [event]

            public event EventHandler<MediaFrameEventArgs> FrameReceived;

            private void OnFrameReceived(MediaFrameEventArgs args)
            {
                if (FrameReceived != null)
                {
                    FrameReceived(this, args);
                }
            }

            #endregion
        } // !class VideoChannel


        /// <summary>
        /// Follows the same pattern as VideoChannel for an audio source, with these differences:
        /// the decoder is created in the constructor, the buffer keeps its default size, frame
        /// timestamps are left as the decoder produced them, and a zero frame pointer is skipped
        /// before marshalling.
        /// </summary>
        class AudioChannel : IMediaChannel<AudioContext>
        {
            #region Private Fields

            protected static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

            private System.Threading.Thread decoderThread;

            private PacketBuffer buffer;
            private bool cleanedUp;
            private bool closing;

            private AutoResetEvent syncEvent = new AutoResetEvent(false);

            #endregion

            #region Events FrameReceived [event]

            public event EventHandler<MediaFrameEventArgs> FrameReceived;

            private void OnFrameReceived(MediaFrameEventArgs args)
            {
                if (FrameReceived != null)
                {
                    FrameReceived(this, args);
                }
            }

            #endregion


            #region Property Context

            public AudioContext Context { get; private set; }
            public FFmpegAudioDecoder Decoder { get; private set; }
            public IMediaPacketSource<AudioContext> Source { get; private set; }
            public ChannelState State { get; private set; }

            public int ErrorCode { get; private set; }

            #endregion


            #region Public Functions

            /// <summary>
            /// Context is the source's own context object, not a copy, so setting S16 and
            /// SampleRate here also changes Source.Context, which Decoder.Open later receives. For
            /// example, ClockRate 8000 gives SampleRate 8000.
            /// </summary>
            public AudioChannel(IMediaPacketSource<AudioContext> Source)
            {
                this.Source = Source;

                this.Context = Source.Context;
                this.Context.Format     = MediaLibraryContracts.SampleFmt.S16;
                this.Context.SampleRate = this.Context.ClockRate;

                this.Decoder = new FFmpegAudioDecoder();
            }

            public void Open()
            {
                logger.Trace("Open()");

                try
                {
                    this.decoderThread = new System.Threading.Thread(DecoderLoop);
                    this.decoderThread.Start();

                } catch (Exception open_err)
                {
                    logger.Error(open_err);
                    ErrorCode = -100500;
                    CleanUp();
                }
            }

            private void DecoderLoop()
            {
                logger.Trace("AUDIO SOURCE LOOP BEGIN");
                try
                {
                    // The default MaxCount applies, so up to 256 packets are queued before the
                    // oldest is dropped.
                    this.buffer = new PacketBuffer();

                    Decoder.Open(this.Source.Context);

                    this.Source.DataReceived += MediaSource_DataReceived;


                    State = ChannelState.Opened;


                    while (true)
                        {
                            if (closing)
                                {
                                    logger.Trace("AUDIO SOURCE LOOP BREAK");
                                    break;
                                }

                            if (buffer != null)
                                {
                                    using (MediaPacket packet = buffer.ReadData())
                                        {
                                            if (packet != null)
                                                {
                                                    var ptrFrame = IntPtr.Zero;
                                                    if (Decoder.ProcessData(packet, ref ptrFrame))
                                                        {
                                                            // ProcessData can return true with no frame, so the
                                                            // pointer is checked before PtrToStructure reads it.
                                                            if (ptrFrame != IntPtr.Zero)
                                                                {
                                                                    var audioFrame = (MediaFrame)Marshal.PtrToStructure(ptrFrame, typeof(MediaFrame));
                                                                    if (audioFrame != null)
                                                                        {
                                                                            OnFrameReceived(new MediaFrameEventArgs(audioFrame));
                                                                        }
                                                                }
                                                        }
                                                }
                                        }
                                    ;
                                }

                            // Пауза, чтобы не загружать процессор
                            syncEvent.WaitOne(10);


                        } // !while true

                } catch (Exception dec_err)
                {
                    logger.Error("DecoderLoop() " + dec_err.ToString());
                    ErrorCode = -100500;
                } finally
                {
                    CleanUp();
                }

                logger.Trace("AUDIO SOURCE LOOP END");
            }

            /// <summary>
            /// Packets are ignored as soon as Close is called, not only after CleanUp.
            /// </summary>
            void MediaSource_DataReceived(object sender, MediaPacket packet)
            {
                if (cleanedUp)
                    return;

                if (closing)
                    return;

                buffer.AddData(packet);

                syncEvent.Set();
            }

            /// <summary>
            /// Does not signal syncEvent; the loop sees the flag when its current wait of at most
            /// 10 ms ends.
            /// </summary>
            public void Close()
            {
                logger.Trace("Close()");
                closing = true;
            }


            /// <summary>
            /// Sets cleanedUp first so late callbacks return early, then unsubscribes and closes
            /// the decoder. State is set to Closed last, which the controller's shutdown loop waits
            /// for.
            /// </summary>
            private void CleanUp()
            {
                logger.Trace("CleanUp()");

                cleanedUp = true;

                if (Source != null)
                    {
                        Source.DataReceived -= MediaSource_DataReceived;
                    }

                if (Decoder != null)
                    {
                        Decoder.Close();
                        Decoder = null;
                    }

                State = ChannelState.Closed;
            }

            #endregion

        } // !class AudioChannel

        #endregion
    }
}
