/*
 * Controls an ONVIF IP camera and its RTSP media stream through a connect, set up, play, stop
 * sequence. Connect builds SOAP clients over one digest-authenticated HTTP binding, measures the
 * camera's clock offset and reads capabilities and media profiles. Setup picks a profile, asks the
 * media service for its RTSP URI, negotiates video and audio sessions and creates a channels
 * controller and a file writer. Play starts a worker thread that sends PLAY and then loops: it
 * drains a locked event queue fed by the RTSP, writer and controller callbacks, and acts on flags
 * set by Pause, Record and Stop. Stop blocks until that loop releases everything and signals it;
 * CleanUp sets cleanedUp, after which most members return early. ExecuteCommand dispatches string
 * commands to PTZ, imaging, date/time and device-information helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Text;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.IO;
using media = MediaLibraryContracts.media;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Threading.Tasks;
using ptz = MediaLibraryContracts.ptz;
using deviceio = MediaLibraryContracts.deviceio;
using System.Drawing;
using imaging = MediaLibraryContracts.imaging;
using MediaLibraryContracts;
using System.Xml;

namespace MediaLibrary
{
    /// <summary>
    /// Lifecycle flags advance isConnected, then isReadyToPlay, then isStreaming and isCapture.
    /// Each public operation checks them, so calls in the wrong order mostly do nothing rather than
    /// throw.
    /// </summary>
    public class OnvifCaptureDevice : CaptureDevice
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set true only after SetupOnvifInternals succeeds inside Connect, and cleared by
        /// Disconnect.
        /// </summary>
        private bool isConnected;

        /// <summary>
        /// Set by the playing thread only after PLAY and rtspSession.Run succeed. Cleared on
        /// RtspClosed or RtspFaulted events and in the loop's finally block.
        /// </summary>
        private bool isStreaming;

        /// <summary>
        /// Set at the end of a successful Setup and cleared when the playing thread ends or by
        /// Stop. Setup must therefore run again before each new Play.
        /// </summary>
        private bool isReadyToPlay;

        /// <summary>
        /// True between the writer's WriterRunning event and its WriterClosed or WriterError event.
        /// While true, the playing loop keeps running even after the stream has closed.
        /// </summary>
        private bool isCapture;

        /// <summary>
        /// Flags are ORed in by SetupOnvifInternals for each advertised service and by Setup for
        /// Recordable. Disconnect resets them to None.
        /// </summary>
        private DeviceCapabilities capabilities;

        private int errorCode;

        /// <summary>
        /// Set by Connect. It is used for the SOAP clients, for RTSP authentication and for
        /// snapshot HTTP requests, and it may stay null when Connect gets no parameters.
        /// </summary>
        private NetworkCredential credential;

        /// <summary>
        /// Sends the RTSP commands (OPTIONS, DESCRIBE, SETUP, PLAY, PAUSE, TEARDOWN). Media
        /// delivery and state events come from rtspSession.
        /// </summary>
        private RtspClient rtspClient;

        private RtspSession rtspSession;

        /// <summary>
        /// Created in Setup but not started. SwitchRecord on the playing thread runs or closes it
        /// when Record raises the toggle flag.
        /// </summary>
        private FileWriter fileWriter;

        private MediaChannelsController channelsController;

        /// <summary>
        /// Passed to fileWriter.Run as the segment length each time recording starts.
        /// </summary>
        public TimeSpan SegmentDuration;

        private Thread playingThread;

        /// <summary>
        /// Recreated by every Play. Callbacks enqueue under rootSync and only the playing thread
        /// dequeues, so events are handled in arrival order on that one thread.
        /// </summary>
        private Queue<DeviceEvent> eventQueue;

        private Timer interruptTimer;

        /// <summary>
        /// Incremented by InterruptTimerCallback and decremented by Ping. AbortRequired turns true
        /// once it exceeds 30.
        /// </summary>
        private int progressCounter;

        /// <summary>
        /// Requests a teardown. It is set by Stop or by an RtspFaulted or DecodersFatal event, and
        /// the loop clears it after closing the session.
        /// </summary>
        private bool onStopPlaying;

        /// <summary>
        /// Set by Record, directly or after its delay. SwitchRecord clears it on the playing
        /// thread.
        /// </summary>
        private bool onToggleRecord;

        /// <summary>
        /// Set by Pause only after its RTSP command succeeded. The loop clears it and then calls
        /// rtspSession.Pause.
        /// </summary>
        private bool onTogglePause;

        /// <summary>
        /// True from fileWriter.Run until WriterRunning or WriterError arrives. While it is set,
        /// SwitchRecord drops toggle requests so a second Run or Close cannot overlap a pending
        /// open.
        /// </summary>
        private bool isWriterOpening;

        /// <summary>
        /// Volatile because it is read by callers of Record and written from the delayed-start
        /// task. A new Record call spins until a pending delayed start has raised its toggle.
        /// </summary>
        private volatile bool RecordStartInProgress;

        /// <summary>
        /// Signalled by the playing thread's finally block; Stop blocks on it with no timeout. Play
        /// resets it so a signal left over from an earlier run cannot release Stop early.
        /// </summary>
        private AutoResetEvent stoppingWaitEvent = new AutoResetEvent(false);

        /// <summary>
        /// Guards eventQueue between the callback threads and the playing thread.
        /// </summary>
        private object rootSync = new object();

        /// <summary>
        /// Wakes the playing loop early. Without a signal the loop polls every 10 ms.
        /// </summary>
        private AutoResetEvent syncEvent = new AutoResetEvent(false);

        private AutoResetEvent pauseWaitEvent = new AutoResetEvent(false);

        /// <summary>
        /// Hands the file name from Record to SwitchRecord. It is read when the toggle is
        /// processed, not when Record was called.
        /// </summary>
        private string tmpWriterFileName = "";

        //this fields for DisposePattern
        private bool disposed = false;

        /// <summary>
        /// Set once by CleanUp. After that, public operations return false or null, and event
        /// callbacks ignore what they receive.
        /// </summary>
        private bool cleanedUp;

        /// <summary>
        /// Only stores the service endpoint. No network traffic happens until Connect.
        /// </summary>
        public OnvifCaptureDevice(Uri DeviceUri)
        {
            MainUri = DeviceUri;
        }

        public OnvifCaptureDevice(OnvifDiscoveryInfo Info)
        {
            // Takes the display name and device service URI from a discovery result.
            DisplayName = Info.Name;
            MainUri = Info.DeviceUri;
        }

        // CaptureDevice members

        #region CaptureDevice members

        public override bool IsConnected
        {
            get
            {
                return isConnected;
            }
        }

        public override bool IsStreaming
        {
            get { return isStreaming; }
        }

        public override bool IsReadyToPlay
        {
            get { return isReadyToPlay; }
        }

        public override bool IsCapture
        {
            get { return isCapture; }
        }

        public override DeviceCapabilities Capabilities
        {
            get { return capabilities; }
        }

        public override int ErrorCode
        {
            get { return errorCode; }
        }

        /// <summary>
        /// Device service endpoint. SetupOnvifInternals opens the first DeviceClient on it and
        /// learns every other service address from it.
        /// </summary>
        public Uri MainUri { get; private set; }
             
        /// <summary>
        /// Returns true at once when already connected, with no reconnect. On failure the SOAP
        /// clients are closed and the exception propagates, leaving isConnected false.
        /// </summary>
        public override bool Connect(params object[] parameters)
        {
            logger.Trace("Connect(...) BEGIN");
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return false;
            }
            if (!isConnected)
            {
                // Accepts two strings (login, password), a single NetworkCredential, or nothing,
                // which keeps the previous credential. Wrong element types throw
                // InvalidCastException at the cast.
                if (parameters.Length > 1)
                {
                    string login = (string)parameters[0];
                    string pass = (string)parameters[1];
                    credential = new NetworkCredential(login, pass);
                }
                else if (parameters.Length == 1)
                {
                    credential = (NetworkCredential)parameters[0];
                }
                try
                {
                    SetupOnvifInternals();                    
                }
                catch (Exception e)
                {
                    logger.Error(e);
                    // Closes or aborts any service clients created before the failure, so a later
                    // Connect starts from scratch.
                    DisposeOnvifInternals();
                    throw;
                }

                isConnected = true;
                OnStatusChanged(MediaEventCode.DeviceConnected);
            }
            logger.Trace("Connect(...) END");
            return isConnected;
        }

        public void ThrowTest()
        {
             if(rtspSession != null)
                 rtspSession.ThrowTest();
        }

        /// <summary>
        /// With counter values 0..30 no abort is requested; 31 or more triggers it.
        /// </summary>
        private bool AbortRequired { get { return progressCounter > 30 ? true : false; } }


        /// <summary>
        /// The abort check runs before the increment. Starting from 0 with no Ping calls, 31 ticks
        /// bring the counter to 31, and the 32nd tick aborts the playing thread. Each Ping cancels
        /// one tick.
        /// </summary>
        private void InterruptTimerCallback(Object state)
        {
            if (AbortRequired && playingThread != null)
            {
                playingThread.Abort();
            }
            Interlocked.Increment(ref progressCounter);
            if (eventQueue != null)
            {
                var queueCounter = eventQueue.Count;
            }
        }

        public void Ping()
        {
            Interlocked.Decrement(ref progressCounter);
        }

        /// <summary>
        /// Returns true even when not connected. The SOAP clients are closed first; Stop then
        /// blocks until the playing thread ends if streaming is active.
        /// </summary>
        public override bool Disconnect()
        {
            logger.Trace("Disconnect() BEGIN");
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return false;
            }
            if (isConnected)
            {

                DisposeOnvifInternals();

                if (isReadyToPlay)
                    this.Stop();

                isConnected = false;
                OnStatusChanged(MediaEventCode.DeviceDisconected);
                // Cleared here so a later Connect rebuilds the flags from the device's answers.
                capabilities = DeviceCapabilities.None;
            }
            logger.Trace("Disconnect() END");
            return true;
        }

        /// <summary>
        /// Returns null when not connected. Each entry's index is its position in DeviceProfiles,
        /// and Tags holds the raw ONVIF profile. SetMediaProfile later matches the token, not the
        /// index.
        /// </summary>
        public override object[] GetMediaProfiles()
        {
            object[] res = null;
            if (isConnected)
            {
                var profiles = DeviceProfiles.Select((profile, index) =>
                {
                    var o = new MediaProfile(index, profile.Name, profile.token) { Tags = profile };
                    return o;
                }).ToArray();
                res = profiles;
            }
            return res;
        }


        /// <summary>
        /// Null before Setup and again after the playing thread or Stop disposed the controller.
        /// </summary>
        public override IMediaSourceEx<MediaContext>[] MediaSources
        {
            get
            {
                if (channelsController != null)
                {
                    return channelsController.MediaSources;
                }
                else
                    return null;
            }
        }


        /// <summary>
        /// Parameters[0] must be a MediaProfile; a missing, null or other value selects the
        /// device's first profile. Acts only when connected and not streaming; otherwise it just
        /// returns the current isReadyToPlay.
        /// </summary>
        public override bool Setup(params object[] Parameters)
        {
            logger.Trace("Setup(...) BEGIN");
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return false;
            }
            MediaProfile Profile = null;
            if (Parameters.Length > 0)
            {
                Profile = Parameters[0] as MediaProfile;
            }
            if (Parameters.Length > 1)
            {
                var param1 = Parameters[1];
            }
            
            if (isConnected)
            {
                if (!isStreaming)
                {
                    // SetMediaProfile returns false for a token with no match or an empty profile
                    // list, and Setup then throws InvalidOperationException.
                    if (SetMediaProfile(Profile))
                    {
                        // получить rtsp uri для текущей медиа конфигурации
                        var mediaUrl = GetMediaStreamUri();
                        try
                        {
                            // Tears down what a previous Setup built, so Setup can be repeated.
                            // The controller goes first because it was opened over the old
                            // session's media sources.
                            DisposeChannels();
                            DisposeRtspInternals();
                            DisposeWriter();
                            SetupRtspInternals(mediaUrl);
                            channelsController = new MediaChannelsController();
                            channelsController.EventOccurred += channelsController_EventOccurred;
                            // Requires SetupRtspInternals to have completed, because the
                            // controller is opened over the sources the session has just set up.
                            channelsController.Open(rtspSession.MediaSources);

                            // The writer is only created here. Recording begins when Record raises
                            // onToggleRecord and the playing thread calls SwitchRecord.
                            fileWriter = new FileWriter();
                            fileWriter.EventOccurred += fileWriter_EventOccurred;
                        }

                        catch (Exception e)
                        {
                            logger.Error(e);
                            DisposeChannels();
                            DisposeRtspInternals();
                            throw;
                        }
                        isReadyToPlay = true;
                        capabilities |= DeviceCapabilities.Recordable;
                        OnStatusChanged(MediaEventCode.DeviceReadyToPlay);
                    }
                    else
                    {
                        throw new InvalidOperationException("Set media profile error.");
                    }
                }
            }

            logger.Trace("Setup(...) END");
            return isReadyToPlay;
        }

        /// <summary>
        /// Runs OPTIONS and DESCRIBE, creates the session from the SDP content base, then sends one
        /// SETUP per media type the ONVIF profile configures. Video and audio are always attempted
        /// because avail holds every flag.
        /// </summary>
        private void SetupRtspInternals(string mediaUrl)
        {
            logger.Trace("SetupRtspInternals(...) BEGIN");
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return;
            }
            var avail = MediaSourceType.Video | MediaSourceType.Audio | MediaSourceType.Data;

            if (string.IsNullOrEmpty(mediaUrl))
                throw new ArgumentNullException("mediaUrl");

            rtspClient = new RtspClient();
            if (credential != null)
                rtspClient.SetCredential(credential.UserName, credential.Password);
            // Opens the connection; credentials must already be set so the following commands can
            // authenticate.
            rtspClient.Open(mediaUrl);
            var optionsResult = rtspClient.SendOptionsCmd();
            var sdp = rtspClient.SendDescribeCmd();
            logger.Debug(sdp.ToString());
            // The session is addressed by the SDP content base; its Url and Id go into every later
            // command.
            rtspSession = new RtspSession(sdp.ContentBase);
            rtspSession.EventOccurred += rtspSession_EventOccurred;

            if (avail.HasFlag(MediaSourceType.Video))
            {
                var inctx = GetVideoCodecContext();
                // A null context means the profile has no video encoder configuration, so the
                // video SETUP is skipped.
                if (inctx != null)
                {
                    logger.Debug("Video context: " + inctx.Name);
                    var videoDescs = sdp.MediaDescriptions.OfType<VideoDescription>();
                    if (videoDescs == null)
                        throw new ArgumentNullException("VideoDescriptions");
                    var videoDesc = videoDescs.FirstOrDefault();
                    // When the profile has video but the SDP offers no video description, setup
                    // fails with ArgumentNullException.
                    if (videoDesc == null)
                        throw new ArgumentNullException("VideoDescription");
                    // Requests UDP unicast transport. The returned arguments feed
                    // rtspSession.Setup, which creates the media source.
                    var args = rtspClient.SendSetupCmd(rtspSession.Url, rtspSession.Id, videoDesc, "eeg9", TransportProtocol.Udp, StreamType.Unicast);


                    var source = rtspSession.Setup<VideoContext>(args);

                    // Frame size always comes from the ONVIF encoder configuration. The codec is
                    // taken from it only when the SDP did not identify one.
                    source.Context.Width = inctx.Width;
                    source.Context.Height = inctx.Height;

                    if (source.Context.CodecId == CodecId.UNKNOWN)
                        source.Context.CodecId = inctx.CodecId;
                }
            }
            if (avail.HasFlag(MediaSourceType.Audio))
            {
                var inctx = GetAudioCodecContext();

                if (inctx != null)
                {
                    logger.Debug("Audio context: " + inctx.Name);
                    var audioDesc = sdp.MediaDescriptions.OfType<AudioDescription>().FirstOrDefault();
                    // Unlike video, a missing audio description is only logged, and the session
                    // continues with video alone.
                    if (audioDesc != null)
                    {
                        var args = rtspClient.SendSetupCmd(rtspSession.Url, rtspSession.Id, audioDesc, "eeg9", TransportProtocol.Udp, StreamType.Unicast);


                        rtspSession.Setup<AudioContext>(args);
                    }
                    else
                        logger.Error("Настройки onvif и rtsp не совпадают (в onvif есть аудио в rtsp нету)");
                }

            }
            if (avail.HasFlag(MediaSourceType.Data))
            {


            }
            // An empty source list is only traced here, not raised as an error.
            if (rtspSession.MediaSources.Count() == 0)
                logger.Trace("rtspSession.MediaSources.Count() == 0");
            logger.Trace("SetupRtspInternals(...) END");
        }

        /// <summary>
        /// Returns true even when it starts nothing. The thread, not Play, sets isStreaming after
        /// PLAY succeeds.
        /// </summary>
        public override bool Play(params object[] Parameters)
        {
            logger.Trace("Play() BEGIN");
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return false;
            }
            if (isConnected && isReadyToPlay && !isStreaming)
            {

                onStopPlaying = false;
                eventQueue = new Queue<DeviceEvent>();
                // Clears any signal from a previous run, so Stop waits for this run's thread.
                stoppingWaitEvent.Reset();

                playingThread = new Thread(PlayingProc);
                playingThread.Start();
            }

            logger.Trace("Play() END");
            return true;
        }


        /// <summary>
        /// Queued events take priority: while the queue is non-empty, one event is handled per pass
        /// and the flags are not checked. The loop ends when neither streaming nor capturing. Any
        /// exception raises DeviceFatal; the finally block always releases resources and signals
        /// Stop.
        /// </summary>
        private void PlayingProc()
        {
            logger.Debug("PLAYINGLOOP BEGIN!!!");
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return;
            }
            try
            {
                string rtpInfo;
                // PLAY from the start of the presentation range. The returned RTP-Info is handed
                // to the session so it can run.
                rtpInfo = rtspClient.SendPlayCmd(rtspSession.Url, rtspSession.Id, "npt=0.000-");
                rtspSession.Run(rtpInfo);
                isStreaming = true;
                OnStatusChanged(MediaEventCode.DevicePlaying);
                while (true)
                {
                    if (eventQueue.Count > 0)
                    {
                        // GetEvent returns null only after cleanup; such a pass handles nothing
                        // and continues.
                        var t = GetEvent();
                        logger.Debug("PlayingLoop receive event code: " + t.Code);
                        if (t != null)
                        {
                            // Zero means the event produces no public status notification.
                            MediaEventCode outCode = 0;
                            switch (t.Code)
                            {
                                // Only the stream flag drops. If a recording is still closing, the
                                // loop keeps running until WriterClosed clears isCapture.
                                case DeviceEventCode.RtspClosed:
                                    isStreaming = false;
                                    break;
                                case DeviceEventCode.RtspFaulted:
                                    isStreaming = false;
                                    // A fault triggers the same teardown path as Stop on a later
                                    // pass. Params carries the MediaErrorCode flags built in
                                    // rtspSession_EventOccurred.
                                    onStopPlaying = true;
                                    OnStatusChanged(MediaEventCode.DeviceError, t.Params);
                                    break;
                                case DeviceEventCode.RtspPlaying:
                                    break;
                                case DeviceEventCode.RtspPaused:
                                    break;

                                case DeviceEventCode.DecodersFatal:
                                    onStopPlaying = true;
                                    OnStatusChanged(MediaEventCode.DecoderFatal, t.Params);
                                    break;

                                case DeviceEventCode.WriterRunning:                                    
                                    outCode = MediaEventCode.RecordStarted;
                                    // The writer has opened, so SwitchRecord accepts toggles
                                    // again; the next toggle will close it.
                                    isWriterOpening = false;
                                    isCapture = true;
                                    break;
                                case DeviceEventCode.WriterClosed:
                                    outCode = MediaEventCode.RecordStoped;
                                    isCapture = false;
                                    break;
                                case DeviceEventCode.WriterNewSegment:
                                    // Segment rollover reports RecordStarted and RecordStoped for
                                    // each segment without changing isCapture.
                                    outCode = MediaEventCode.RecordStarted;
                                    break;
                                case DeviceEventCode.WriteCloseSegment:
                                    outCode = MediaEventCode.RecordStoped;
                                    break;
                                case DeviceEventCode.WriterFirstTs:
                                    outCode = MediaEventCode.RecordFirstSample;  
                                    break;
                                case DeviceEventCode.WriterError:
                                    outCode = MediaEventCode.RecordError;
                                    // An open failure also releases the isWriterOpening guard, so
                                    // Record can be retried.
                                    isWriterOpening = false;
                                    isCapture = false;
                                    break;  
                                default:
                                    break;
                            }

                            if (outCode != 0)
                            {                               
                                OnStatusChanged(outCode, t.Params);
                            }
                        }
                        continue;
                    }

                    if (onTogglePause)
                    {
                        logger.Debug("onTogglePause");
                        onTogglePause = false;
                        rtspSession.Pause();

                    }
                    if (onToggleRecord)
                    {
                        logger.Debug("onToggleRecord");
                        SwitchRecord();
                    }
                    // TEARDOWN errors are only logged. The finally block still closes session,
                    // controller and writer, and their close events then clear the flags that end
                    // the loop.
                    if (onStopPlaying)
                    {
                        logger.Debug("onStopPlaying");
                        try
                        {
                             logger.Debug("SendTeardownCmd");
                             rtspClient.SendTeardownCmd(rtspSession.Url, rtspSession.Id);
                        }
                        catch (Exception e)
                        {
                           logger.Error(e);
                        }
                        finally
                        {
                            onStopPlaying = false;
                            rtspSession.Close();
                            channelsController.Close();
                            fileWriter.Close();
                        }
                    }
                    // With both false, no further events matter. A stream that closes while
                    // recording keeps the loop alive until the writer reports closure.
                    if (!isStreaming && !isCapture)
                    {
                        logger.Debug("PLAYERLOOP BREAK!!!");
                        break;
                    }
                    syncEvent.WaitOne(10);
                }

            }

            catch (Exception e)
            {
                logger.Error(e);
                OnStatusChanged(MediaEventCode.DeviceFatal);
            }
            finally
            {
                // Releases everything and clears isReadyToPlay, so a new Play needs a new Setup.
                DisposeChannels();
                DisposeRtspInternals();
                DisposeWriter();
                
                isCapture = false;
                isStreaming = false;
                isReadyToPlay = false;
                OnStatusChanged(MediaEventCode.DeviceStoped);
                // Releases a Stop call blocked on this event.
                stoppingWaitEvent.Set();
            }

            logger.Debug("PLAYINGLOOP END!!!");
        }


        /// <summary>
        /// Toggles recording: closes the writer if capturing, otherwise starts it if streaming;
        /// with neither it does nothing. The flag is cleared first, so a request ignored because of
        /// a pending open is not retried.
        /// </summary>
        private void SwitchRecord()
        {
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return;
            }
            onToggleRecord = false;
            if (isWriterOpening) return;
            if (isCapture)
            {
                fileWriter.Close();
            }
            else if (isStreaming)
            {
                var fs = new FileSegment() { FileName = tmpWriterFileName };
                try
                {
                    isWriterOpening = true;
                     // Writes all current session sources to tmpWriterFileName in segments of
                     // SegmentDuration. Completion arrives later as a WriterRunning or WriterError
                     // event.
                     fileWriter.Run(rtspSession.MediaSources, fs.FileName, SegmentDuration);
                       
                }
                catch (Exception e)
                {
                    logger.Error(e);
                    isWriterOpening = false;
                    // A synchronous Run failure is reported immediately as RecordError. The
                    // FileSegment carrying this code is its only parameter.
                    fs.ErrorCode = 0x10002002;
                    OnStatusChanged(MediaEventCode.RecordError, new object[] { fs });
                }
            }
        }

        /// <summary>
        /// Null events come from callbacks that map nothing and are dropped. Setting syncEvent lets
        /// the loop handle the event without waiting out its 10 ms poll.
        /// </summary>
        private void QueueEventItem(DeviceEvent e)
        {
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return;
            }
            if (e != null)
            {
                AddEvent(e);
                syncEvent.Set();
            }
        }

        private void AddEvent(DeviceEvent e)
        {
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return;
            }
            lock (rootSync)
            {
                eventQueue.Enqueue(e);
            }
        }

        /// <summary>
        /// Dequeue throws on an empty queue, so callers must check Count first, as the playing loop
        /// does.
        /// </summary>
        private DeviceEvent GetEvent()
        {
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return null;
            }
            DeviceEvent e = null;
            lock (rootSync)
            {
                e = eventQueue.Dequeue();
            }
            return e;
        }

        /// <summary>
        /// Runs on the session's thread and only translates codes. All handling happens later on
        /// the playing thread.
        /// </summary>
        private void rtspSession_EventOccurred(object sender, RtspEvent e)
        {
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return;
            }
            DeviceEvent evt = null;
            switch (e.EvenCode)
            {
                case RtspEventCode.StateChanged:
                    switch (e.State)
                    {
                        case RtspState.Playing:
                            evt = new DeviceEvent() { Code = DeviceEventCode.RtspPlaying };
                            break;
                        case RtspState.Closed:
                            evt = new DeviceEvent() { Code = DeviceEventCode.RtspClosed };
                            break;
                        case RtspState.Faulted:
                            // Params[0] must be an IEnumerable<RtpError>. The errors are folded
                            // into flags; for example, ReceiveTimeout plus UnstableNetwork gives
                            // RtpcastReceiveTimeout | RtpcastSocketError, and SocketError and
                            // UnstableNetwork set the same flag.
                            var errors = (IEnumerable<RtpError>)e.Params[0];
                            MediaErrorCode code = 0;
                            foreach (var error in errors)
                            {
                                if (error == RtpError.ReceiveTimeout)
                                {
                                    code |= MediaErrorCode.RtpcastReceiveTimeout;
                                }
                                else if (error == RtpError.SocketError)
                                {
                                    code |= MediaErrorCode.RtpcastSocketError;
                                }
                                else if (error == RtpError.SessionAborted)
                                {
                                    code |= MediaErrorCode.RtpcastFatal;
                                }
                                else if (error == RtpError.UnstableNetwork)
                                {
                                    code |= MediaErrorCode.RtpcastSocketError;
                                }
                            }
                            evt = new DeviceEvent() { Code = DeviceEventCode.RtspFaulted, Params = new object[] { code} };
                            break;
                        case RtspState.Paused:
                            evt = new DeviceEvent() { Code = DeviceEventCode.RtspPaused };
                            break;
                        default:
                            break;
                    }
                    break;
                case RtspEventCode.SRReceived:
                    // Params hold the RTCP sender-report time and a local time. The local one is
                    // shifted by the local UTC offset at the report time before the difference is
                    // formatted. No DeviceEvent is built, so QueueEventItem drops the null.
                    var rct = (DateTime)e.Params[0];
                    var lct = (DateTime)e.Params[1];
                    lct += TimeZone.CurrentTimeZone.GetUtcOffset(rct);
                    string diff = string.Format("RTCP {0:HH:mm:ss.fff}|Local {1:HH:mm:ss.fff}| Diff: {2} msec", rct, lct, (lct - rct).TotalMilliseconds);
                    
                    break;
                default:
                    break;
            }
            QueueEventItem(evt);
        }

        /// <summary>
        /// Maps writer state and segment events to device codes and passes the writer's Params
        /// through unchanged to the eventual status notification.
        /// </summary>
        private void fileWriter_EventOccurred(object sender, WriterEvent e)
        {
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return;
            }
            DeviceEvent evt = null;
            switch (e.EventCode)
            {
                case FileWriterEventCode.StateChanged:
                    switch (e.State)
                    {
                        case FileWriterState.Opened:
                            evt = new DeviceEvent() { Code = DeviceEventCode.WriterRunning, Params = e.Params };
                            break;
                        case FileWriterState.Closed:
                            evt = new DeviceEvent() { Code = DeviceEventCode.WriterClosed, Params = e.Params };
                            break;
                        case FileWriterState.Faulted:
                            evt = new DeviceEvent() { Code = DeviceEventCode.WriterError, Params = e.Params };
                            break;
                        default:
                            break;
                    }
                    break;
                case FileWriterEventCode.NewSegment:
                    evt = new DeviceEvent() { Code = DeviceEventCode.WriterNewSegment, Params = e.Params };
                    break;
                case FileWriterEventCode.FirstTs:
                    evt = new DeviceEvent() { Code = DeviceEventCode.WriterFirstTs, Params = e.Params };
                    break;
                case FileWriterEventCode.CloseSegment:
                    evt = new DeviceEvent() { Code = DeviceEventCode.WriteCloseSegment, Params = e.Params };
                    break;
                default:
                    break;

            }
            QueueEventItem(evt);
        }

        /// <summary>
        /// Reads the state from the sender, which must be a MediaChannelsController. Only a
        /// transition to Faulted is forwarded, as DecodersFatal with MediaErrorCode.DecoderFatal.
        /// </summary>
        private void channelsController_EventOccurred(object sender, MediaControllerEvent e)
        {
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return;
            }
            DeviceEvent evt = null;
            var contr = (MediaChannelsController)sender;
            
            if(e.EvenCode== MediaControllerEventCode.StateChanged)
            {
                if(contr.State == MediaControllerState.Faulted)
                {
                    evt = new DeviceEvent() { Code = DeviceEventCode.DecodersFatal, Params = new object[]{MediaErrorCode.DecoderFatal} };
                    QueueEventItem(evt);
                }
            }
        }

        /// <summary>
        /// Acts as a toggle: a playing session gets PAUSE, and a paused one gets PLAY from the
        /// start of the range. The loop is woken only when the command succeeded: PAUSE returned
        /// true, or PLAY returned RTP-Info.
        /// </summary>
        public override bool Pause()
        {
            logger.Trace("Pause");
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return false;
            }
            if (isStreaming)
            {
                if (rtspSession.State == RtspState.Playing)
                {
                    onTogglePause = rtspClient.SendPauseCmd(rtspSession.Url, rtspSession.Id);
                }
                else if (rtspSession.State == RtspState.Paused)
                {
                   onTogglePause = (rtspClient.SendPlayCmd(rtspSession.Url, rtspSession.Id, "npt=0.000-") != null);
                
                }
                if (onTogglePause)
                {
                    syncEvent.Set();
                }
            }
            return true;
        }

        /// <summary>
        /// When streaming, it raises the stop flag and blocks until the playing thread's finally
        /// block signals, with no timeout.
        /// </summary>
        public override bool Stop()
        {
            logger.Trace("Stop() BEGIN");
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return false;
            }
            if (isConnected && isStreaming)
            {
                onStopPlaying = true;
                syncEvent.Set();
                logger.Debug("Stop WAIT !!!");
                stoppingWaitEvent.WaitOne();
            }
            else if (isReadyToPlay)
            {
                // Only the media resources are released here, so the device can be set up and
                // played again.
                DisposeChannels();
                DisposeRtspInternals();
                DisposeWriter();
                isCapture = false;
                isStreaming = false;
                isReadyToPlay = false;
            }
            logger.Trace("Stop() END");
            return true;
        }

        /// <summary>
        /// Acts as a toggle like Pause: one call starts recording and the next stops it. A delay
        /// defers raising the toggle on a task. Because onToggleRecord is one flag, requests raised
        /// before the loop consumes it count as one.
        /// </summary>
        public override bool Record(string FileName = null, int DelayMilliseconds = 0)
        {
            logger.Debug("Record " + (FileName??"null") + " Delay: " + (DelayMilliseconds==0?"None":DelayMilliseconds.ToString()));
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return false;
            }
            // Waits for a pending delayed start to raise its toggle before this call proceeds.
            while (RecordStartInProgress)
            {
                Thread.Sleep(1);
            }
            if (DelayMilliseconds > 0)
            {
                // Set before the task is scheduled, so a Record call arriving in between already
                // sees the start as pending.
                RecordStartInProgress = true;
                Task.Factory.StartNew(() =>
                {                   
                    try
                    {
                        RecordStartInProgress = true;
                        Thread.Sleep(DelayMilliseconds);
                        tmpWriterFileName = FileName;
                        onToggleRecord = true;
                        syncEvent.Set();
                    }
                    finally
                    {
                        RecordStartInProgress = false;
                    }                    
                });                
            }
            else
            {
                tmpWriterFileName = FileName;
                this.onToggleRecord = true;
                syncEvent.Set();
            }
            return true;
        }

        #endregion

        #region IDiffuseMember members

        #region Dispose Pattern

        /// <summary>
        /// Dispose pattern (invokes standart clean on unmanaged resources).
        /// </summary>
        /// <param name="disposing">True if called directly (not via gc).</param>
        protected override void Dispose(bool disposing)
        {
            logger.Trace("Dispose(...)");
            // Only the first call has an effect. CleanUp runs only on the explicit path; a
            // finalizer call just marks the object disposed.
            if (this.disposed)
                return;
            if (disposing)
            {
                this.CleanUp();
            }
            this.disposed = true;
        }

        #endregion
     

        /// <summary>
        /// CleanUp
        /// </summary>
        private void CleanUp()
        {
            logger.Trace("CleanUp(...)");
            if (cleanedUp)
            {
                logger.Trace("cleanedUp");
                return;
            }
            // Set before anything is released, so callbacks fired during disposal return early
            // instead of touching half-released objects.
            cleanedUp = true;
            try
            {
                DisposeChannels();
                DisposeRtspInternals();
                DisposeWriter();
                DisposeOnvifInternals();
            }
            catch (Exception e)
            {
                // Errors during release are logged and not rethrown, so Dispose does not throw
                // from here.
                logger.Error(e);
            }
        }

        /// <summary>
        /// Unsubscribes before aborting so events raised by the abort never reach the queue.
        /// </summary>
        private void DisposeWriter()
        {
            logger.Trace("DisposeWriter()");
            if (this.fileWriter != null)
            {
                this.fileWriter.EventOccurred -= fileWriter_EventOccurred;
                this.fileWriter.Abort(0);
                this.fileWriter = null;
            }
        }

        /// <summary>
        /// Same order as DisposeWriter: detach the handler, abort, then drop the reference.
        /// </summary>
        private void DisposeChannels()
        {
            logger.Trace("DisposeChannels()");
            if (this.channelsController != null)
            {
                this.channelsController.EventOccurred -= channelsController_EventOccurred;
                this.channelsController.Abort();
                this.channelsController = null;
            }
        }

        /// <summary>
        /// The session is detached and aborted before the client that negotiated it is disposed.
        /// </summary>
        private void DisposeRtspInternals()
        {
            logger.Trace("DisposeRtspInternals()");
            if (this.rtspSession != null)
            {
                this.rtspSession.EventOccurred -= rtspSession_EventOccurred;
                this.rtspSession.Abort();
                this.rtspSession = null;
            }
            if (this.rtspClient != null)
            {
                this.rtspClient.Dispose();
                this.rtspClient = null;
            }
        }
        #endregion

        /// <summary>
        /// Internal codes queued for the playing thread; the callbacks translate RTSP, writer and
        /// controller events into these.
        /// </summary>
        private enum DeviceEventCode
        {
            None,
            #region RTSP Events
            RtspMask,
            RtspPlaying,
            RtspClosed,
            RtspFaulted,
            RtspPaused,
            RtspTimeCorrected,
            #endregion
            #region Файл Писатель события
            WriterMask,
            WriterRunning,
            WriterClosed,
            WriterNewSegment,
            WriteCloseSegment,
            WriterFirstTs,
            WriterError,
            WriterFatal,
            #endregion
            #region  Плееры события
            DecodersFatal,            
            #endregion
            #region Пользовательские события
            UserSwitchRecord,
            #endregion

        }

        /// <summary>
        /// Queue item; Params is passed as-is to OnStatusChanged for the codes that notify.
        /// </summary>
        private class DeviceEvent
        {
            public DeviceEventCode Code;

            public object[] Params;
        }

        public void ThrowTestException(string throwler)
        {            
        }


        /// <summary>
        /// Filled by SetupOnvifInternals from the media service. GetMediaProfiles, SetMediaProfile
        /// and the snapshot methods read it.
        /// </summary>
        public media.Profile[] DeviceProfiles { get; private set; }

        /// <summary>
        /// Chosen by SetMediaProfile. Its token addresses stream URI and PTZ calls, and its video
        /// source token addresses imaging calls.
        /// </summary>
        public media.Profile CurrentProfile { get; private set; }

        #region Onvif

        /// <summary>
        /// A temporary client first reads the camera clock so the offset to local UTC can be
        /// measured. The clients that are kept then get the credential together with that offset.
        /// Each service client is created only if the capabilities advertise its address, and
        /// profiles are read through the media client.
        /// </summary>
        private void SetupOnvifInternals()
        {
            logger.Trace("SetupOnvifInternals() BEGIN");
            var binding = CreateCustomBinding();
            var devcli = new deviceio.DeviceClient(binding, new EndpointAddress(MainUri));
            if (credential != null)
                devcli.ClientCredentials.UserName.UserName = credential.UserName;

            deviceio.SystemDateTime stm;
            try
            {
                // On failure the temporary client is closed or aborted before rethrowing; Connect
                // then closes the rest.
                stm = devcli.GetSystemDateAndTime();
            }
            catch
            {
                CloseOrAbort(devcli);
                throw;
            }
            var deviceTime = ParseSystemDateAndTime(stm);
            var localTime = DateTime.UtcNow;
            // deviceTime is UTC only when the camera reports UTCDateTime. Otherwise it is a
            // Local-kind value, which is converted to UTC before the difference is taken.
            var diff = deviceTime.ToUniversalTime() - localTime;
            logger.Debug("Device time: " + deviceTime + " local time: " + localTime + " time diff " + diff);

            // после set time потерять таймаут, сделать пересоздание контекста клиента
            devcli.Close();

            DeviceIOClient = new deviceio.DeviceClient(binding, new EndpointAddress(MainUri));

            DeviceIOClient.SetCredential(credential, diff);

            // запрос служебных адресов устройства
            logger.Trace("GetCapabilities(...)");
            // All categories are requested, so one reply carries every service address.
            DeviceIoCapabilities = DeviceIOClient.GetCapabilities(new[] { deviceio.CapabilityCategory.All });
            if (DeviceIoCapabilities == null)
                throw new InvalidOperationException("Device capabilities is null.");

            // установить адрес для сервиса media
            var mc = DeviceIoCapabilities.Media;
            // Same pattern for media, PTZ and imaging: a client is created only for a non-empty
            // XAddr, and only then is the matching capability flag set.
            if (mc != null)
            {
                var mediaaddr = mc.XAddr;
                if (!String.IsNullOrEmpty(mediaaddr))
                {
                    logger.Debug("Media addr: " + mediaaddr);
                    MediaClient = new media.MediaClient(binding, new EndpointAddress(mediaaddr));
                    MediaClient.SetCredential(credential, diff);
                    capabilities |= DeviceCapabilities.MediaStream;
                }
            }
            var pt = DeviceIoCapabilities.PTZ;
            if (pt != null)
            {
                var ptzaddr = pt.XAddr;
                if (!String.IsNullOrEmpty(ptzaddr))
                {
                    logger.Debug("PTZ addr: " + ptzaddr);
                    Ptz20Client = new ptz.PTZClient(binding, new EndpointAddress(ptzaddr));
                    Ptz20Client.SetCredential(credential, diff);
                    capabilities |= DeviceCapabilities.PtzTiltPanZoom;
                }
            }
            var img = DeviceIoCapabilities.Imaging;
            if (img != null)
            {
                var imageaddr = img.XAddr;
                if (!String.IsNullOrEmpty(imageaddr))
                {
                    logger.Debug("ImagingCap addr: " + imageaddr);                    
                    ImagingClient = new imaging.ImagingPortClient(binding, new EndpointAddress(imageaddr));
                    ImagingClient.SetCredential(credential, diff);
                    capabilities |= DeviceCapabilities.Imaging;
                }
            }

            logger.Trace("GetProfiles()");
            // GetProfiles is called on MediaClient unconditionally, so the device must advertise a
            // media address.
            DeviceProfiles = MediaClient.GetProfiles();


            logger.Trace("SetupOnvifInternals() END");
        }


        /// <summary>
        /// One binding serves every ONVIF client: SOAP 1.2 text in UTF-8 over HTTP with Digest
        /// authentication, no keep-alive, no proxy and streamed responses. Open and close time out
        /// after 3 s, send and receive after 1 min.
        /// </summary>
        private CustomBinding CreateCustomBinding()
        {
            HttpTransportBindingElement httpTransport = new HttpTransportBindingElement()
            {
                AuthenticationScheme = AuthenticationSchemes.Digest,
                KeepAliveEnabled = false,
                ProxyAddress = null,
                BypassProxyOnLocal = true,
                UseDefaultWebProxy = false,
                TransferMode = TransferMode.StreamedResponse,
            };
            TextMessageEncodingBindingElement ebe = new TextMessageEncodingBindingElement(MessageVersion.Soap12, Encoding.UTF8);
            var binding = new CustomBinding(ebe, httpTransport)
            {
                CloseTimeout = TimeSpan.FromSeconds(3),
                OpenTimeout = TimeSpan.FromSeconds(3),
                SendTimeout = TimeSpan.FromMinutes(1),
                ReceiveTimeout = TimeSpan.FromMinutes(1)
            };

            return binding;
        }


        /// <summary>
        /// Matches by token, not by name or index. A null profile selects the first one. Returns
        /// false when nothing matches or the list is empty.
        /// </summary>
        public bool SetMediaProfile(MediaProfile Profile)
        {
            if (Profile != null)
                CurrentProfile = DeviceProfiles.FirstOrDefault(profile => profile.token == Profile.Token);
            else
                CurrentProfile = DeviceProfiles.FirstOrDefault();

            return CurrentProfile != null;
        }

        /// <summary>
        /// Closes all four service clients; CloseOrAbort skips any that were never created.
        /// </summary>
        public void DisposeOnvifInternals()
        {
            CloseOrAbort(DeviceIOClient);
            CloseOrAbort(Ptz20Client);
            CloseOrAbort(ImagingClient);
            CloseOrAbort(MediaClient);
        }

        /// <summary>
        /// Closes a client unless it is faulted, logging any close error. Afterwards, anything not
        /// Closed is aborted, so faulted clients and failed closes still release their channel.
        /// </summary>
        private void CloseOrAbort(ICommunicationObject client)
        {
            if (client == null) return;
            try
            {
                if (client.State != CommunicationState.Faulted)
                    client.Close();
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            finally
            {
                if (client.State != CommunicationState.Closed)
                    client.Abort();
            }
        }

        /// <summary>
        /// Defaults to RTP unicast over RTSP for CurrentProfile. Returns null when the device
        /// answers without a URI.
        /// </summary>
        public string GetMediaStreamUri(media.StreamType streamType = media.StreamType.RTPUnicast, media.TransportProtocol protocol = media.TransportProtocol.RTSP)
        {
            if (MediaClient == null) throw new InvalidOperationException();

            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");

            string rtspUri = null;

            var ss = new media.StreamSetup { Stream = streamType, Transport = new media.Transport { Protocol = protocol } };

            var val = MediaClient.GetStreamUri(ss, CurrentProfile.token);
            if (val != null)
            {
                rtspUri = val.Uri;
                logger.Debug("StreamUri: {0}", val.Uri);
            }
            return rtspUri;
        }


        public AudioContext GetAudioCodecContext()
        {
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");
            return GetAudioCodecContext(CurrentProfile.AudioEncoderConfiguration);
        }

        /// <summary>
        /// G711 maps to A-law PCM, AAC to AAC, and anything else to NONE. ONVIF gives bitrate in
        /// kbit/s and sample rate in kHz, so 64 and 8 become 64000 and 8000. Channels and clock
        /// rate are fixed at 1 and 8000.
        /// </summary>
        public AudioContext GetAudioCodecContext(media.AudioEncoderConfiguration config)
        {
            AudioContext ctx = null;
            if (config != null)
            {
                var encoding = CodecId.NONE;
                if (config.Encoding == media.AudioEncoding.G711)
                    encoding = CodecId.PCM_ALAW;
                else if (config.Encoding == media.AudioEncoding.AAC)
                    encoding = CodecId.AAC;
                var bitrate = config.Bitrate * 1000;
                var samplerate = config.SampleRate * 1000;
                var channlels = 1;
                var clockrate = 8000;
                logger.Debug("Bitrate: {0} SampleRate: {1} Channels: {2}", bitrate, samplerate, channlels);

                ctx = new AudioContext() { CodecId = encoding, Channels = channlels, SampleRate = samplerate, Bitrate = bitrate, ClockRate = clockrate };
            }
            return ctx;
        }

        public VideoContext GetVideoCodecContext()
        {
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");
            return GetVideoCodecContext(CurrentProfile.VideoEncoderConfiguration);
        }

        /// <summary>
        /// H264 and MPEG4 take the GOP length from their sub-configuration, which must be present;
        /// JPEG and unknown encodings keep 1. Resolution and RateControl must be non-null. The
        /// clock rate is the fixed RTP video rate 90000.
        /// </summary>
        public VideoContext GetVideoCodecContext(media.VideoEncoderConfiguration config)
        {
            VideoContext ctx = null;
            if (config != null)
            {
                var encoding = CodecId.NONE;
                var govLength = 1;
                if (config.Encoding == media.VideoEncoding.H264)
                {
                    encoding = CodecId.H264;
                    govLength = config.H264.GovLength;
                }
                else if (config.Encoding == media.VideoEncoding.MPEG4)
                {
                    encoding = CodecId.MPEG4;
                    govLength = config.MPEG4.GovLength;
                }
                else if (config.Encoding == media.VideoEncoding.JPEG)
                {
                    encoding = CodecId.MJPEG;
                }
                var width = config.Resolution.Width;
                var height = config.Resolution.Height;
                var interval = config.RateControl.EncodingInterval;
                var fps = config.RateControl.FrameRateLimit;
                var bitrate = config.RateControl.BitrateLimit;

                var clockrate = 90000;
                logger.Debug("Codec: {0} {1}x{2} FPS: {3} {4}kb/s GOP: {5}", encoding, width, height, fps, bitrate, interval);
                ctx = new VideoContext() { CodecId = encoding, GovLength=govLength, Width = width, Height = height, Interval = interval, FrameRate = fps, Bitrate = bitrate, ClockRate = clockrate };
            }

            return ctx;
        }

        #endregion

        /// <summary>
        /// Immutable holder for identification strings; ToString joins model, hardware, firmware
        /// and serial with single spaces.
        /// </summary>
        public class DeviceInformation
        {
            public readonly string Firmware = string.Empty;
            public readonly string Serial = string.Empty;
            public readonly string Hardware = string.Empty;
            public readonly string Model = string.Empty;
            public DeviceInformation(string Model, string Hardware, string Firmware, string Serial)
            {
                this.Firmware = Firmware;
                this.Serial = Serial;
                this.Hardware = Hardware;
                this.Model = Model;
            }
            public override string ToString()
            {
                return string.Format("{0} {1} {2} {3}", Model, Hardware, Firmware, Serial);
            }
        }

        /// <summary>
        /// Выполнить команду
        /// </summary>
        /// <param name="command">Строка команды</param>
        /// <param name="parameters">Массив объектов, параметров команды</param>
        /// <returns>Сообщение об ошибке</returns>
        public override object ExecuteCommand(string command, object[] parameters = null)
        {
            object ret = null;
            // Query commands return their result directly; action commands and the two PTZ read
            // commands return null; unknown names return an error message. Parameters are unboxed
            // by position, so passing a double where a float is expected throws
            // InvalidCastException.
            switch(command)
            {
                case "ContinuousMove":
                    var x = (float)parameters[0];
                    var y = (float)parameters[1];
                    var z = (float)parameters[2];
                    // An optional fourth element overrides the move timeout; without it
                    // ContinuousMovePtz20 uses its default of "PT1S".
                    var t = parameters.ElementAtOrDefault(3) as String;

                    if(t==null)
                        ContinuousMovePtz20(x, y, z);
                    else
                        ContinuousMovePtz20(x, y, z, t);
                    break;

                case "StopMove":
                    var panTilt = (bool)parameters[0];
                    var zoom = (bool)parameters[1];
                    StopPtz20(panTilt, zoom);
                    break;
                case "GetDeviceInformation":
                    return GetDeviceInfo();
                case "GetImagingSettings":
                    return GetImagingSettings();
                case "GetOptions":
                    return GetImagingOptions();
                case "SetImagingSettings":
                    this.__SetImagingSettings(parameters[0]);
                    break;
                case "SetAutoFocus":
                    SetAutoFocus((bool)parameters[0]);
                    break;
                case "GetSystemDateAndTime":
                    return GetSystemDateAndTime();
                case "SetDateTime":
                    var ctime = (System.DateTime)parameters[0];
                    SetSystemDateAndTime(ctime);
                    break;
                case "SetDateTimefromNtp":
                    var ntpip = (string)parameters[0];
                    var utc = (string)parameters[1];
                    
                    SetSystemDateAndTimeNTP(ntpip, utc);                    
                    break;

                case "GetHostName":                    
                    return DeviceIOClient.GetHostname();

                case "GetPtzConfiguration":
                    GetPtzConfigurations();
                    break;
                case "GetPtzStatus":
                    GetPtzStatus(); 
                    break;
                case "GetPtzPosition":
                    return GetPtzPosition();
                case "GetScopes":
                    return GetScopes();

                case "GetEndpointReference":                    
                    return GetEndpointReference();
                    
                   

                case "GetServices":                    
                    return DeviceIOClient.GetServices(true);
                                        

                default:
                    ret = string.Format("Unknown execute command {0}", command);
                    logger.Warn(ret);
                    break;
            }
            return ret;
        }


        /// <summary>
        /// Returns an ExpandoObject. The manufacturer is the return value of GetDeviceInformation,
        /// and the other fields come from its out parameters in model, firmware, serial, hardware
        /// order.
        /// </summary>
        public dynamic GetDeviceInfo()
        {
            dynamic info = new System.Dynamic.ExpandoObject();

            string fw;
            string serial;
            string hw;
            string model;

            var name = this.DeviceIOClient.GetDeviceInformation(out model, out fw, out serial, out hw);

            info.Model = model; 
            info.Firmware = fw; 
            info.Serial = serial; 
            info.Hardware = hw; 
            info.Manufacturer = name;
            
            return info;
        }

        #region DeviceIO

        /// <summary>
        /// Reads only the UTC field, so it throws NullReferenceException when the camera reports
        /// only local time. The result has Unspecified kind and whole-second precision.
        /// </summary>
        public DateTime? GetSystemDateAndTime()
        {
            if (this.DeviceIOClient == null)
                throw new NullReferenceException("DeviceIOClient");

            var st = DeviceIOClient.GetSystemDateAndTime();
            var d = st.UTCDateTime.Date;
            var t = st.UTCDateTime.Time;
            return new DateTime(d.Year, d.Month, d.Day, t.Hour, t.Minute, t.Second);

        }

        /// <summary>
        /// Sends CurrentTime's components unchanged, whatever its Kind, labelled with the given
        /// zone string. The caller must pass a time matching that zone.
        /// </summary>
        public void SetSystemDateAndTime(DateTime CurrentTime, deviceio.SetDateTimeType Mode = deviceio.SetDateTimeType.Manual, bool DaylightSavings = false, string TimeZone = "UTC+0")
        {
            if (this.DeviceIOClient == null)
                throw new NullReferenceException("DeviceIOClient");

            var zone = new deviceio.TimeZone { TZ = TimeZone };
            var now = ConvertToDeviceIOTime(CurrentTime);

            DeviceIOClient.SetSystemDateAndTime(Mode, DaylightSavings, zone, now);
        }

        /// <summary>
        /// Configures a single IPv4 NTP server, then switches the clock to NTP mode with no manual
        /// time.
        /// </summary>
        public void SetSystemDateAndTimeNTP(string NtpServerIPAddress, string Utc)
        {
            if (this.DeviceIOClient == null)
                throw new NullReferenceException("DeviceIOClient");

            var zone = new deviceio.TimeZone { TZ = Utc };
            var ntp = new deviceio.NetworkHost { Type = deviceio.NetworkHostType.IPv4, IPv4Address = NtpServerIPAddress };

            this.DeviceIOClient.SetNTP(false, new deviceio.NetworkHost[] { ntp });
            this.DeviceIOClient.SetSystemDateAndTime(deviceio.SetDateTimeType.NTP, false, zone, null);
        }


        /// <summary>
        /// Returns the device's reply; the out array of reference elements is discarded.
        /// </summary>
        public string GetEndpointReference()
        {
            string macAddress = string.Empty;
            if (this.DeviceIOClient == null)
                throw new NullReferenceException("DeviceIOClient");

            System.Xml.XmlElement[] refernce;
            return (this.DeviceIOClient.GetEndpointReference(out refernce));
        }


        public IEnumerable<string> GetScopes()
        {
            if (this.DeviceIOClient == null)
                throw new NullReferenceException("DeviceIOClient");

            var scopes = this.DeviceIOClient.GetScopes();

            // The projection is lazy, but the SOAP call has already completed at this point.
            return scopes.Select(s => s.ScopeItem);
        }

        #endregion

        #region Ptz

        /// <summary>
        /// X and Y set the pan/tilt speed and Z the zoom speed. Timeout is an ISO 8601 duration, so
        /// "PT1S" stops the move after one second unless it is renewed.
        /// </summary>
        public void ContinuousMovePtz20(float X, float Y, float Z, string Timeout = "PT1S")
        {
            if (Ptz20Client == null)
                throw new InvalidOperationException("PTZ control not supporded.");
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");

            var pt = new ptz.Vector2D { x = X, y = Y };
            var z = new ptz.Vector1D { x = Z };
            var speed = new ptz.PTZSpeed { PanTilt = pt, Zoom = z };

            this.Ptz20Client.ContinuousMove(this.CurrentProfile.token, speed, Timeout);
        }

        public void StopPtz20(bool PanTilt, bool Zoom)
        {
            if (Ptz20Client == null)
                throw new InvalidOperationException("PTZ control not supporded.");
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");

            this.Ptz20Client.Stop(this.CurrentProfile.token, PanTilt, Zoom);
        }

        /// <summary>
        /// Missing values stay NaN. If the camera reports only zoom 0.3, the result is (NaN, NaN,
        /// 0.3); if it reports no position at all, every value is NaN.
        /// </summary>
        public Tuple<float, float, float> GetPtzPosition()
        {
            if (Ptz20Client == null)
                throw new InvalidOperationException("PTZ control not supporded.");
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");

            var x = float.NaN;
            var y = float.NaN;
            var z = float.NaN;
            var val = this.Ptz20Client.GetStatus(this.CurrentProfile.token);
            
            //no ptz position     
            if (val == null || val.Position == null)
                return new Tuple<float, float, float>(x, y, z);


            var zoom = val.Position.Zoom;
            if (zoom != null)
            {
                z = zoom.x;
            }
            var pt = val.Position.PanTilt;
            if (pt != null)
            {
                x = pt.x;
                y = pt.y;
            }
            return new Tuple<float, float, float>(x, y, z);
        }

        public void GetPtzStatus()
        {
            if (Ptz20Client == null)
                throw new InvalidOperationException("PTZ control not supporded.");
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");

            var val = this.Ptz20Client.GetStatus(this.CurrentProfile.token);
            if (val != null)
            {
                var Position = val.Position;
                var moveStatus = val.MoveStatus;
            }
        }

        #endregion

        #region Media

        /// <summary>
        /// Falls back to the first profile when none is selected. Returns null without a media
        /// client or without any profile.
        /// </summary>
        public media.MediaUri GetSnapshotUri()
        {
            if (this.MediaClient == null || DeviceProfiles == null)
                return null;
            var profile = CurrentProfile ?? DeviceProfiles.FirstOrDefault();
            if (profile == null)
                return null;
            var snapshot = MediaClient.GetSnapshotUri(profile.token);

            return snapshot;
        }

        /// <summary>
        /// Uses the Connect credential. The decoded image is copied into a new Bitmap because GDI+
        /// needs the source stream alive for a stream-backed Bitmap, and this stream is disposed on
        /// return.
        /// </summary>
        public Bitmap GetSnapshotFromUri(string uri)
        {
            WebRequest snapshotRequest = WebRequest.Create(uri);
            snapshotRequest.Credentials = credential;
            var res = snapshotRequest.GetResponse();

            using (var stream = res.GetResponseStream())
            {
                if (stream != null)
                {
                    Bitmap myImage;
                    using (var decoded = new Bitmap(stream))
                    {
                        myImage = new Bitmap(decoded);
                    }
                    stream.Close();
                    return myImage;
                }
            }
            return null;
        }

        /// <summary>
        /// GetSnapshotUri must return a value; a null result makes this throw
        /// NullReferenceException.
        /// </summary>
        public Bitmap GetSnapshot()
        {
            var snapshot = GetSnapshotUri();
            var bitmap = GetSnapshotFromUri(snapshot.Uri);
            return bitmap;
        }

        /// <summary>
        /// Asks the device for a synchronization point on the selected profile, or on the first
        /// profile when none is selected.
        /// </summary>
        public void SetSyncPoint()
        {
            if (this.MediaClient == null || DeviceProfiles == null)
                return;
            var profile = CurrentProfile ?? DeviceProfiles.FirstOrDefault();
            MediaClient.SetSynchronizationPoint(profile.token);
        }

        #endregion


        #region PTZ Move

        public void GetPtzConfigurations()
        {
            if (Ptz20Client == null)
                throw new InvalidOperationException("PTZ control not supporded.");

            var val = Ptz20Client.GetConfigurations();

            if (val != null && val.Any())
            {
                foreach (var conf in val)
                {
                    //zoom position limit
                    var zoomLimits = conf.ZoomLimits;
                    if (zoomLimits != null)
                    {

                        var uri = zoomLimits.Range.URI;
                        var range = zoomLimits.Range.XRange;


                    }
                    //pan tilt limits
                    var panTiltLimits = conf.PanTiltLimits;
                    if (panTiltLimits != null)
                    {
                        var range = panTiltLimits.Range;

                        var uri = range.URI;
                        var xrange = range.XRange;
                        var yrange = range.YRange;
                    }

                }
            }
        }


        #endregion

        #region DeviceIO methods

        /// <summary>
        /// Returns the message the device sends back for the reboot request.
        /// </summary>
        public string Reboot()
        {
            if (this.DeviceIOClient == null)
                throw new NullReferenceException("DeviceIOClient");
            var desc = DeviceIOClient.SystemReboot();
            return desc;
        }


        /// <summary>
        /// Prefers the UTC field and falls back to local time, tagging the Kind so ToUniversalTime
        /// converts only local values. Precision is whole seconds.
        /// </summary>
        private DateTime ParseSystemDateAndTime(deviceio.SystemDateTime systemDateTime)
        {
            var utc = false;
            deviceio.DateTime dt = null;
            if (systemDateTime.UTCDateTime != null)
            {
                utc = true;
                dt = systemDateTime.UTCDateTime;
            }
            else
            {
                utc = false;
                dt = systemDateTime.LocalDateTime;
            }

            var systemtime = new System.DateTime(dt.Date.Year, dt.Date.Month, dt.Date.Day, dt.Time.Hour, dt.Time.Minute, dt.Time.Second,
                utc ? DateTimeKind.Utc : DateTimeKind.Local);
            return systemtime;
        }

        /// <summary>
        /// Copies calendar fields only; Kind is ignored and milliseconds are dropped.
        /// </summary>
        private deviceio.DateTime ConvertToDeviceIOTime(DateTime SystemDateTime)
        {
            var ddate = new deviceio.Date
            {
                Year = SystemDateTime.Date.Year,
                Month = SystemDateTime.Date.Month,
                Day = SystemDateTime.Date.Day
            };
            var dtime = new deviceio.Time
            {
                Hour = SystemDateTime.Hour,
                Minute = SystemDateTime.Minute,
                Second = SystemDateTime.Second
            };
            var dt = new deviceio.DateTime
            {
                Date = ddate,
                Time = dtime
            };
            return dt;
        }

        #endregion

        #region Imaging


        /// <summary>
        /// Serializes the settings with XmlSerializer into memory, then parses the text back as an
        /// XElement.
        /// </summary>
        public XElement GetXmlImagingSettings()
        {
            if (this.ImagingClient == null)
                throw new InvalidOperationException("Imaging control not supporded.");
            var settings = ImagingClient.GetImagingSettings(this.CurrentProfile.VideoSourceConfiguration.SourceToken);
        
            using (var memory = new MemoryStream())
            {
                using (TextWriter sw = new StreamWriter(memory))
                {
                    XmlSerializer serializer = new XmlSerializer(settings.GetType());
                    serializer.Serialize(sw, settings);
                    var str =Encoding.ASCII.GetString(memory.ToArray());
                    var xml = XElement.Parse(str);
                    return xml;
                }
            }
        }

        public imaging.ImagingSettings20 GetImagingSettings()
        {
            if (this.ImagingClient == null)
                throw new InvalidOperationException("Imaging control not supporded.");
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");
            // Imaging is addressed by the video source token of the current profile, not by the
            // profile token.
            var settings = ImagingClient.GetImagingSettings(this.CurrentProfile.VideoSourceConfiguration.SourceToken);
                      
            return settings;
        }

        public imaging.ImagingOptions20 GetImagingOptions()
        {
            if (this.ImagingClient == null)
                throw new InvalidOperationException("Imaging control not supporded.");
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");

            var options = ImagingClient.GetOptions(this.CurrentProfile.VideoSourceConfiguration.SourceToken);
            return options;
        }

        /// <summary>
        /// Input that is not ImagingSettings20 is ignored without error. Otherwise the settings are
        /// applied with persistence forced on.
        /// </summary>
        internal void __SetImagingSettings(object settings)
        {
            if (this.ImagingClient == null)
                throw new InvalidOperationException("Imaging control not supporded.");
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");

            var val = settings as imaging.ImagingSettings20;
            if (val != null)
            {
                ImagingClient.SetImagingSettings(this.CurrentProfile.VideoSourceConfiguration.SourceToken, val, true);
            }
        }

        public void SetImagingSettings(float contrast)
        {
            if (this.ImagingClient == null)
                throw new InvalidOperationException("Imaging control not supporded.");
            if (this.CurrentProfile == null)
                throw new NullReferenceException("CurrentMediaProfile");

            // Only Contrast is filled in; the other members of the settings object keep their
            // defaults.
            var val = new imaging.ImagingSettings20 { Contrast = contrast };

            ImagingClient.SetImagingSettings(this.CurrentProfile.VideoSourceConfiguration.SourceToken, val, true);
        }
        public void SetAutoFocus(bool autoMode = true)
        {
        }


        #endregion

        #region Extend

        private DeviceInformation CreateDeviceInfo()
        {
            var model = string.Empty;
            var firmwareVersion = string.Empty;
            var serialNumber = string.Empty;
            var hardwareId = string.Empty;
            var manufacturer = string.Empty;

            DeviceIOClient.GetDeviceInformation(out hardwareId, out model, out firmwareVersion, out serialNumber);

            return new DeviceInformation(hardwareId, serialNumber, model, firmwareVersion);
        }

        #endregion

        #region WsDiscovery

        /// <summary>
        /// Service clients created by SetupOnvifInternals; each stays null when its address is not
        /// advertised. The methods that use one check for null first and throw.
        /// </summary>
        private MediaLibraryContracts.deviceio.DeviceClient DeviceIOClient;
        private ptz.PTZClient Ptz20Client;
        private media.MediaClient MediaClient;
        private imaging.ImagingPortClient ImagingClient;
        private deviceio.Capabilities1 DeviceIoCapabilities;
        #endregion
    }
}
