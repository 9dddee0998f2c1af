using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using System.Linq;
using Ralvidor.EEG9.Protection;
using Ralvidor.Hardware;
using System.Threading.Tasks;
using MediaLibraryContracts;


namespace Ralvidor.EEG9
{
    class MediaManager
    {
        /// <summary>
        /// Item held in FrameQueue; FrameQueueCallBack reads only IntervalExpandedOffset, and
        /// SyncMediaTimeController always enqueues 0 as the index.
        /// </summary>
        private struct FrameElement
        {
            public readonly int IntervalIndex;
            public readonly long IntervalExpandedOffset;

            public FrameElement(int IntervalIndex, long IntervalExpandedOffset)
            {
                this.IntervalIndex = IntervalIndex;
                this.IntervalExpandedOffset = IntervalExpandedOffset;
            }
        }

        bool DebugMode = false;
       
        protected bool _SilentMode = false;
        public bool SilentMode { get { return (_SilentMode); } set {_SilentMode = value; } }
        /// <summary>
        /// True only while the shared media core reports MediaErrorState.OK.
        /// </summary>
        public bool ControlsAvailable { get {return (MediaCore.ErrorState == MediaErrorState.OK); } }

        /// <summary>
        /// BreakRecording walks media indices from 0 to TrackCount-1, which lines up with the two
        /// fullscreen slots and the two ContentType media windows.
        /// </summary>
        public const int TrackCount = 2;

        // ---

        EEGWindow eegwindow;
        
// Components
        
        public DocumentForm ParentDocForm { get; private set; }

        public FrameRegionManager FrameRegionMan;


// Capture
        public List<MediaCaptureController> CaptureControllerList;

// Playback
        private const int TargetPlaybackControllerCount = 4;

        /// <summary>
        /// Lock taken by CreateMediaPlaybackController so that evicting an old controller and
        /// adding a new one happen as one step.
        /// </summary>
        private object playbackcontrolleroperations = new object();
        /// <summary>
        /// Starts in Pause, so the first TogglePlaybackCommand takes the Pause-to-Play branch.
        /// </summary>
        private MediaPlaybackState _playbackState = MediaPlaybackState.Pause;
        /// <summary>
        /// -1 makes GetTrackOffsetCut search every windowed track without auto-rewind;
        /// Int32.MaxValue (set by MoveDelta) also searches all tracks but goes through the
        /// auto-rewind path, and CheckContainerStates_ counts it as matching any container; any
        /// other value selects a single track.
        /// </summary>
        private int TargetPlayBackTrackID = -1;
        /// <summary>
        /// Filled from TargetPlayBackTrackID when playback is suspended and copied back on Resume,
        /// so a resumed playback follows the same track again.
        /// </summary>
        protected int SuspendedPlaybackTrackID = -10000;
        
        /// <summary>
        /// While true, the all-tracks search in GetTrackOffsetCut_ skips tracks that have no
        /// registered VideoContainer.
        /// </summary>
        private bool WindowedTrackOnly = true;

        private List<MediaPlaybackController> PlaybackControllerList;
        public MediaTimeController TimeController;

        /// <summary>
        /// Expanded offset of the last completed synchronous sync; an unforced sync to the same
        /// offset is skipped. Int64.MaxValue means none has been done yet.
        /// </summary>
        private long LastEnsuringOffset = Int64.MaxValue;
        /// <summary>
        /// Expanded offset of the synchronous sync that is running now, or Int64.MaxValue when none
        /// is. While it is set, a repeat request for the same offset returns at once and any other
        /// offset is queued.
        /// </summary>
        private long EnsuringOffset = Int64.MaxValue;


        public MediaPlaybackState PlaybackState { get { return (_playbackState); } }
        public bool AllowNonWindowedTracks { get { return (!WindowedTrackOnly); } }

// Flow
        public bool InBroadcast;

        /// <summary>
        /// Set when Play is suspended and cleared on Resume or by TogglePlaybackCommand; a Resume
        /// request does nothing unless this flag is set.
        /// </summary>
        protected bool Suspended;
        /// <summary>
        /// When false, SyncMediaTimeController forces AsyncMode.Off, so every sync runs on the
        /// calling thread.
        /// </summary>
        private bool AsyncEnabled = true;

        internal MediaManager(DocumentForm ParentDocForm)
        {
            this.ParentDocForm = ParentDocForm;
            // No session is bound yet; Create builds only the session-independent parts.
            Create();
        }

        private void Create()
        {
            FrameRegionMan = new FrameRegionManager();
            // DoCheckPoint is handed to the time controller as its checkpoint callback, and that
            // callback is where playback stops at the end of the media range.
            TimeController = new MediaTimeController(this, DoCheckPoint);
            // The frame queue exists for the manager's whole lifetime, so SyncMediaTimeController
            // can call FrameQueue without a null check until Destroy runs.
            CreateQueueTask();
        }

        internal void Destroy()
        {
            // Containers go first so their transmissions are terminated while the time controller
            // and frame queue still exist; each part is then nulled, so a second Destroy call
            // skips it.
            DestroyMediaContainers(true);

            if (FrameRegionMan != null)
            {
                FrameRegionMan.Destroy();
                FrameRegionMan = null;
            }
            if (TimeController != null)
            {
                TimeController.Destroy();
                TimeController = null;
            }
            DestroyQueueTask();
        }

        /// <summary>
        /// Only the time controller is started here; capture and playback controllers are created
        /// on demand later.
        /// </summary>
        private void StartServices()
        {
            if (TimeController != null)
            {
                TimeController.Start();
            }

        }

        /// <summary>
        /// Stops every capture and playback controller and drops both lists; the lists are rebuilt
        /// lazily by the Create/Add methods.
        /// </summary>
        private void StopServices()
        {
            DestroyAllCaptureControllers();
            DestroyAllPlaybackControllers();
            if (TimeController != null)
            {
                TimeController.Stop();
            }
        }
        
        private void DestroyAllCaptureControllers()
        {
            if (CaptureControllerList != null)
            {
                foreach (MediaCaptureController ctr in CaptureControllerList)
                {
                    // true is passed for every controller when the whole list is torn down.
                    ctr.StopMediaTransmission(true);
                }
                CaptureControllerList.Clear();
                CaptureControllerList = null;
            }
        }

        private void DestroyAllPlaybackControllers()
        {
            if (PlaybackControllerList != null)
            {
                foreach (MediaPlaybackController ctr in PlaybackControllerList)
                {
                    ctr.StopMediaTransmission(true);
                }
                PlaybackControllerList.Clear();
                PlaybackControllerList = null;
            }
        }

        internal EEGWindow EegWindow
        {
            get
            {
                return (eegwindow);
            }
        }

        public Session BoundSession { get; private set; }

        public SynchronizationContext SyncContext { get; private set; }

        /// <summary>
        /// Binds only a live recording session: a null window, a window without a session, and
        /// review or components sessions are ignored, leaving any earlier binding in place.
        /// </summary>
        internal void LinkSession(EEGWindow eegwindow_)
        {
            if (eegwindow_ == null)
            {
                return;
            }
            Session se = eegwindow_.GetBoundSession();
            if (se == null)
            {
                return;
            }
            if (se.IsReview || se.IsComponents)
            {
                return;
            }
            BoundSession = se;
            // PlaybackStatus must exist before UpdateTracks, which writes its start time.
            if (BoundSession.Parameters.PlaybackStatus == null)
            {
                BoundSession.Parameters.PlaybackStatus = new MediaPlaybackStatus();
            }
            eegwindow = eegwindow_;
            // Captured from the calling thread; SwitchScroll, SetPlaybackState and the error
            // handlers Send or Post to this context later.
            SyncContext = SynchronizationContext.Current;
            UpdateTracks(false,true);
            StartServices();
        }

        /// <summary>
        /// Acts only when the given session is the bound one, so a stale unlink from another
        /// session leaves the current binding intact.
        /// </summary>
        public void UnlinkSession(Session session)
        {
            if (BoundSession == null)
            {
                return;
            }
            if (BoundSession != session)
            {
                return;
            }
            StopServices();
            BoundSession = null;
            eegwindow = null;
        }

        /// <summary>
        /// Resets the playback start time to the session's global recording start before the
        /// depository rebuilds tracks; later millisecond positions are measured from that start
        /// time.
        /// </summary>
        public void UpdateTracks(bool RecalculateOffsets, bool ValidateBounds)
        {
            if (BoundSession == null)
            {
                return;
            }
            DateTime GlobalStartTime = BoundSession.Info.GlobalRecStartDateTime;

            BoundSession.Parameters.PlaybackStatus.SetStartTime(GlobalStartTime);
            BoundSession.Depository.UpdateMediaTracks(RecalculateOffsets, ValidateBounds);
        }

        public void UpdateScrollMapping()
        {
            if (containerList != null)
            {
                foreach (VideoContainer videoCon in containerList)
                {
                    videoCon.UpdateScrollMapping();
                }
            }
        }

        // CaptureControllers

        public MediaCaptureController CreateMediaCaptureController(MediaDeviceDescription Description, int TrackID)
        {
            if (CaptureControllerList == null)
            {
                CaptureControllerList = new List<MediaCaptureController>();
            }
            MediaDeviceDescription descr = Description.Clone() as MediaDeviceDescription;
            MediaCaptureController ctr = new MediaCaptureController(this,descr);
            ctr.TargetTrackID = TrackID;
            CaptureControllerList.Add(ctr);
            return (ctr);
        }

        /// <summary>
        /// A match needs both the device InstanceID and the target track; Refresh regenerates
        /// InstanceID, after which older descriptions no longer match.
        /// </summary>
        public MediaCaptureController GetMediaCaptureController(MediaDeviceDescription Description, int TargetTrackID)
        {
            if (CaptureControllerList == null)
            {
                return (null);
            }
            if (Description == null)
            {
                return (null);
            }
            foreach (MediaCaptureController ctr in CaptureControllerList)
            {
                if (ctr.Description.InstanceID == Description.InstanceID && ctr.TargetTrackID == TargetTrackID)
                {
                    return (ctr);
                }
            }
            return (null);
        }

        public MediaCaptureController GetMediaCaptureControllerByIndex(int Index)
        {
            if (CaptureControllerList == null)
            {
                return (null);
            }
            // Out-of-range indexes, including negatives, give null instead of throwing.
            if (Index >= 0 && Index < CaptureControllerList.Count)
            {
                return (CaptureControllerList[Index]);
            }
            return (null);
        }

        public MediaCaptureController GetMediaCaptureControllerByTrackID(int TrackID)
        {
            if (CaptureControllerList == null)
            {
                return (null);
            }
            foreach (MediaCaptureController ctr in CaptureControllerList)
            {
                if (ctr.TargetTrackID == TrackID)
                {
                    return (ctr);
                }
            }
            return (null);
        }
       
        // Record command

        public RecordCommand GetRequiredRecordCommand(int MediaIndex, bool UserAction)
        {
            bool SyncMode = Config.Data.MediaPar.GetRecordSyncMode(MediaIndex);
            RecordCommand rec = RecordCommand.DoesNotMatter;
            if (BoundSession != null)
            {
                if (BoundSession.Parameters.Inputing)
                {
                    if ((BoundSession.SharedParameters.Recording) && (SyncMode))
                    {
                        rec = RecordCommand.On;
                    }
                    else
                    {
                        if (UserAction)
                        {
                            rec = RecordCommand.Off;
                        }
                        else
                        {
                            rec = RecordCommand.Interrupt;
                        }
                    }
                }
                else
                {
                    rec = RecordCommand.Interrupt;
                }
            }
            else
            {
                rec = RecordCommand.Interrupt;
            }
            return (rec);
        }

        /// <summary>
        /// Returns true only when the window at MediaIndex has a capture controller to take the
        /// command; the command is queued with run state None and 0 as the delay argument.
        /// </summary>
        private bool EnqueueRecordCommand(int MediaIndex, RecordCommand rec)
        {
            bool BackgroundProcessHappend = false;
            // Get VideoCon 
            VideoContainer videoCon = GetRegisteredVideoContainer(MediaIndex);
            if (videoCon != null && videoCon.CaptureController != null)
            {
                videoCon.CaptureController.EnqueueMediaState(MediaControllerRunState.None, rec, 0, false);
                BackgroundProcessHappend = true;
            }
            return (BackgroundProcessHappend);
        }

        // Ask user toggle record capsillated
        public bool SwitchUserRecordModeCommand(int MediaIndex)
        {
            bool SyncMode = Config.Data.MediaPar.GetRecordSyncMode(MediaIndex);
            SyncMode = SyncMode ? false : true;
            Config.Data.MediaPar.SetRecordSyncMode(MediaIndex, SyncMode);
            RecordCommand rec = GetRequiredRecordCommand(MediaIndex, true);
            
            bool BackgroundProcessHappend = EnqueueRecordCommand(MediaIndex, rec);

            return (BackgroundProcessHappend);
        }

        // Main polling
        public bool DeviceControllerStateChanged(bool InputStateChanged, bool RecordStateChanged)
        {
            if (BoundSession == null)
            {
                return (false);
            }

            // When input has just stopped, each capture controller is waited on until it leaves
            // every record-related stage, so the track rebuild and offset recalculation that
            // follow see finished segments.
            if (InputStateChanged && BoundSession.Parameters.Inputing == false)
            {
                if (CaptureControllerList != null)
                {
                    foreach (MediaCaptureController capCtr in CaptureControllerList)
                    {
                        capCtr.WaitForStableRecordingStage(RecordingStage.NotInRecordRelatedState);
                    }
                }

                bool ValidateBounds = true;
                BoundSession.Depository.UpdateMediaTracks(false, ValidateBounds);
                BoundSession.RecalculateOffsets();
            }

            ReinitAll(false, true);

            return (true);

        }

        // Segments
        public MediaSegment CreateMediaSegment(MediaDeviceDescription Description, int TrackID)
        {
            if (BoundSession == null)
            {
                return (null);
            }

            if (BoundSession.Depository.MediaInfo == null)
            {
                BoundSession.Depository.MediaInfo = new MediaInformation();
            }
            string DeviceID = null;
            if (Description != null)
            {
                DeviceID = BoundSession.Depository.MediaInfo.GetMediaDeviceParametersDeviceID(Description);
            }
            // Falls back to the literal device ID "None" when no description is given or the
            // depository has no ID for it.
            if (DeviceID == null)
            {
                DeviceID = "None";
            }
            MediaSegment seg = BoundSession.Depository.CreateMediaSegment(MediaSegmentType.VideoInput,DeviceID, TrackID);
            if (seg != null)
            {
                // The new segment is returned in the Canceled record state with Inputing set.
                seg.RecState = SegmentRecordState.Canceled;
                seg.Inputing = true;
                seg.ExpandedInputOffsetStart = 11;
                seg.ExpandedInputOffsetStop = 19;
                seg.ExpandedOffsetStart = 13;
                seg.ExpandedOffsetStop = 16;
            }
            return (seg);
        }

        // playback controllersphones
        
        private void FreeUnusedMediaPlayBackController(double TimeMillisecondsShift)
        {
            if (PlaybackControllerList == null)
            {
                return;
            }

            if (PlaybackControllerList.Count < TargetPlaybackControllerCount)
            {
                return;
            }

            // delete first unused controller and then gc.collect
            double DeltaMaximum = 0.0;
            double ChoosenShift = -1;

            foreach (MediaPlaybackController ctr in PlaybackControllerList)
            {
                double delta = Math.Abs(ctr.TimeMillisecondsShift - TimeMillisecondsShift);
                if (delta > DeltaMaximum)
                {
                    DeltaMaximum = delta;
                    ChoosenShift = ctr.TimeMillisecondsShift;
                }
            }
            // ChoosenShift stays at its -1 sentinel when every delta is zero, and then nothing is
            // removed.
            if (ChoosenShift != -1)
            {
                MediaPlaybackController deletedCtr = null;
                // Several controllers may share the chosen shift; only the first one found is
                // removed.
                foreach (MediaPlaybackController ctr in PlaybackControllerList)
                {
                    if (ctr.TimeMillisecondsShift == ChoosenShift)
                    {
                        deletedCtr = ctr;
                        break;
                    }
                }

                if (deletedCtr != null)
                {
                    deletedCtr.StopMediaTransmission(true);
                    PlaybackControllerList.Remove(deletedCtr);
                }
            }
            // Runs whenever the size threshold was reached, whether or not a controller was
            // removed.
            GC.Collect();
        }

        public MediaPlaybackController CreateMediaPlaybackController(string FileName, double TimeMillisecondsShift, MediaDeviceParameters DeviceParameters)
        {
            MediaPlaybackController ctr = null;

            // Eviction runs before the new controller is added, so the newcomer can never be the
            // one evicted.
            lock (playbackcontrolleroperations)
            {
                FreeUnusedMediaPlayBackController(TimeMillisecondsShift);
                ctr = new MediaPlaybackController(this, FileName, TimeMillisecondsShift, DeviceParameters);
                AddMediaPlaybackController(ctr);
            }
            
            return (ctr);
        }

        private void AddMediaPlaybackController(MediaPlaybackController ctr)
        {
            if (ctr == null)
            {
                return;
            }
            if (PlaybackControllerList == null)
            {
                PlaybackControllerList = new List<MediaPlaybackController>();
            }
            PlaybackControllerList.Add(ctr);
        }

        /// <summary>
        /// Reuses a controller only when both file name and shift match exactly; DeviceParameters
        /// plays no part in the match and is used only when a new controller is created.
        /// </summary>
        public MediaPlaybackController GetMediaPlaybackController(string FileName, double TimeMillisecondsShift, MediaDeviceParameters DeviceParameters)
        {
            if (PlaybackControllerList != null)
            {
                foreach (MediaPlaybackController ctr in PlaybackControllerList)
                {
                    if (ctr.FileName == FileName && ctr.TimeMillisecondsShift == TimeMillisecondsShift)
                    {
                        return (ctr);
                    }
                }
            }
            MediaPlaybackController result = CreateMediaPlaybackController(FileName, TimeMillisecondsShift, DeviceParameters);
            return (result);
        }

        private void ShowPlaybackControllers()
        {
            foreach (MediaPlaybackController ctr in PlaybackControllerList)
            {
            }
        }

        public void AddPlaybackSegment(IMediaSegment SegmentPlayer)
        {
            TimeController.AddSegment(SegmentPlayer);
        }

        public void RemovePlaybackSegment(IMediaSegment SegmentPlayer)
        {
            TimeController.RemoveSegment(SegmentPlayer);
        }

        //-----------------------
        // Playback
        //-----------------------
        public bool Playing
        {
            get
            {
                return ((_playbackState == MediaPlaybackState.Play) ||
                        (_playbackState == MediaPlaybackState.SwitchToPlay) ||
                        (_playbackState == MediaPlaybackState.Suspend)
                        );
            }
        }

        /// <summary>
        /// Time-controller checkpoint. It marks the status invalid, moves the current offsets to
        /// the stored targets, and pauses playback if the expanded maximum is reached or no further
        /// playable interval is found. It returns false in every case.
        /// </summary>
        private bool DoCheckPoint()
        {
            bool termination = false;

            BoundSession.Parameters.PlaybackStatus.Valid = false;
            BoundSession.Parameters.PlaybackStatus.SetCurrentMediaOffsets(BoundSession.Parameters.PlaybackStatus.TargetExpandedOffset, BoundSession.Parameters.PlaybackStatus.TargetCollapsedOffset);
            // The end test is an exact equality against LockedTotalExpandedSampleCountMax.
            if (BoundSession.Parameters.PlaybackStatus.CurrentMediaExpandedOffset == BoundSession.Parameters.LockedTotalExpandedSampleCountMax)
            {
                termination = true;
            }
            if (!termination)
            {
                bool conditions = DetectPlaybackConditions(BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset, OffsetCutSearchDirection.Forward);

                if (!conditions)
                {
                    termination = true;
                }
            }
            if (termination)
            {
                TerminatePlayback();
            }
            return (false);
        }

        //broadcast
        public event MediaBroadcastEventHandler EventMediaBroadcast;


        /// <summary>
        /// Converts the collapsed offset to expanded through the exclude-interval list. The sync is
        /// requested with AsyncMode.On and Forced equal to Instant, so an instant jump clears
        /// pending frames before queueing the new one. The status offsets are updated straight
        /// away, without waiting for the queued frame.
        /// </summary>
        private long SetInstantPosition(long CollapsedOffset, bool Instant)
        {
            if (BoundSession == null)
            {
                return (0);
            }
            // Returns 0 when no session is bound; otherwise it echoes the collapsed offset it was
            // given.
            long expanded = BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(CollapsedOffset, false);

            bool Forced = Instant;
            AsyncMode mode = Instant ? AsyncMode.ForcedOn : AsyncMode.Off;
            mode = AsyncMode.On;
            SyncMediaTimeController(expanded, CollapsedOffset, mode, Forced);

            BoundSession.Parameters.PlaybackStatus.SetCurrentMediaOffsets(expanded, CollapsedOffset);
            return (CollapsedOffset);
        }

        private void DoInstantBroadcastAction(long CollapsedOffset, MediaPlaybackState InState, MediaPlaybackState OutState, bool Instant)
        {
            try
            {
                // Global offset updates from the time controller stay off for the whole
                // state-change-and-jump sequence; the finally block turns them back on even if a
                // step throws.
                TimeController.UpdateMediaGlobalOffsetsEnabled = false;
                // MediaPlaybackState.None means that side of the action is skipped.
                if (InState != MediaPlaybackState.None)
                {
                    SetPlaybackState(InState, true, -1);
                }

                SetInstantPosition(CollapsedOffset, Instant);

                if (OutState != MediaPlaybackState.None)
                {
                    SetPlaybackState(OutState, true, -1);
                }
            }
            finally
            {
                TimeController.UpdateMediaGlobalOffsetsEnabled = true;
            }
        }

        /// <summary>
        /// Reacts to position broadcasts from other views according to the current playback state.
        /// </summary>
        public void OnMediaBroadcast(object sender, MediaBroadcastEventArgs e)
        {
            if (BoundSession == null)
            {
                return;
            }
            if (BoundSession.Parameters.PlaybackStatus == null)
            {
                return;
            }
            string time = DateTime.Now.ToDetailedTimeString(false);

            // InBroadcast stops re-entry: state changes made here can raise further broadcasts,
            // and those are ignored until the finally block clears the flag.
            if (InBroadcast)
            {
                return;
            }
            try
            {
                InBroadcast = true;
                switch (_playbackState)
                {
                    case MediaPlaybackState.Play:
                        // While playing, a continuous time change suspends and jumps without
                        // resuming (it resumes later on a TimeChanged broadcast), whereas a
                        // segment-bound interception suspends, jumps and resumes at once.
                        if (e.BroadcastMode == MediaBroadcastMode.ContinuousTimeChanged)
                        {
                            DoInstantBroadcastAction(e.CollapsedOffset, MediaPlaybackState.Suspend, MediaPlaybackState.None, true);
                        }
                        else if (e.BroadcastMode == MediaBroadcastMode.ForwardSegmentBoundIntercepted)
                        {
                            DoInstantBroadcastAction(e.CollapsedOffset, MediaPlaybackState.Suspend, MediaPlaybackState.Resume, true);
                        }
                        break;

                    case MediaPlaybackState.Suspend:
                    case MediaPlaybackState.Pause:
                    case MediaPlaybackState.Unknown:
                        
                        // A plain TimeChanged in a paused state resumes only when the pause came
                        // from a suspend; a manual Pause is not overridden.
                        if (e.BroadcastMode == MediaBroadcastMode.TimeChanged)
                        {
                            if (Suspended)
                            {
                                DoInstantBroadcastAction(e.CollapsedOffset, MediaPlaybackState.None, MediaPlaybackState.Resume, true);
                            }
                        }
                        else if (e.BroadcastMode == MediaBroadcastMode.ForwardSegmentBoundIntercepted ||
                                 e.BroadcastMode == MediaBroadcastMode.SyncTimeChanged)
                        {
                            // Segment-bound and sync broadcasts reposition without changing state
                            // and with Forced false, so frames already queued are kept.
                            DoInstantBroadcastAction(e.CollapsedOffset, MediaPlaybackState.None, MediaPlaybackState.None, false);
                        }
                        break;

                    case MediaPlaybackState.Resume:
                        break;
                    case MediaPlaybackState.SwitchToPlay:
                        break;
                    case MediaPlaybackState.SwitchToPause:
                        break;
                    case MediaPlaybackState.SwitchToSuspend:
                        break;
                    case MediaPlaybackState.SwitchToResume:
                        break;
                }
            }
            finally
            {
                InBroadcast = false;
            }
        }

        //-----------------------

        private void SwitchScroll(bool Mode)
        {
            SyncContext.Send(delegate(object _)
                {
                    ViewOperationEx command;
                    if (Mode)
                    {
                        command = ViewOperationEx.SwitchAutoScroll | ViewOperationEx.ScrollAbilityFull;
                    }
                    else
                    {
                        command = ViewOperationEx.SwitchAutoScroll | ViewOperationEx.ScrollAbilityNone;
                    }
                    eegwindow.SwitchScroll(command, Config.Data.MediaPar.SpeedBoost);
                }, null);
        }

        /// <summary>
        /// Each request is honoured only from one source state: Play from Pause, Resume from
        /// Suspend with Suspended set, Pause or Suspend from Play. Any other request leaves the
        /// state unchanged, though commands are still refreshed at the end. While the time
        /// controller is called, the state holds a SwitchTo value, which makes
        /// SyncMediaTimeController queue its work during the change.
        /// </summary>
        private void SetPlaybackState(MediaPlaybackState state,bool SwitchScrollEnabled = true, int TargetTrackID = -1)
        {
            double SpeedFactor = Config.Data.MediaPar.SpeedFactor;
            switch (state)
            {
                case MediaPlaybackState.Play:
                    if (_playbackState == MediaPlaybackState.Pause)
                    {
                        // The requested track is set before DetectPlaybackConditions, because that
                        // method searches using TargetPlayBackTrackID.
                        TargetPlayBackTrackID = TargetTrackID;
                        bool conditions = DetectPlaybackConditions(BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset,OffsetCutSearchDirection.Forward);
                        // When no playable range lies ahead, the state stays Pause and the time
                        // controller is never started.
                        if (!conditions)
                        {
                            TerminatePlayback();
                            _playbackState = MediaPlaybackState.Pause;
                            return;
                        }
                        _playbackState = MediaPlaybackState.SwitchToPlay;
                        TimeController.DoPlay(SpeedFactor);
                        if (SwitchScrollEnabled)
                        {
                            SwitchScroll(true);
                        }
                        _playbackState = MediaPlaybackState.Play;
                    }
                    break;
                case MediaPlaybackState.Resume:
                    if ((_playbackState == MediaPlaybackState.Suspend && Suspended))
                    {
                        Suspended = false;
                        // Restores the track chosen before the suspend, so the condition check
                        // searches the same track.
                        TargetPlayBackTrackID = SuspendedPlaybackTrackID;
                        bool conditions = DetectPlaybackConditions(BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset, OffsetCutSearchDirection.Forward);
                        if (!conditions)
                        {
                            TerminatePlayback();
                            _playbackState = MediaPlaybackState.Pause;
                            return;
                        }
                        _playbackState = MediaPlaybackState.SwitchToPlay;
                        TimeController.DoPlay(SpeedFactor);
                        if (SwitchScrollEnabled)
                        {
                            SwitchScroll(true);
                        }
                        _playbackState = MediaPlaybackState.Play;
                    }
                    break;
                case MediaPlaybackState.Pause:
                    if (_playbackState == MediaPlaybackState.Play)
                    {
                        _playbackState = MediaPlaybackState.SwitchToPause;
                        if (SwitchScrollEnabled)
                        {
                            SwitchScroll(false);
                        }
                        // DoPause gets false for a user pause and true for a suspend.
                        TimeController.DoPause(false);
                        _playbackState = MediaPlaybackState.Pause;
                    }
                    break;
                case MediaPlaybackState.Suspend:
                    if (_playbackState == MediaPlaybackState.Play)
                    {
                        Suspended = true;
                        // Saves the current target track so a later Resume can restore it.
                        SuspendedPlaybackTrackID = TargetPlayBackTrackID;
                        _playbackState = MediaPlaybackState.SwitchToSuspend;
                        TimeController.DoPause(true);
                        if (SwitchScrollEnabled)
                        {
                            SwitchScroll(false);
                        }
                        _playbackState = MediaPlaybackState.Suspend;
                    }
                    break;
            }
            // Command refresh runs on the UI thread after every request, including requests that
            // changed nothing.
            SyncContext.Send(delegate(object _) { ParentDocForm.UpdateCommands(); }, null);
        }

        /// <summary>
        /// Asks for Pause from any state other than Pause or SwitchToPause; SetPlaybackState
        /// changes state only when it is currently Play, so from Suspend only the command refresh
        /// happens.
        /// </summary>
        public void TerminatePlayback()
        {
            if (_playbackState != MediaPlaybackState.Pause && _playbackState != MediaPlaybackState.SwitchToPause)
            {
                SetPlaybackState(MediaPlaybackState.Pause, true, -1);
            }
        }

        /// <summary>
        /// Re-checks the remaining range only while Playing (Play, SwitchToPlay or Suspend) and
        /// reports whether playback is still on afterwards.
        /// </summary>
        public bool CheckPlaybackState()
        {
            if (Playing && BoundSession != null)
            {
                bool conditions = DetectPlaybackConditions(BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset, OffsetCutSearchDirection.Forward);
                if (!conditions)
                {
                    TerminatePlayback();
                }
            }
            return (Playing);
        }

        public void TogglePlaybackCommand(int TrackID)
        {
            // Plain toggle between Play and Pause, passing the requested track for a new Play.
            if (_playbackState == MediaPlaybackState.Play || _playbackState == MediaPlaybackState.Pause)
            {
                MediaPlaybackState state = (_playbackState == MediaPlaybackState.Play) ? MediaPlaybackState.Pause : MediaPlaybackState.Play;
                SetPlaybackState(state,true,TrackID);
            }
            else
            {
                // From Suspend or a transitional state, the flag is cleared and the state is
                // forced to Play so that the following Pause request is honoured; the result is
                // always Pause.
                Suspended = false;
                _playbackState = MediaPlaybackState.Play;
                SetPlaybackState(MediaPlaybackState.Pause, true, TrackID);
            }
        }

        /// <summary>
        /// Narrows a running cut with one interval; the caller seeds the cut at the session's
        /// collapsed and expanded maxima with mode None. Forward example: seed 10000, interval A
        /// with stop 4000 moves the cut to 4000 (Stop); interval B, not containing the offset, with
        /// start 3000 then moves it to 3000 (Start).
        /// </summary>
        private void SetOffsetCutParameters(MediaTrackInterval mti,bool Within, OffsetCutSearchDirection Dir, ref OffsetCut sourceOffsetCut)
        {
            if (sourceOffsetCut == null)
            {
                return;
            }
            if (Dir == OffsetCutSearchDirection.Forward)
            {
                // The stop also wins when it lies beyond the locked collapsed maximum, so an
                // over-long interval pulls the cut to its own stop.
                if (mti.Cluster.CollapsedOffsetStop <= sourceOffsetCut.CollapsedOffset || mti.Cluster.CollapsedOffsetStop > BoundSession.Parameters.LockedTotalCollapsedSampleCountMax)
                {
                    sourceOffsetCut.CollapsedOffset = mti.Cluster.CollapsedOffsetStop;
                    sourceOffsetCut.ExpandedOffset = mti.Cluster.ExpandedOffsetStop;
                    sourceOffsetCut.Mode = OffsetCut.NearestMode.Stop;
                }
                if (Within == false)
                {
                    if (mti.Cluster.CollapsedOffsetStart < sourceOffsetCut.CollapsedOffset)
                    {
                        sourceOffsetCut.CollapsedOffset = mti.Cluster.CollapsedOffsetStart;
                        sourceOffsetCut.ExpandedOffset = mti.Cluster.ExpandedOffsetStart;
                        sourceOffsetCut.Mode = OffsetCut.NearestMode.Start;
                    }
                }
                else
                {
                    // When the offset lies inside the interval, only its stop is considered and
                    // the cut is flagged Within.
                    sourceOffsetCut.Within = true;
                }
            }
            else
            {
                // Backward search keeps no nearest comparison: each interval overwrites the cut,
                // with its start when the offset is inside it and with its stop otherwise, so the
                // last track scanned decides.
                sourceOffsetCut.CollapsedOffset = mti.Cluster.CollapsedOffsetStart;
                sourceOffsetCut.ExpandedOffset = mti.Cluster.ExpandedOffsetStart;
                sourceOffsetCut.Mode = OffsetCut.NearestMode.Start;
                if (Within == false)
                {
                    sourceOffsetCut.CollapsedOffset = mti.Cluster.CollapsedOffsetStop;
                    sourceOffsetCut.ExpandedOffset = mti.Cluster.ExpandedOffsetStop;
                    sourceOffsetCut.Mode = OffsetCut.NearestMode.Stop;
                 }
                else
                {
                    sourceOffsetCut.Within = true;
                }
            }

        }

        /// <summary>
        /// Builds the cut for one track, or for all tracks when TrackID is -1 or Int32.MaxValue. If
        /// no interval is found, the cut keeps the session maxima with mode None and Within false.
        /// </summary>
        private OffsetCut GetTrackOffsetCut_(int TrackID, long paramCollapsedOffset, OffsetCutSearchDirection Dir)
        {
            OffsetCut sourceOffsetCut = new OffsetCut(BoundSession.Parameters.LockedTotalCollapsedSampleCountMax, BoundSession.Parameters.LockedTotalExpandedSampleCountMax, OffsetCut.NearestMode.None, false);
          
            if (BoundSession.Depository.MediaTrackList != null)
            {
                if (TrackID == -1 || TrackID == Int32.MaxValue)
                {
                    foreach (MediaTrack MT in BoundSession.Depository.MediaTrackList)
                    {
                        VideoContainer videoCon = GetRegisteredVideoContainerForTrackID(MT.ID);
                        // A track without a window counts only when non-windowed tracks are
                        // allowed.
                        if (videoCon != null || WindowedTrackOnly == false)
                        {
                            bool Within = false;
                            MediaTrackInterval MIT = (Dir == OffsetCutSearchDirection.Forward) ? MT.GetForwardInterval(paramCollapsedOffset, ref Within) : MT.GetBackwardInterval(paramCollapsedOffset, ref Within);
                            if (MIT != null)
                            {
                                SetOffsetCutParameters(MIT, Within, Dir, ref sourceOffsetCut);
                            }
                        }
                    }
                }
                else
                {
                    MediaTrack MT = BoundSession.Depository.GetMediaTrack(TrackID);
                    if (MT != null)
                    {
                        bool Within = false;
                        MediaTrackInterval MIT = (Dir == OffsetCutSearchDirection.Forward) ? MT.GetForwardInterval(paramCollapsedOffset, ref Within) : MT.GetBackwardInterval(paramCollapsedOffset, ref Within);
                        if (MIT != null)
                        {
                            SetOffsetCutParameters(MIT, Within, Dir, ref sourceOffsetCut);
                        }
                    }
                }
            }

            return (sourceOffsetCut);
        }

        /// <summary>
        /// Returns the next playable boundary as a new cut, always with Within false and mode Stop
        /// or Start (None maps to Start).
        /// </summary>
        internal OffsetCut GetTrackOffsetCut(int trackID, long ParamOffset, bool AutoRewindEnabled, OffsetCutSearchDirection Dir)
        {
            long result_collapsed = 0;
            long result_expanded = 0;

            long rewinded_collapsed = 0;
            long rewinded_expanded = 0;

            bool Stop = false;
            
            if (trackID != -1)
            {
                OffsetCut cut = GetTrackOffsetCut_(trackID, ParamOffset, Dir);
                if (AutoRewindEnabled)
                {
                    // Auto-rewind: when the offset lies in a gap, the search repeats from the
                    // nearest predicted boundary. Example: offset 500 with the next interval
                    // starting at 800 gives a first cut at 800 (Start); the search from 800 finds
                    // it inside the interval and returns that interval's stop.
                    if (cut.Within == false)
                    {
                        //rewind step #1 - rewind to stop offset of predicted interval
                        rewinded_collapsed = cut.CollapsedOffset;
                        rewinded_expanded = cut.ExpandedOffset;

                        // The rewind point's expanded offset is taken from the exclude-interval
                        // list rather than from the cut.
                        long rewinded_exp = BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(rewinded_collapsed, false);
                        rewinded_expanded = rewinded_exp;

                        cut = GetTrackOffsetCut_(trackID, cut.CollapsedOffset, Dir);
                    }
                    // If the second search still does not land inside an interval, the result
                    // stays at 0, which DetectPlaybackConditions reads as no playable range.
                    if (cut.Within && cut.Mode != OffsetCut.NearestMode.None)
                    {
                        result_collapsed = cut.CollapsedOffset;
                        result_expanded = cut.ExpandedOffset;
                        Stop = cut.Mode == OffsetCut.NearestMode.Stop;
                        // The current media position is moved to the rewind point only when one
                        // was computed with both offsets positive.
                        if (rewinded_collapsed > 0 && rewinded_expanded > 0)
                        {
                            BoundSession.Parameters.PlaybackStatus.SetCurrentMediaOffsets(rewinded_expanded, rewinded_collapsed);
                        }
                    }
                }
                else
                {
                    result_collapsed = cut.CollapsedOffset;
                    result_expanded = cut.ExpandedOffset;
                    Stop = cut.Mode == OffsetCut.NearestMode.Stop;
                }
            }
            else
            {
                // search in nearest in all tracks
                OffsetCut cut = GetTrackOffsetCut_(-1, ParamOffset, Dir);
                Stop = cut.Mode == OffsetCut.NearestMode.Stop;
                result_collapsed = cut.CollapsedOffset;
                result_expanded = cut.ExpandedOffset;
            }
            
            OffsetCut.NearestMode md = Stop ? OffsetCut.NearestMode.Stop : OffsetCut.NearestMode.Start;
            return (new OffsetCut(result_collapsed, result_expanded, md, false));
        }

        internal enum OffsetCutSearchDirection
        {
            Forward = 0,
            Backward = 1
        }

        /// <summary>
        /// Finds the end of the playable stretch from CollapsedOffset, syncs the media
        /// synchronously and forcibly to the current position, and stores from, to and start-shift
        /// values in PlaybackStatus. It returns true when the end's collapsed offset is above zero.
        /// </summary>
        private bool DetectPlaybackConditions(long CollapsedOffset, OffsetCutSearchDirection Dir)
        {
            bool conditions = false;
            long outExpandedOffset = 0;
            long outCollapsedOffset = 0;

// set limits
            OffsetCut cut = GetTrackOffsetCut(TargetPlayBackTrackID, CollapsedOffset, true, Dir);
            outCollapsedOffset = cut.CollapsedOffset;
            outExpandedOffset = cut.ExpandedOffset;

            bool Stop = cut.Mode == OffsetCut.NearestMode.Stop;

            SyncMediaTimeController(BoundSession.Parameters.PlaybackStatus.CurrentMediaExpandedOffset, BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset, AsyncMode.ForcedOff, true);

            long ExpFrom = BoundSession.Parameters.PlaybackStatus.CurrentMediaExpandedOffset;
            long ColFrom = BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset;
            long InitialGlobalShift = 0;
            if (Dir == OffsetCutSearchDirection.Forward)
            {
                long ExpCurrentFrom = BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(ColFrom, false);

                // In forward direction, playback must also stop at the first hidden expanded
                // sample after the current position; -1 means no hidden sample follows.
                long ExpHidden = BoundSession.Depository.ExcludeIntervalList.GetFirstHidden(ExpCurrentFrom);
                long ExpTo = outExpandedOffset;

                // When a hidden sample comes before the track boundary, it becomes the end, and
                // the end's collapsed and expanded offsets are recomputed from it through the
                // exclude list.
                if (ExpHidden < outExpandedOffset && ExpHidden != -1)
                {
                    ExpTo = ExpHidden;

                    DateTime adt = BoundSession.GetAbsoluteDateTime(null, ExpTo, Session.TimeRetrieveCalculationMode.TimeOffsetExpanded, Session.TimeRetrieveTicksMode.Start,false);
                    TimeSpan tssh = adt - BoundSession.Parameters.PlaybackStatus.StartDateTime;
                    // Milliseconds from playback start to the end point. Example: an end 12.5 s
                    // after StartDateTime gives 12500. Backward searches leave this at 0.
                    InitialGlobalShift = (long)tssh.TotalMilliseconds;
                    outCollapsedOffset = BoundSession.Depository.ExcludeIntervalList.GetCollapsedOffset(ExpHidden);
                    outExpandedOffset = BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(outCollapsedOffset,false);
                }
                else
                {
                    DateTime adt = BoundSession.GetAbsoluteDateTime(null, outExpandedOffset,Session.TimeRetrieveCalculationMode.TimeOffsetExpanded,Session.TimeRetrieveTicksMode.Start,Stop);
                    TimeSpan tssh = adt - BoundSession.Parameters.PlaybackStatus.StartDateTime;
                    InitialGlobalShift = (long)tssh.TotalMilliseconds;
                }
            }
            conditions = outCollapsedOffset > 0;
            BoundSession.Parameters.PlaybackStatus.SetParameters(ExpFrom, ColFrom, outExpandedOffset, outCollapsedOffset, InitialGlobalShift);
            BoundSession.Parameters.PlaybackStatus.Valid = conditions;

            return (conditions);
        }

        /// <summary>
        /// Pending deferred syncs; each dequeued element reaches FrameQueueCallBack.
        /// </summary>
        private DelayedQueue<FrameElement> FrameQueue = null;

        private void CreateQueueTask()
        {
            if (FrameQueue == null)
            {
                FrameQueue = new DelayedQueue<FrameElement>(new DelayedQueue<FrameElement>.DelayedQueueCallBackFunction(FrameQueueCallBack), 50, 0);
                FrameQueue.Start();
                // Clearing both markers means the first sync after creation is never skipped as a
                // repeat.
                LastEnsuringOffset = Int64.MaxValue;
                EnsuringOffset = Int64.MaxValue;
            }
        }

        /// <summary>
        /// Resets only the repeat markers, so the next sync runs even for the same offset; items
        /// already queued are untouched.
        /// </summary>
        public void ResetFrameQueue()
        {
            LastEnsuringOffset = Int64.MaxValue;
            EnsuringOffset = Int64.MaxValue;

        }

        protected void DestroyQueueTask()
        {
            if (FrameQueue != null)
            {
                FrameQueue.Stop();
                FrameQueue = null;
            }
        }

        private void FrameQueueCallBack(FrameElement frame)
        {
            // A queued frame is replayed synchronously and unforced, so it is dropped if its
            // offset equals the last one synced.
            SyncMediaTimeController(frame.IntervalExpandedOffset, AsyncMode.Off,false);
        }

        /// <summary>
        /// Re-syncs to the status's current expanded offset; does nothing without a session.
        /// </summary>
        public void SyncMediaTimeController(AsyncMode mode, bool Forced)
        {
            if (BoundSession == null)
            {
                return;
            }
            long offset = BoundSession.Parameters.PlaybackStatus.CurrentMediaExpandedOffset;

            SyncMediaTimeController(offset, mode, Forced);
        }

        /// <summary>
        /// The collapsed offset is not used; only the expanded offset drives the sync.
        /// </summary>
        private void SyncMediaTimeController(long ExpandedOffset, long CollapsedOffset, AsyncMode mode,bool Forced)
        {
            SyncMediaTimeController(ExpandedOffset, mode, Forced);
        }

        /// <summary>
        /// Returns false without a session or when ExpandedOffset lies outside 0 to the locked
        /// expanded maximum minus one; otherwise returns true, whether the work ran, was queued or
        /// was skipped.
        /// </summary>
        protected bool SyncMediaTimeController(long ExpandedOffset, AsyncMode mode, bool Forced)
        {
            if (BoundSession == null)
            {
                return (false);
            }

            if (ExpandedOffset < 0 || ExpandedOffset >= BoundSession.Parameters.LockedTotalExpandedSampleCountMax)
            {
                return (false);
            }

            if (!AsyncEnabled)
            {
                mode = AsyncMode.Off;
            }
            // During a SwitchTo transition the work is always queued; a state outside Play, Pause,
            // Suspend and the SwitchTo values shows a message box and keeps the requested mode.
            if (_playbackState != MediaPlaybackState.Play && _playbackState != MediaPlaybackState.Pause && _playbackState != MediaPlaybackState.Suspend)
            {
                if (_playbackState == MediaPlaybackState.SwitchToPlay || _playbackState == MediaPlaybackState.SwitchToPause || _playbackState == MediaPlaybackState.SwitchToResume || _playbackState == MediaPlaybackState.SwitchToSuspend)
                {
                    mode = AsyncMode.On;
                }
                else
                {
                    MessageBox.Show("Undetermined playbackstate in set frame " + _playbackState.ToString());
                }
            }
            // Re-entry during a synchronous sync: a request for the same offset is already being
            // served and returns at once, while a different offset is queued instead of nesting.
            if (EnsuringOffset != Int64.MaxValue)
            {
                if (ExpandedOffset != EnsuringOffset)
                {
                    mode = AsyncMode.On;
                }
                else
                {
                    return (true);
                }
            }
            // ForcedOn and ForcedOff are reduced to plain On and Off here, after the transition
            // and re-entry rules may already have set On.
            if (mode == AsyncMode.ForcedOn)
            {
                mode = AsyncMode.On;
            }
            else if (mode == AsyncMode.ForcedOff)
            {
                mode = AsyncMode.Off;
            }
            if (!AsyncEnabled)
            {
                mode = AsyncMode.Off;
            }

            // Forced drops every pending frame, so stale positions cannot replay after this one.
            if (Forced)
            {
                FrameQueue.Clear();
            }
            if (mode == AsyncMode.Off)
            {
                if (LastEnsuringOffset != ExpandedOffset || Forced)
                {
                    try
                    {
                        // EnsuringOffset is set inside the try and reset in finally, so an
                        // exception cannot leave later syncs stuck in queued mode.
                        EnsuringOffset = ExpandedOffset;
                        bool ChangedContent = EnsurePlaybackControllerActiveForExpanded(ExpandedOffset, true);

                        double timemilliseconds = 0.0;
                        // When no start time is known (DateTime.MinValue), the rewind target stays
                        // 0 ms.
                        if (BoundSession.Parameters.PlaybackStatus.StartDateTime != DateTime.MinValue)
                        {
                            DateTime dtoffset = BoundSession.GetAbsoluteDateTime(null, ExpandedOffset, Session.TimeRetrieveCalculationMode.TimeOffsetExpanded,Session.TimeRetrieveTicksMode.Start,false);
                            
                            timemilliseconds = (dtoffset - BoundSession.Parameters.PlaybackStatus.StartDateTime).TotalMilliseconds;
                        }
                        RewindMediaTimeController((long)timemilliseconds);
                        LastEnsuringOffset = ExpandedOffset;
                    }
                    finally
                    {
                        EnsuringOffset = Int64.MaxValue;
                    }
                }
            }
            else
            {
                FrameQueue.Add(new FrameElement(0, ExpandedOffset));
            }

            return (true);
        }

        /// <summary>
        /// For each registered container, finds the track interval holding the offset and asks the
        /// container to switch to that segment's file, its start in milliseconds from playback
        /// start, and its device parameters. Returns true if any container reported a switch.
        /// </summary>
        private bool EnsurePlaybackControllerActiveForExpanded(long _expandedOffset, bool UpdateEnabled)
        {
            bool Reassigned = false;
            if (containerList == null)
            {
                return (false);
            }
            MediaTrackInterval MIT = null;
            MediaDeviceParameters Description = null;
            foreach (VideoContainer videoCon in containerList)
            {
                int TrackID = videoCon.TrackID;
                MediaTrack MT = BoundSession.Depository.GetMediaTrack(TrackID);
                double timemilliseconds = 0.0;
                // A container whose track has no interval at this offset is handed MediaPath.Empty
                // and 0 ms.
                MediaPath final = MediaPath.Empty;
                MIT = null;
                if (MT != null)
                {
                    MIT = MT.GetIntervalForExpanded(_expandedOffset);
                    if (MIT != null)
                    {
                        MediaSegment seg = MIT.Segment;
                        string filename = null;
                        if (seg != null)
                        {
                            MediaProcessor.ValidateMediaSegmentFile(BoundSession, seg,false,true,null);
                            filename = MIT.Segment.CompactFileName;
                        }
                        // "-" stands in for a missing file name when building the media path.
                        if (filename == null)
                        {
                            filename = "-";
                        }
                        MediaPath path = BoundSession.GetMediaPath(false, filename);
                        DateTime dtoffset = BoundSession.GetAbsoluteDateTime(null, MIT.Segment.ExpandedOffsetStart, Session.TimeRetrieveCalculationMode.TimeOffsetExpanded, Session.TimeRetrieveTicksMode.Start, false);
                        
                        timemilliseconds = (dtoffset - BoundSession.Parameters.PlaybackStatus.StartDateTime).TotalMilliseconds;
                        Description = BoundSession.Depository.MediaInfo.GetMediaDeviceParameters(MIT.Segment.DeviceID);
                        final = path;
                    }
                }
                
                bool result = videoCon.SwitchPlaybackController(final, timemilliseconds, Description);
                if (result)
                {
                    Reassigned = true;
                }
            }
            return (Reassigned);
        }

        /// <summary>
        /// Does nothing when the session has no visible data or is still inputting; otherwise it
        /// makes sure the controller is running before setting the position.
        /// </summary>
        private void RewindMediaTimeController(long timemilliseconds)
        {

            if (!BoundSession.Parameters.IsVisibleDataPresent)
            {
                return;
            }
            if (BoundSession.Parameters.Inputing)
            {
                return;
            }

            TimeController.Start();
            TimeController.SetTimePosition(timemilliseconds);
        }

        /// <summary>
        /// Steps the paused or suspended position by one configured step; it is refused during
        /// Play.
        /// </summary>
        internal bool MoveDelta(int Direction)
        {
            if (BoundSession == null)
            {
                return (false);
            }
            if (_playbackState == MediaPlaybackState.Play)
            {
                return (false);
            }
            long CurrentCollapsedOffset = BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset;
            long CurrentExpandedOffset = BoundSession.Parameters.PlaybackStatus.CurrentMediaExpandedOffset;
            long TargetCollapsedOffset = 0;

            int StepMilliseconds = Config.Data.MediaPar.StepMilliseconds;

            // Step in samples = milliseconds × sampling frequency / 1000; for example 40 ms at 500
            // Hz gives 20 samples, applied with the sign of Direction.
            long StepCollapsedOffset = (StepMilliseconds * BoundSession.Parameters.MasterSamplingFrequency) / 1000;

            TargetCollapsedOffset = BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset + (StepCollapsedOffset * Direction);
            long TargetExpandedOffset = BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(TargetCollapsedOffset,false);
            BoundSession.Parameters.PlaybackStatus.SetCurrentMediaOffsets(TargetExpandedOffset, TargetCollapsedOffset);

            // The step looks across all tracks through the auto-rewind path.
            TargetPlayBackTrackID = Int32.MaxValue;
            
            // Only Direction 1 searches forward; every other value searches backward.
            OffsetCutSearchDirection dir = (Direction == 1) ? OffsetCutSearchDirection.Forward : OffsetCutSearchDirection.Backward;

            bool conditions = DetectPlaybackConditions(BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset, dir);
            
            // With no playable range at the target, playback is ended and the position is restored
            // to where it was before the step.
            if (!conditions)
            {
                TerminatePlayback();
                BoundSession.Parameters.PlaybackStatus.SetCurrentMediaOffsets(CurrentExpandedOffset, CurrentCollapsedOffset);
                return (false);
            }

            // Re-read because auto-rewind during the condition check may have moved the position
            // past a gap.
            TargetCollapsedOffset = BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset;
            eegwindow.SyncToMedia(TargetCollapsedOffset, true, Direction);
            eegwindow.ComplexUpdate(PlotViewUpdateMode.All, DashboardUpdateMode.TimeOffset, 0);
            eegwindow.UpdateTime(true,true);
            return (true);
        }

        /// <summary>
        /// Positive or negative Direction adds to the boost and zero resets it to 0; the validated
        /// value is applied to every container's sinks before the result is checked.
        /// </summary>
        internal bool ChangeSpeedBoost(int Direction)
        {
            int Boost = Config.Data.MediaPar.SpeedBoost;
            if (Direction > 0)
            {
                Boost += Direction;
            }
            else if (Direction < 0)
            {
                Boost += Direction;
            }
            else
            {
                Boost = 0;
            }
            Config.Data.MediaPar.SpeedBoost = Boost;
            Config.Data.MediaPar.ValidateSpeedBoost();

            if (containerList != null)
            {
                foreach (VideoContainer videoCon in containerList)
                {
                    videoCon.UpdateSinkStatuses();
                }
            }

            // Returns false when validation changed the requested value, for example by clamping
            // it; the containers have already been updated with the validated value.
            if (Config.Data.MediaPar.SpeedBoost != Boost)
            {
                return (false);
            }
            // A running playback is paused and restarted on the same track so the new boost takes
            // effect; this blocks the caller for half a second.
            if (_playbackState == MediaPlaybackState.Play)
            {
                SetPlaybackState(MediaPlaybackState.Pause, true, TargetPlayBackTrackID);
                Thread.Sleep(500);
                SetPlaybackState(MediaPlaybackState.Play, true, TargetPlayBackTrackID);
            }
            return (true);
        }

        // Containers 

        protected List<VideoContainer> containerList;
        private bool TransferingFullScreen;

        public bool Media1Showed { get; private set; }
        public bool Media2Showed { get; private set; }

        public bool AnyMediaContainerVisible
        {
            get
            {
                return (containerList != null && containerList.Count > 0);
            }
        }

        /// <summary>
        /// Recomputes each container's window mode from its parent form type and refreshes the
        /// Media1Showed and Media2Showed flags. Playback on a specific track is ended when no
        /// registered container shows that track.
        /// </summary>
        public void CheckContainerStates_()
        {
            // Target -1 (all tracks) needs no matching container, so it counts as started from the
            // outset.
            bool AnyMediaCaptureStarted = (TargetPlayBackTrackID == -1) ? true : false;
            bool Media1WindowVisible = false;
            bool Media2WindowVisible = false;

            int i = 0;
            if (containerList != null)
            {
                foreach (VideoContainer vc in containerList)
                {
                    vc.WindowMode = MediaWindowMode.Unknown;

                    IVideoForm oblig = vc.Parent as IVideoForm;
                    if (oblig != null)
                    {
                        if (oblig is FullScreenVideoForm)
                        {
                            vc.WindowMode = MediaWindowMode.FullScreen;
                        }
                        else
                        {
                            vc.WindowMode = MediaWindowMode.Standart;
                        }
                    }

                    if (TargetPlayBackTrackID == vc.TrackID || TargetPlayBackTrackID == Int32.MaxValue)
                    {
                        AnyMediaCaptureStarted = true;
                    }


                    switch (vc.MediaIndex)
                    {
                        case 0:
                            Media1WindowVisible = true;
                            break;
                        case 1:
                            Media2WindowVisible = true;
                            break;
                        default:
                            break;
                    }
                    i++;
                }
            }
            if (_playbackState == MediaPlaybackState.Play && !AnyMediaCaptureStarted)
            {
                TerminatePlayback();
            }

            Media1Showed = Media1WindowVisible;
            Media2Showed = Media2WindowVisible;
        }

        /// <summary>
        /// No duplicate check; CreateMediaContainer avoids duplicates by looking the index up
        /// first.
        /// </summary>
        public void RegisterVideoContainer(VideoContainer container)
        {
            if (containerList == null)
            {
                containerList = new List<VideoContainer>();
            }
            containerList.Add(container);
            // Re-evaluated on every registration and unregistration, so removing the window of the
            // playing track ends playback.
            CheckContainerStates_();
        }

        private void UnregisterVideoContainer(VideoContainer container)
        {
            if (containerList == null)
            {
                return;
            }
            containerList.Remove(container);
            CheckContainerStates_();
        }

        /// <summary>
        /// Returns the first container with that media index, or null when none is registered.
        /// </summary>
        public VideoContainer GetRegisteredVideoContainer(int MediaIndex)
        {
            if (containerList == null)
            {
                return (null);
            }
            foreach (VideoContainer vc in containerList)
            {
                if (vc.MediaIndex == MediaIndex)
                {
                    return (vc);
                }
            }
            return (null);
        }

        public VideoContainer GetRegisteredVideoContainerForTrackID(int TrackID)
        {
            if (containerList == null)
            {
                return (null);
            }
            foreach (VideoContainer vc in containerList)
            {
                if (vc.TrackID == TrackID)
                {
                    return (vc);
                }
            }
            return (null);
        }

        public IVideoForm GetVideoContainerParentForm(VideoContainer container)
        {
            if (container == null)
            {
                return (null);
            }

            IVideoForm video = container.Parent as IVideoForm; 
            
            if (video != null)
            {
                return (video);
            }
            return (null);
        }

        // Update 

        public void ReinitAll(bool UserAction, bool UpdateEnabled)
        {

            UpdateTracks(true,false);

            if (containerList != null)
            {
                foreach (VideoContainer videoCon in containerList)
                {
                    videoCon.UpdateLayout();
                    videoCon.Redraw(true);
                }
                foreach (VideoContainer videoCon in containerList)
                {
                    // Disposed containers can remain in the list, so they are skipped here.
                    if (videoCon != null && videoCon.IsDisposed == false)
                    {
                        videoCon.Reinit(UserAction, UpdateEnabled);
                    }
                }
            }
        }

        public void Reinit(int MediaIndex, bool UpdateTracksEnabled, bool UpdateEnabled)
        {
            if (UpdateTracksEnabled)
            {
                UpdateTracks(true,false);
            }
            VideoContainer videoCon = GetRegisteredVideoContainer(MediaIndex);
            if (videoCon != null)
            {
                videoCon.Reinit(false,UpdateEnabled);
                // A playback window is re-synced synchronously and forcibly, then playback is
                // re-checked against the new tracks.
                if (videoCon.TransmissionMode == MediaWindowTransmissionMode.Playback)
                {
                    SyncMediaTimeController(AsyncMode.Off, true);
                    CheckPlaybackState();
                }
            }
        }

        /// <summary>
        /// A fresh instance ID makes lookups with the old description fail, so the capture
        /// controller is treated as a new instance when the container reinitialises as a user
        /// action.
        /// </summary>
        public void Refresh(VideoContainer VideoCon)
        {
            if (VideoCon != null)
            {
                if (VideoCon.CaptureController != null)
                {
                    if (VideoCon.CaptureController.Description != null)
                    {
                        VideoCon.CaptureController.Description.GenerateInstanceID();
                    }
                }
                VideoCon.Reinit(true,true);
            }
        }

        public void ComplexUpdate(int MediaIndex,bool UpdateCommandsEnabled,bool UpdateLayoutEnabled)
        {
            // MediaIndex -1 skips all container and caption work and only refreshes commands when
            // asked.
            if( MediaIndex != -1)
            {
            VideoContainer videoCon = GetRegisteredVideoContainer(MediaIndex);
                        
            IVideoForm videoForm;

            if (videoCon != null)
            {
                if(UpdateLayoutEnabled)
                {
                    videoCon.UpdateLayout();
                }

                videoCon.Redraw(UpdateLayoutEnabled);
            }
            videoForm = GetVideoContainerParentForm(videoCon);
            if (videoForm != null)
            {
                videoForm.UpdateCaption();
            }
            }
            if (UpdateCommandsEnabled)
            {
                ParentDocForm.UpdateCommands();
            }
        }

        /// <summary>
        /// Post queues the update on the UI thread without waiting, unlike the Send used elsewhere.
        /// </summary>
        public void ComplexUpdateAsync(int MediaIndex,bool UpdateCommandsEnabled,bool UpdateLayoutEnabled)
        {
            SyncContext.Post(delegate(object x)
                {
                    ComplexUpdate(MediaIndex,UpdateCommandsEnabled, UpdateLayoutEnabled);
                }, null);
        }

        #region CreateMediaContainer
        /// <summary>
        /// Returns the container already registered for the index; otherwise creates a fill-docked
        /// one and registers it.
        /// </summary>
        public VideoContainer CreateMediaContainer(int MediaIndex)
        {
            VideoContainer videoCon = GetRegisteredVideoContainer(MediaIndex);
            if (videoCon == null)
            {
                videoCon = new VideoContainer(this, MediaIndex);
                videoCon.Dock = System.Windows.Forms.DockStyle.Fill;
                RegisterVideoContainer(videoCon);
            }
            return (videoCon);
        }

        public void DestroyMediaContainers(bool Closing)
        {
            if (containerList != null)
            {
                // The containers are copied into a separate list first, because
                // DestroyMediaContainer unregisters from containerList and the list cannot change
                // while it is enumerated.
                List<VideoContainer> cache = new List<VideoContainer>();
                foreach (VideoContainer vc in containerList)
                {
                    IVideoForm oblig = null;
                    if (vc != null)
                    {
                        oblig = GetVideoContainerParentForm(vc);
                    }
                    if (oblig is FullScreenVideoForm)
                    {
                        // Outside application close, the docked content state is switched back
                        // before a fullscreen form is closed.
                        if (!Closing)
                        {
                            ParentDocForm.SwitchContentState(GetContentType(vc.MediaIndex));
                        }
                        CloseFullScreenVideoForm(vc.MediaIndex);
                        
                    }
                    cache.Add(vc);
                }
                foreach (VideoContainer vc in cache)
                {
                    DestroyMediaContainer(vc);
                }
            }
        }

        #endregion

        #region DestroyMediaContainer
        public void DestroyMediaContainer(int MediaIndex)
        {
            VideoContainer videoCon = GetRegisteredVideoContainer(MediaIndex);
            DestroyMediaContainer(videoCon);
        }

        public void DestroyMediaContainer(VideoContainer videoCon)
        {
            if (videoCon != null)
            {
                // Transmissions stop before unregistering, and unregistering re-checks states
                // (which may end playback) before the contents are destroyed.
                videoCon.TerminateTransmissions(false);
                UnregisterVideoContainer(videoCon);
              
                videoCon.DestroyContents();

            }
        }
        #endregion

        /// <summary>
        /// Media index 0 maps to the first media window and 1 to the second; anything else is
        /// Unknown.
        /// </summary>
        private ContentType GetContentType(int MediaIndex)
        {
            switch (MediaIndex)
            {
                case 0: return (ContentType.MediaWindow1);
                case 1: return (ContentType.MediaWindow2);
                default: return (ContentType.Unknown);
            }
        }

        #region SwitchMediaWindowState
        public FullScreenVideoForm FSVideoForm1 { get; private set; }
        public FullScreenVideoForm FSVideoForm2 { get; private set; }

        /// <summary>
        /// Handles indices 0 and 1 only and clears the stored form reference after closing it.
        /// </summary>
        private void CloseFullScreenVideoForm(int MediaIndex)
        {
            switch (MediaIndex)
            {
                case 0:
                    FSVideoForm1.Close();
                    FSVideoForm1 = null;
                    break;
                case 1:
                    FSVideoForm2.Close();
                    FSVideoForm2 = null;
                    break;
            }
        }

        /// <summary>
        /// Ignored while commands are updating or when the form's layout ID differs from the value
        /// tested here. A docked or missing window toggles the document's content state; a
        /// fullscreen window is destroyed together with its form.
        /// </summary>
        public void SwitchMediaWindowState(int MediaIndex)
        {
            if (ParentDocForm.CommandsUpdating)
            {
                return;
            }
            if (ParentDocForm.LayoutID != 65540u) return;
            VideoContainer videoCon = GetRegisteredVideoContainer(MediaIndex);

            IVideoForm videoForm = null;
            if (videoCon != null)
            {
                videoForm = GetVideoContainerParentForm(videoCon);

            }

            if (videoForm == null || videoForm is VideoForm)
            {
                ParentDocForm.SwitchContentState(GetContentType(MediaIndex));
                return;
            }

            if (videoForm is FullScreenVideoForm)
            {
                DestroyMediaContainer(MediaIndex);
                CloseFullScreenVideoForm(MediaIndex);
                return;
            }
        }

        /// <summary>
        /// Builds a borderless form owned by the document form, disabled and with layout suspended
        /// while the container is moved in; the finally block re-enables and resumes layout even if
        /// setup throws.
        /// </summary>
        private FullScreenVideoForm CreateFullScreenForm(VideoContainer container, Rectangle bounds)
        {
            if (container == null)
            {
                return (null);
            }
            int MediaIndex = container.MediaIndex;
            FullScreenVideoForm form = new FullScreenVideoForm(ParentDocForm, this, MediaIndex);
            try
            {
                form.SuspendLayout();
                container.SuspendLayout();
                form.Enabled = false;
                form.Text = Application.ProductName;
                form.ShowIcon = false;
                form.ShowInTaskbar = false;
                form.Owner = ParentDocForm;
                form.FormBorderStyle = FormBorderStyle.None;
                form.TopMost = false;
                form.Visible = true;
                form.Bounds = bounds;
                // Adding the container to the new form's controls takes it out of its previous
                // parent, since a WinForms control has one parent.
                form.Controls.Add(container);
                if (MediaIndex == 0)
                {
                    FSVideoForm1 = form;
                }
                else if (MediaIndex == 1)
                {
                    FSVideoForm2 = form;
                }
            }
            finally
            {
                form.Enabled = true;
                container.ResumeLayout(true);
                form.ResumeLayout(true);
            }
            container.Redraw(true);
            return (form);
        }

        /// <summary>
        /// Moves a docked window into fullscreen or brings a fullscreen one back; nothing changes
        /// while commands are updating or when the container has no form.
        /// </summary>
        public void SwitchMediaWindowFullScreenState(int MediaIndex, Screen screen, bool CloseEnabled = true)
        {
            if (ParentDocForm.CommandsUpdating)
            {
                return;
            }
            
            VideoContainer videoCon = GetRegisteredVideoContainer(MediaIndex);

            IVideoForm videoForm = null;
            if (videoCon != null)
            {
                videoForm = GetVideoContainerParentForm(videoCon);

            }
            if (videoForm != null)
            {

                if (videoForm is VideoForm)
                {
                    // Screen choice: the given screen; otherwise the first non-primary screen when
                    // more than one exists; otherwise the only screen. 100×100 at the origin is
                    // the fallback.
                    Rectangle bounds = new Rectangle(0, 0, 100, 100);
                    if (screen != null)
                    {
                        bounds = screen.Bounds;
                    }
                    else
                    {
                        Screen[] screens = Screen.AllScreens;
                        if (screens.Length > 1)
                        {
                            Screen nonprimary = Screen.AllScreens.FirstOrDefault(s => s.Primary == false);
                            if (nonprimary != null)
                            {
                                bounds = nonprimary.Bounds;
                            }

                        }
                        else
                        {
                            Screen firstscreen = screens.FirstOrDefault();
                            if (firstscreen != null)
                            {
                                bounds = firstscreen.Bounds;
                            }
                        }

                    }
                    FullScreenVideoForm fsvf = CreateFullScreenForm(videoCon, bounds);
                    (videoForm as VideoForm).Hide_();
                }
                else if (videoForm is FullScreenVideoForm)
                {
                    ParentDocForm.SwitchContentState(GetContentType(MediaIndex));
                    // CloseEnabled false switches the content state but keeps the fullscreen form
                    // open.
                    if (CloseEnabled)
                    {
                        CloseFullScreenVideoForm(MediaIndex);
                    }
                }
            }
            CheckContainerStates_();
        }

#endregion

    #region Create FS form

        /// <summary>
        /// Looks for a screen whose device name matches exactly; an empty name or no match leaves
        /// everything unchanged.
        /// </summary>
        public void OpenFullScreenForm(string MonitorName,int MediaIndex)
        {
            if (!String.IsNullOrEmpty(MonitorName))
            {
                Screen screen = null;
                foreach (Screen scr in Screen.AllScreens)
                {
                    if (scr.DeviceName == MonitorName)
                    {
                        screen = scr;
                        break;
                    }
                }
                if (screen != null)
                {
                    VideoContainer con = CreateMediaContainer(MediaIndex);
                    if (con != null)
                    {
                        CreateFullScreenForm(con, screen.Bounds);
                        con.Visible = true;
                        CheckContainerStates_();
                        ComplexUpdate(MediaIndex, false, true);
                    }
                }
            }
        }
        #endregion

#region media marker
        /// <summary>
        /// Toggles the overlay marker between 0 and 1.
        /// </summary>
        public void SwitchMediaMarkerState()
        {
            int worker = (BoundSession.Parameters.OverlayMarkerMode == 0) ? 1 : 0;
            SetMediaMarkerState(worker);
        }

        /// <summary>
        /// Any positive State becomes 1 and anything else 0; nothing happens when there is no
        /// session or the mode already matches.
        /// </summary>
        private void SetMediaMarkerState(int State)
        {
            int state = (State > 0) ? 1 : 0;
            if (BoundSession != null && BoundSession.Parameters.OverlayMarkerMode != state)
            {
                BoundSession.Parameters.OverlayMarkerMode = state;
                Config.Data.MediaPar.MarkerMode = MediaMarkerMode.ManualToggled;
                if (Config.Data.MediaPar.MarkerMode == MediaMarkerMode.Always)
                {
                    eegwindow.ComplexUpdate(PlotViewUpdateMode.All, DashboardUpdateMode.All, 0);
                }
                else if (Config.Data.MediaPar.MarkerMode == MediaMarkerMode.ManualToggled)
                {
                    // While not playing, turning the marker on first moves the EEG view to the
                    // current media position, and then the view and time display are refreshed.
                    if (!Playing)
                    {
                        if (BoundSession.Parameters.OverlayMarkerMode == 1)
                        {
                            eegwindow.SyncToMedia(BoundSession.Parameters.PlaybackStatus.CurrentMediaCollapsedOffset, false, 0);
                        }
                        eegwindow.ComplexUpdate(PlotViewUpdateMode.All, DashboardUpdateMode.All, 0);
                        eegwindow.UpdateTime(true, true);
                    }
                }
            }
        }

#endregion
        public void ProcessMediaError(MediaController controller, EEG9ErrorCode ErrorCode)
        {
            // A stream error turns off record sync for the affected window and posts the error
            // dialog asynchronously, only when the controller returns an error text.
            if(ErrorCode == EEG9ErrorCode.AudioVideoStreamError)
            {
                if(controller != null)
                {
                    VideoContainer videoCon = GetRegisteredVideoContainerForTrackID(controller.TargetTrackID);
                    if (videoCon != null)
                    {
                        Config.Data.MediaPar.SetRecordSyncMode(videoCon.MediaIndex, false);
                        string ErrorText = videoCon.CaptureController.GetErrorDescription();
                        if (ErrorText != null )
                        {
                            SyncContext.Post(delegate(object _)
                                {ErrorManager.ProcessError(ErrorCode,ErrorText, null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);}, null);
                        }
                    }
                }
            }
            else if (controller != null)
            {
                VideoContainer container = GetRegisteredVideoContainerForTrackID(controller.TargetTrackID);
                
                if (container != null)
                {
                    // Other errors are handled on a worker task: capture is terminated and the
                    // error recorded, then after one second the container is reinitialised on the
                    // UI thread through a blocking Send.
                    Task tsk = Task.Factory.StartNew(
                        delegate
                        {
                            container.TerminateCaptureTransmission(true,false);
                            ParentDocForm.SetErrorOccurrence(ErrorCode, -1);
                            System.Threading.Thread.Sleep(1000);
                            SyncContext.Send(delegate(object _)
                                     {
                                         if (container != null)
                                         {
                                             container.Reinit(false,true);
                                         }
                                     }, null);
                        });
                }
            }
        }

        /// <summary>
        /// For each media window whose required command is On, recording is interrupted at once and
        /// then On is queued again, with 2000 as the third argument where EnqueueRecordCommand
        /// passes 0.
        /// </summary>
        public void BreakRecording()
        {
            for (int i = 0; i < TrackCount; ++i)
            {
                VideoContainer container = GetRegisteredVideoContainer(i);
                if (container != null)
                {
                    bool OngoingCapturePresent = false;
                    if (container.CaptureController != null)
                    {
                        RecordCommand rec = GetRequiredRecordCommand(i, false);
                        if (rec == RecordCommand.On)
                        {
                            container.CaptureController.SwitchRecordStageCore(RecordCommand.Interrupt);
                            OngoingCapturePresent = true;
                        }
                    }
                    if (OngoingCapturePresent && container.CaptureController != null)
                    {
                        container.CaptureController.EnqueueMediaState(MediaControllerRunState.None, RecordCommand.On, 2000, false);
                    }
                }
            }
        }
        /// <summary>
        /// Requires both a successful protector state and the VIDEO feature to be enabled.
        /// </summary>
        public bool VideoFeatureAvailable { get { return (Protector.Instance.State == ProtectorState.Success) && (Protector.Instance[RestrictedFeatures.VIDEO].IsEnabled); } }
    }
}
