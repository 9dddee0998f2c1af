/*
 * Coordinates the RTP channels of one RTSP session. Setup creates and configures an RTP session
 * per stream. Run starts a background thread that starts every channel and then loops over a queue
 * of channel events posted through RaiseEvent. The loop turns per-channel state changes into
 * session states (Playing, Paused, Closed, Faulted) reported through EventOccurred, and forwards
 * sender reports. It also carries out Pause and Close requests, which other threads only flag. The
 * loop ends once no started channel is left running.
 */
using MediaLibraryContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace MediaLibrary
{
    /// <summary>
    /// Payload of EventOccurred. State is filled for state changes; Params carries sender report
    /// data or, on a fault, the list of error codes.
    /// </summary>
    class RtspEvent
    {
        public RtspEventCode EvenCode;
        public RtspState State;
        public object[] Params;

    }

    class RtspSession : IRtspSession
    {
        public RtspState State
        {
            get { return state; }
            private set
            {
                // Assigning only stores the value; listeners are told through OnStateChanged,
                // which callers invoke separately.
                if (state != value)
                {
                    state = value;
                }
            }
        }

        public string Id { get; private set; }
        public string Hostname { get; private set; }
        public string Url { get; private set; }


        //Rtsp Sesion Managment
        public RtspSession(string url)
        {
            this.Url = url;
            rtpSessions = new List<IRtpSession<MediaContext>>();
            eventQueue = new Queue<RtpEvent>();
            eventSync = new AutoResetEvent(false);
        }

        public void ThrowTest()
        {
            var session = rtpSessions.OfType<RtpSession<VideoContext>>().FirstOrDefault();
            if (session != null)
                session.ThrowTest();
        }

        public IMediaPacketSource<TContext> Setup<TContext>(RtpSessionArgs args) where TContext : MediaContext
        {
            logger.Trace("Setup(...) BEGIN");

            // The first Setup adopts the RTSP id and host; every later Setup must carry the same
            // id or it throws.
            if (this.State == RtspState.Init)
            {
                this.Id = args.RtspId;
                this.Hostname = args.Hostname;

            }

            if (this.Id != args.RtspId)
                throw new InvalidOperationException("Id != args.RtspId");

            var session = new RtpSession<TContext>(this);
            session.Setup(args);

            rtpSessions.Add(session);
            // Run requires this Ready state, so at least one Setup must come before it.
            State = RtspState.Ready;

            logger.Trace("Setup(...) END");

            return session;
        }

        public void Run(string StartInfo)
        {
            logger.Trace("Run(...) BEGIN");

            if (State == RtspState.Ready)
            {
                this.sessionThread = new Thread(SessionProc);
                this.sessionThread.Start(StartInfo);
            }
            else
                throw new InvalidOperationException("Invalid rtsp session state");
            logger.Trace("Run(...) END");
        }

        public void Pause()
        {
            logger.Trace("Pause()");

            // Only sets a flag and wakes the session thread, which pauses every started channel on
            // its next pass; the call does not wait for that.
            onTogglePause = true;
            eventSync.Set();

        }

        public void Close()
        {
            logger.Trace("Close()");

            // Works like Pause: the session thread closes the channels, and the session reaches
            // Closed or Faulted only after their Closed or Faulted events have brought
            // runningChannels down to zero.
            sessionClosing = true;
            eventSync.Set();
        }

        public void Abort()
        {
            logger.Trace("Abort()");

            this.Close();
        }


        private object lockSync = new object();


        void IRtspSession.RaiseEvent(RtpEvent e, bool force)
        {
            // Enqueued under lockSync because the caller may run on a thread other than the
            // session thread that dequeues.
            AddEvent(e, false);
            eventSync.Set();
        }

        private void SessionProc(object sessionStartParams)
        {
            logger.Trace("SessionProc() BEGIN");

            string startInfo = (string)sessionStartParams;

            List<IRtpSession<MediaContext>> channels = new List<IRtpSession<MediaContext>>();

            // A channel whose Start throws is left out of channels, so it is never counted, paused
            // or closed by this loop, and the whole session is asked to close.
            for (int i = 0; i < rtpSessions.Count; i++)
            {
                try
                {
                    var channel = rtpSessions[i];
                    channel.Start(startInfo);
                    channels.Add(channel);
                }
                catch (Exception)
                {
                    sessionClosing = true;
                }
            }

            // Counts started channels that have not yet reported Closed or Faulted; IsRunning and
            // the Playing check read it.
            Interlocked.Exchange(ref this.runningChannels, channels.Count);

            int NumberPlaying = 0;

            // Runs at least once even when no channel started; the 100 ms wait timeout re-checks
            // the flags and IsRunning even when no event arrives.
            do
            {
                if (eventSync.WaitOne(100))
                {
                    while (eventQueue.Count > 0)
                    {
                        RtpEvent e = GetEvent();
                        if (e != null)
                        {
                            if (e.EventCode == RtpEventCode.StateChanged)
                            {
                                logger.Debug("SSRC = " + e.ChannelId.ToString() + " State " + e.State.ToString() );
                                if (e.State == RtpState.Running)
                                {
                                    NumberPlaying ++;

                                    // Playing is announced once every running channel has reported
                                    // Running: with two channels, the second Running event makes
                                    // NumberPlaying 2 and triggers it.
                                    if (NumberPlaying == runningChannels)
                                    {
                                        logger.Debug("SESSION PLAYING");
                                        State = RtspState.Playing;
                                        OnStateChanged(State);
                                    }
                                }
                                else if (e.State == RtpState.Closed)
                                {
                                    // A closed channel no longer counts; when runningChannels
                                    // reaches 0, IsRunning ends the loop.
                                    Interlocked.Decrement(ref this.runningChannels);
                                }
                                else if (e.State == RtpState.Faulted)
                                {
                                    // One faulted channel brings down the whole session: the flag
                                    // makes this pass close every started channel.
                                    sessionClosing = true;

                                    logger.Debug("SSRC = " + e.ChannelId.ToString() + " Error " + e.Error.ToString());
                                    Interlocked.Decrement(ref this.runningChannels);
                                }
                                else if (e.State == RtpState.Paused)
                                {
                                    // Paused is announced when NumberPlaying falls back to 0, for
                                    // example after two Running events and then two Paused events.
                                    NumberPlaying--;

                                    if (NumberPlaying == 0)
                                    {
                                        logger.Debug("SSRC = " + e.ChannelId.ToString() + " SESSION ON PAUSE");
                                        State = RtspState.Paused;
                                        OnStateChanged(State);
                                    }
                                }
                            }

                            if (e.EventCode == RtpEventCode.SenderReport)
                            {
                                // Sender reports go straight to listeners with the channel's
                                // parameters; State keeps its default value.
                                RtspEvent rtspEvent = new RtspEvent() { EvenCode = RtspEventCode.SRReceived, Params = e.Params};
                                OnEventOccurred(rtspEvent);
                            }
                        }
                    }
                }

                if (sessionClosing)
                {
                    // Cleared before closing, so close is sent to the channels once per request
                    // rather than on every pass.
                    this.sessionClosing = false;
                    for (int i = 0; i < channels.Count; i++)
                    {
                        channels[i].Close();
                    }
                }

                if (onTogglePause)
                {
                    logger.Debug("onTogglePause");
                    this.onTogglePause = false;
                    for (int i = 0; i < channels.Count; i++)
                    {
                        channels[i].Pause();
                    }
                }

            } while (this.IsRunning);

            logger.Debug("RTSP SESSIONLOOP BREAK !!!");

            // Checks every set-up session, including any whose Start threw; any session not Closed
            // makes the result Faulted.
            if (rtpSessions.All(session => session.State == RtpState.Closed))
            {
                logger.Debug("All rtp channels is closed");

                this.State = RtspState.Closed;
                OnStateChanged(State);
            }
            else
            {
                logger.Debug("One of rtp session faulted");
                // The error codes are copied to a list here because rtpSessions is cleared just below.
                var errors = rtpSessions.Where(s => s.ErrorCode != 0).Select(s => s.ErrorCode).ToList();

                State = RtspState.Faulted;
                // Params holds a single element, the list of non-zero error codes.
                OnStateChanged(State, new object[] { errors });
            }

            logger.Debug("RTSPSession clear....");
            // Afterwards MediaSources is empty. State stays Closed or Faulted, so a later Setup
            // keeps the old Id instead of adopting a new one.
            rtpSessions.Clear();

            logger.Trace("SessionProc() END");
        }

        private void AddEvent(RtpEvent e, bool force = false)
        {
            lock (lockSync)
            {
                eventQueue.Enqueue(e);
            }
        }

        private RtpEvent GetEvent()
        {
            RtpEvent e = null;
            lock (lockSync)
            {
                e = eventQueue.Dequeue();
            }
            return e;
        }

        private void OnStateChanged(RtspState s, object[] p = null)
        {
            logger.Trace("OnStateChanged " + s.ToString());

            RtspEvent e = new RtspEvent() { EvenCode = RtspEventCode.StateChanged, State = s, Params= p};
            OnEventOccurred(e);
        }

        public event Action<object, RtspEvent> EventOccurred;

        private void OnEventOccurred(RtspEvent e)
        {
            if (EventOccurred != null)
                EventOccurred(this, e);
        }

        public IEnumerable<IMediaPacketSource<MediaContext>> MediaSources
        {
            // Exposes the set-up sessions as packet sources; the sequence is empty once the
            // session thread has finished.
            get { return rtpSessions.Cast<IMediaPacketSource<MediaContext>>(); }
        }

        public bool IsRunning
        {
            get { return this.runningChannels > 0; }
        }

        private RtspState state = RtspState.Init;

        private List<IRtpSession<MediaContext>> rtpSessions;

        private Thread sessionThread;
        private Queue<RtpEvent> eventQueue;
        private AutoResetEvent eventSync;

        private int runningChannels;

        private bool onTogglePause = false;
        private bool sessionClosing = false;

        private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
