/*
 * Drives one network camera for the EEG application: it connects, starts streaming, links video
 * and audio sinks to a window handle, records to segmented files, and forwards pan, tilt and zoom
 * commands. Requests arrive through the state queue callback, which runs MultiStart with retries
 * and then a record command. StartMediaTransmission and StopMediaTransmission walk the Connect,
 * Start, Link chain forward or backward under capturedevicelocker. Recording is a small state
 * machine in recStage: SwitchRecordStageCore moves it into a waiting stage, and the device's
 * StatusChanged events finish each transition through MediaSegmentRecordStart and
 * MediaSegmentRecordStop, which turn timestamps into session offsets on media segments. Continuous
 * camera moves run on background tasks coordinated by EventBreak and EventStopped.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;


using System.Windows.Forms;

using MediaLibraryContracts;

using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using MediaLibraryContracts.media;
using MediaLibraryContracts.imaging;
using System.Reflection;
using System.Net;
using System.ServiceModel;
using System.Net.Sockets;
using static Ralvidor.ObsaNor.Session;
using Ralvidor.EEG9.Protection;
using Ralvidor.Essentials;


namespace Ralvidor.EEG9
{
	/// <summary>
	/// Start and Link each require Connected, and StopMediaTransmission unwinds Link, Start and
	/// Connect in that reverse order.
	/// </summary>
	internal class MediaCaptureController : MediaController
	{
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		public MediaDeviceDescription Description;
		
		/// <summary>
		/// Replaced on every fresh Connect and set to null by Disconnect; StatusChanged is
		/// subscribed and unsubscribed together with it so that a replaced device no longer reaches
		/// this controller's handler.
		/// </summary>
		public ICaptureDevice CaptureDevice { get; private set; }

		/// <summary>
		/// Held for the whole of StartMediaTransmission and StopMediaTransmission, so a start and a
		/// stop never interleave their steps.
		/// </summary>
		object capturedevicelocker = new object();

		/// <summary>
		/// Volatile because other threads read these flags through Frustrated while a start or stop
		/// runs; both are also cleared in finally blocks so an exception cannot leave them set.
		/// </summary>
		public volatile bool StartingTransmission = false;
		public volatile bool StoppingTransmission = false;

		/// <summary>
		/// Cached by EjectOnvifInternals and cleared by DropOnvifInternals; GetImagingSettings and
		/// SetImagingSettings do nothing unless both this and imagingClient are set.
		/// </summary>
		MediaLibraryContracts.media.Profile onvifMediaProfile;
		ImagingPortClient imagingClient;
		/// <summary>
		/// Last imaging settings read on connect or written through SetImagingSettings; it is not
		/// refreshed from the camera otherwise.
		/// </summary>
		internal ImagingSettings20 CurrentOnvifImageSettings;

		/// <summary>
		/// Flag-style recording state: bits are tested with &amp; and combined with |, and the
		/// device event handlers move it between waiting and stable stages.
		/// </summary>
		RecordingStage recStage;

		/// <summary>
		/// Milliseconds WaitForStableRecordingStage keeps polling before it gives up.
		/// </summary>
		const int WaitTimeOut = 3000;

		/// <summary>
		/// Segment currently being written; set when a segment opens and nulled after its stop is
		/// processed.
		/// </summary>
		MediaSegment ActiveMediaSegment;

		/// <summary>
		/// Device timestamp and device time of the first segment; later segment times are computed
		/// as InitialDateTime plus the timestamp difference in milliseconds.
		/// </summary>
		long InitialStamp;
		DateTime InitialDateTime;

		/// <summary>
		/// Stop offsets of the previous segment, used as the start offsets of the next segment when
		/// the device rolls over to a new file without a new record command.
		/// </summary>
		long LastExpandedInputOffset;
		long LastExpandedOffset;

		/// <summary>
		/// Created in Link and nulled in Unlink: EventBreak asks a continuous camera move to end
		/// and EventStopped reports that it has ended.
		/// </summary>
		ManualResetEvent EventBreak;
		ManualResetEvent EventStopped;

		public override bool Broadcasting
		{
			get
			{
				// Needs all three steps of StartMediaTransmission done; sink commands and camera
				// commands are ignored otherwise.
				return Connected && Started && Linked;
			}
		}

		/// <summary>
		/// Serializes SwitchRecordStageCore; the segment event handlers do not take it, so waits
		/// inside the lock can still see recStage change.
		/// </summary>
		object RecordLocker = new object();

        /// <summary>
        /// Attempts per round in MultiStart when retries are enabled; a plain start gets one
        /// attempt.
        /// </summary>
        const int TotalConnectRetryCountMax = 3;

        /// <summary>
        /// Path handed to the device by the last record-on command; MediaSegmentRecordStart copies
        /// it into each new segment and updates its compact file name on rollover.
        /// </summary>
        MediaPath CurrentMediaPath = MediaPath.Empty;

        internal MediaCaptureController(MediaManager MediaMan, MediaDeviceDescription Description)
            : base(MediaMan)
        {
			_transmissionmode = MediaWindowTransmissionMode.Capture;
			this.Description = Description;
			CaptureDevice = null;

			// Binds the base class state queue to QueueStateCallBack, which handles the queued
			// start, stop and record requests.
			CreateMediaStateQueue();
		}

        public bool Connected { get; private set; }
		public bool Started { get; private set; }
		public bool Linked { get; private set; }

        /// <summary>
        /// True while the connection state is unknown or a start or stop is in progress;
        /// StartMediaTransmission sets ErrorState to Undetermined before connecting.
        /// </summary>
        public bool Frustrated
        {
			get
			{
				if (ErrorState == MediaErrorState.Undetermined)
				{
					return true;
				}

				return StartingTransmission || StoppingTransmission;
			}
		}


        /// <summary>
        /// RequestedState works as a request token: 1 while a start runs, 0 while a stop runs, -1
        /// when idle. It is set before taking the lock, so a stop called from another thread marks
        /// its request at once, and each step below rechecks it and skips the rest once it is no
        /// longer 1.
        /// </summary>
        public override bool StartMediaTransmission()
        {
            logger.Debug("StartMediaTransmission()");

            if (DebugMode) { }

            if (Description == null)
            {
                return false;
            }

            // A second start while one is running returns true at once without waiting for the
            // first to finish.
            if (RequestedState == 1)
            {
                return true;
            }


            bool Completed = false;

            try
            {
                RequestedState = 1;
                bool Successfull = true;

                if (DebugMode) { }

                lock (capturedevicelocker)
                {

                    if (DebugMode) { }

                    StartingTransmission = true;

                    if (!Connected)
                    {
                        // Frustrated reports true meanwhile, and the check after the chain turns
                        // this into OK only if every step succeeded.
                        this.ErrorState = MediaErrorState.Undetermined;
                    }

                    // Pending queued requests are dropped once this start holds the lock.
                    StateQueue.Clear();

                    // Each step runs only if it is not already done, every earlier step succeeded
                    // and no stop has replaced the request; Connect, Start and Link report their
                    // own failure in ErrorState.
                    if (!Connected)
                    {
                        if (Successfull && RequestedState == 1)
                        {
                            if (DebugMode) { }
                            logger.Debug("Connect");
                            Successfull = Connect();
                            if (DebugMode) { }
                        }
                    }

                    if (!Started)
                    {
                        if (Successfull && RequestedState == 1)
                        {
                            logger.Debug("Start");
                            if (DebugMode) { }

                            Successfull = Start();

                            if (DebugMode) { }

                        }
                    }

                    if (!Linked)
                    {
                        if (Successfull && RequestedState == 1)
                        {
                            logger.Debug("Link");
                            if (DebugMode) { }

                            Successfull = Link(TargetHandle);

                            if (DebugMode) { }
                        }
                    }

                    if (Successfull && RequestedState == 1)
                    {
                        if (DebugMode) { }

                        if (DebugMode) { }


						// Waits up to WaitTimeOut for any pending recording transition to settle;
						// a recording still running here is interrupted so the start ends with
						// recording off.
						WaitForStableRecordingStage(RecordingStage.NotRecording | RecordingStage.Recording);

						if (recStage == RecordingStage.Recording)
						{
							bool ok1 = SwitchRecordStageCore(RecordCommand.Interrupt);

							if (DebugMode) { }

							WaitForStableRecordingStage(RecordingStage.NotRecording);
						}

                        // Forced to NotRecording even if the wait timed out, which also moves
                        // recStage out of NotInit if it was there, so SwitchRecordStageCore can
                        // act from now on.
                        recStage = RecordingStage.NotRecording;

						if (DebugMode) { }
                    }

                    if (Successfull && ErrorState == MediaErrorState.Undetermined)
                    {
                        ErrorState = MediaErrorState.OK;
                    }


                    StartingTransmission = false;

                    if (DebugMode) { }
                }

                // Completed stays false if anything above throws; the exception still propagates
                // after the finally block.
                Completed = Successfull;
            }
            finally
			{
				StartingTransmission = false;

                // Only resets the token this call set; if a stop replaced it with 0, that value is
                // left for the stop to clear.
                if (RequestedState == 1)
                {
                    RequestedState = -1;
                }
            }

			if (DebugMode) { }

            return Completed;
        }

        /// <summary>
        /// Mirror of StartMediaTransmission: under the same lock it ends any recording, then
        /// unlinks, stops and disconnects, each step skipped once RequestedState is no longer 0. It
        /// returns true on every path past the Description check, including when a step fails.
        /// </summary>
        public override bool StopMediaTransmission(bool TerminateConnection)
        {
			if (DebugMode) { }

			logger.Debug("StopMediaTransmission()");

            if (Description == null)
            {
                return false;
            }

            if (RequestedState == 0)
            {
                return true;
            }

            try
            {
                RequestedState = 0;


                if (DebugMode)
				{
				}

                lock (capturedevicelocker)
				{
					if (DebugMode) { }

					StoppingTransmission = true;

                    if (RequestedState == 0)
                    {
                        if (DebugMode) { }

                        // Interrupt stops recording at once; the second wait gives the closing
                        // event up to WaitTimeOut to bring recStage back to NotRecording before
                        // the sinks are removed.
                        WaitForStableRecordingStage(RecordingStage.NotRecording | RecordingStage.Recording);
						if (recStage == RecordingStage.Recording)
						{
							bool ok1 = SwitchRecordStageCore(RecordCommand.Interrupt);
							if (DebugMode) { }

							WaitForStableRecordingStage(RecordingStage.NotRecording);
						}
                    }


                    if (Linked && RequestedState == 0)
                    {
                        if (DebugMode) { }

                        logger.Debug("Unlink");

                        this.Unlink();

                        if (DebugMode) { }
                    }

                    // The argument is overwritten here, so Stop and Disconnect run on every call
                    // whatever the caller passed.
                    TerminateConnection = true;

                    if (TerminateConnection)
                    {
                        if (Started && RequestedState == 0)
                        {
                            if (DebugMode) { }

                            logger.Debug("Stop");

                            this.Stop();

                            if (DebugMode) { }
                        }


                        if (Connected && RequestedState == 0)
                        {
                            if (DebugMode) { }

                            logger.Debug("Disconnect");

                            this.Disconnect();

                            if (DebugMode) { }
                        }

                    }

                    StoppingTransmission = false;
                }

				if (DebugMode) { }
				
			}
            finally
			{
				StoppingTransmission = false;

                if (RequestedState == 0)
                {
                    RequestedState = -1;
                }
            }


			if (DebugMode) { }

			return true;

		}

        protected override void CreateMediaStateQueue()
        {
            CreateMediaStateQueue(QueueStateCallBack);
        }

        /// <summary>
        /// Runs each queued request after its optional delay in milliseconds. Start requests bring
        /// the device up and then apply the record command, Stop tears the device down, and None
        /// only applies the record command. Record failures from a bad path or a failed record
        /// start are reported through MediaMan, and ErrorState is reset to OK afterwards.
        /// </summary>
        void QueueStateCallBack(MediaControllerQueueState Qstate)
        {
			if (DebugMode) { }
			
			if(Qstate.Delay > 0)
            Thread.Sleep(Qstate.Delay);

            bool ok1 = true;
			bool ok2 = true;

			switch (Qstate.RunState)
			{
				case MediaControllerRunState.Start_:
				case MediaControllerRunState.MultiStart:
					if (DebugMode) { }
					
					// Only MultiStart requests get TotalConnectRetryCountMax attempts and the
					// connection-failure dialog.
					bool multipleRetryCountEnabled = Qstate.RunState == MediaControllerRunState.MultiStart;
					ok1 = MultiStart(Qstate, multipleRetryCountEnabled);

					System.Threading.Thread.Sleep(200);

					// When the controller is deinitializing, the record command and the completion
					// callback are both skipped.
					if (Deinitializing)
					{
						if (DebugMode) { }

						return;
					}
					else
					{
						if (DebugMode) { }
						// The record command is applied whether or not the start succeeded; while
						// recStage is NotInit it returns false without acting.
						ok2 = SwitchRecordStageCore(Qstate.RecCmd);
						if (DebugMode) { }
					}

					break;
				case MediaControllerRunState.Stop:
					if (DebugMode) { }

					ok1 = StopMediaTransmission(true);
					break;
				case MediaControllerRunState.None:
					if (DebugMode) { }

					ok2 = SwitchRecordStageCore(Qstate.RecCmd);

					break;
			}

			// SwitchRecordStageCore also returns false for commands that had nothing to do, so
			// only these three error states are treated as a failed record start.
			if (!ok2)
			{
                if (ErrorState == MediaErrorState.Capture_RecordStartFail ||
                    ErrorState == MediaErrorState.RootPathInvalid ||
                    ErrorState == MediaErrorState.SubPathInvalid )
                {
					MediaMan.ProcessMediaError ( this, EEG9ErrorCode.VideoRecordStartFail);
                    ErrorState = MediaErrorState.OK;
                }                
            }

			if (Qstate.CallBack != null)
			{
                // The completion callback gets true as its second argument; its third is false
                // only for record-only requests.
                bool BubbleShow = Qstate.RunState != MediaControllerRunState.None;
                
                if (DebugMode) { }

                Qstate.CallBack(MediaIndex, true, BubbleShow);

			}
			else
			{
				if (DebugMode) { }
			}
		}

        /// <summary>
        /// Runs StartMediaTransmission in rounds. Within a round, a failure whose ErrorState shows
        /// a message box is retried after a 1 s pause up to the round's attempt count, but a
        /// critical error ends the round at once, and a half-made connection is torn down before
        /// the next attempt. After a failed round the user may be asked, and a dialog result of 1
        /// starts another round with one attempt. For example, with retries enabled and three
        /// non-critical failures, three attempts run with 1 s pauses and then the dialog is shown.
        /// </summary>
        private bool MultiStart(MediaControllerQueueState Qstate, bool MultipleRetryCountEnabled)
        {
			if (DebugMode) { }

			bool ok1 = false;

			int TotalConnectRetryCount = 1;

			if (MultipleRetryCountEnabled)
			{
				TotalConnectRetryCount = TotalConnectRetryCountMax;
			}

			bool intrerrupted = false;

			while (true)
			{
				ok1 = false;

				int RetryCount = 0;

                // Reset at the start of every round, including rounds started from the dialog.
                ErrorState = MediaErrorState.Undetermined;

				MediaErrorState opresult = MediaErrorState.Undetermined;

				string errormessage = null;

				while (true)
				{
					opresult = MediaErrorState.Undetermined;

					if (DebugMode) { }



					if (Qstate.CallBack != null)
					{
						// Reports each attempt through the callback with false as its second
						// argument before the start runs.
						Qstate.CallBack(MediaIndex, false, true);
					}

					ok1 = StartMediaTransmission();

					// In SilentMode, MultiStart returns false at once whatever the start result,
					// with no retries or dialogs.
					if (SilentMode)
					{
						return false;
					}

					// Success, or an error that does not show a message box, ends the round
					// without retrying; opresult then stays Undetermined.
					if (ok1 || !ErrorState.ShowsMessageBox())
					{
						break;
					}

					//If error is critical break firm
					opresult = ErrorState;
					errormessage = ErrorMessage;
					// A failed attempt can leave the device connected, so StopMediaTransmission
					// unwinds whatever steps did succeed before the next try.
					if (Connected)
					{
						StopMediaTransmission(true);
					}


					// Only the bits in CriticalMask are compared, so any error whose masked value
					// equals Critical ends the round without further attempts.
					if ((opresult & MediaErrorState.CriticalMask) == MediaErrorState.Critical)
					{
						break; 
					}
					
					// Example: with TotalConnectRetryCount 3, the counter reaches 1 and 2 after
					// the first two failures and the loop continues; after the third failure it
					// reaches 3 and the round ends.
					if ((++RetryCount) >= TotalConnectRetryCount)
					{
						break;
					}
					
					opresult = MediaErrorState.Undetermined;

					if (Qstate.CallBack != null)
					{
						Qstate.CallBack(MediaIndex, false, true);
					}

					Thread.Sleep(1000);

					intrerrupted = true;

					
				}


                if (SilentMode)
                {
                    return false;
                }

				
				// opresult holds the last failure of the round; a success or an error without a
				// message box ends MultiStart here.
				if (ok1 || !opresult.ShowsMessageBox())
				{
					break;
				}



				if (Qstate.CallBack != null)
				{

					if (DebugMode) { }

					Qstate.CallBack(MediaIndex, false, true);
				}

				Thread.Sleep(100);
			   
				string CameraName = this.GetCaption();
				string ErrorText = GetErrorDescription(opresult, errormessage);
				


				// When the manager is silent but this controller is not, no dialog is shown and
				// the current result is returned.
				if (MediaMan.SilentMode && !SilentMode)
                {
					return ok1;
                }

				int res = 0;

				// Send runs the dialog synchronously on the manager's synchronization context, so
				// res is set before the check below.
				MediaMan.SyncContext.Send(x =>
				{
					// The disabled-feature dialog appears only when error tips are off and no
					// other message box is open; otherwise res stays 0 and MultiStart ends.
					if (opresult == MediaErrorState.Capture_KeyFeatureDisabled)
					{
						if (VideoContainer.ErrorTipModeEnabled == false && Ralvidor.MBox.IsShown == false)
						{
#pragma warning disable          
							res = ErrorManager.ProcessError(EEG9ErrorCode.VideoKeyFeatureDisabled);
#pragma warning restore
						}
					}
					else
					{
						// Without retries enabled no connection dialog is shown, res stays 0 and
						// MultiStart ends after one round.
						if (MultipleRetryCountEnabled)
						{
							res = ErrorManager.ProcessError(EEG9ErrorCode.VideoDeviceConnectionFail, CameraName, ErrorText, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);
						}
					}

				}, null);


				// Any result other than 1 ends MultiStart; 1 starts a new round of a single
				// attempt.
				if (res != 1)
				{
					break;
				}
				else
				{
					TotalConnectRetryCount = 1;
				}

				
			}

			if (ok1 == false)
			{
				return false;
			}

			if (DebugMode) { }

			return ok1;
		}




        #region CaptureController



        /// <summary>
        /// Create capture device based on selected device info
        /// </summary>
        /// <param name="info">Pointer to selected device info object</param>
        /// <returns>On success returns created capture device, otherwise returns NULL</returns>
        ICaptureDevice CreateCaptureDevice(DiscoveryInfo info)
        {
            logger.Debug("CreateCaptureDevice()");

            ICaptureDevice cdev = null;

            // When the media core factory is missing, the core's own ErrorState is copied so
            // callers see why no device was made.
            IMediaFactory mfac = MediaCore.Factory;
            
            if (mfac != null)
            {
                cdev = mfac.Create<ICaptureDevice>(new object[] { info });
            }
            else
            {
                ErrorState = MediaCore.ErrorState;
            }

            return cdev;
        }

        /// <summary>
        /// Create capture device based on Description
        /// </summary>
        /// <param name="Description">MediaDeviceDescription object</param>
        /// <returns>On success returns MediaLibraryContracts.ICaptureDevice, otherwise returns NULL</returns>
        ICaptureDevice CreateCaptureDevice(MediaDeviceDescription Description)
        {
            // Only Onvif descriptions yield discovery info; other types set
            // Capture_InvalidDeviceType inside DescriptionToDiscoveryInfo and get null here.
            DiscoveryInfo info = this.DescriptionToDiscoveryInfo(Description);

            if (info != null)
            {
                return this.CreateCaptureDevice(info);
            }

            if (Description != null)
            {
                var dt = Description.DeviceType;
            }

            return null;
        }


        /// <summary>
        /// Connect to capture device with specified credentials and profile ID (or default profile is empty)
        /// </summary>
        /// <returns>On success returns true, othervise returns false</returns>
        public bool Connect()
        {
            if (Description == null)
            {
                return false;
            }

            // Returns false without doing anything when already connected, so callers check
            // Connected first, as StartMediaTransmission does.
            if (!Connected)
            {
                // A device left from a previous connection is disconnected and unhooked before a
                // new one is created.
                if (CaptureDevice != null)
                {
                    DisconnectFromCaptureDevice(CaptureDevice);
                    CaptureDevice.StatusChanged -= CaptureDevice_StatusChanged;
                    CaptureDevice = null;
                }

                CaptureDevice = CreateCaptureDevice(this.Description);

                if (CaptureDevice != null)
                {
                    // The handler is attached before connecting, so status events raised during
                    // connection and streaming reach this controller.
                    CaptureDevice.StatusChanged += CaptureDevice_StatusChanged;
                    NetworkCredential Credential = GetCredentials(Description);
                    string profileID = null;

                    if (Description.MediaProfile != null)
                    {
                        // The description's profile Id is matched against each profile's Token in
                        // InitializeMediaProfile.
                        profileID = Description.MediaProfile.Id;
                    }

                    string msg = null;
                    MediaErrorState ConnectionResult = ConnectToCaptureDevice(CaptureDevice, Credential, profileID, Description.DelayMilliseconds, ref msg);
                    
                    if (ConnectionResult == MediaErrorState.OK)
                    {
                        ErrorState = MediaErrorState.OK;
                        ErrorMessage = msg;

                        Connected = true;
                        return true;
                    }
                    else
                    {
                        // A failed connection keeps CaptureDevice and its handler attached; the
                        // next Connect or Disconnect releases them.
                        ErrorState = ConnectionResult;
                        ErrorMessage = msg;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Disconnect from capture device (if one is connected)
        /// </summary>
        /// <returns>Returns true if capture device was connected and no errors occured, otherwise returns false</returns>
        public bool Disconnect()
        {
            if (Description == null)
            {
                return false;
            }

            bool disconnected = false;
            
            if (Connected)
            {
                // Connected is cleared before the device call, so it is false even when the device
                // reports failure.
                this.Connected = false;
                // DisconnectFromCaptureDevice returns true for any non-null device, logging
                // instead of throwing when the device call fails.
                if (DisconnectFromCaptureDevice(CaptureDevice))
                {
                    disconnected = true;
                }
            }

            // Runs whether or not the device was connected, so a device left from a failed Connect
            // is also released.
            if (CaptureDevice != null)
            {
                CaptureDevice.StatusChanged -= CaptureDevice_StatusChanged;
                CaptureDevice = null;
            }

            return disconnected;
        }



		/// <summary>
		/// Filled from the device on each connect attempt; null before the first one, or when the
		/// device returns something other than a MediaProfile array.
		/// </summary>
		MediaProfile[] Profiles = null;

		public MediaProfile[] GetProfiles()
		{
			return Profiles;
		}

        /// <summary>
        /// Get list of avaliable media profiles and setup first profile from list
        /// </summary>
        /// <param name="ProfileID">Media profile ID to setup. If null or not matched then first profile is setuped.</param>
        /// <returns>Result of the profile setup</returns>
        MediaErrorState InitializeMediaProfile(string ProfileID)
        {
            try
            {

                logger.Debug("GetMediaProfiles");

                object rObj = CaptureDevice.GetMediaProfiles();
                this.Profiles = rObj as MediaProfile[];

                if (Profiles != null)
                {
                    // A null ID selects the first profile; an ID that matches no Token gives
                    // Capture_ProfileTokenFail instead of a fallback, and so does an empty profile
                    // list.
                    MediaProfile profile = null;

                    // find profile and set as current one
                    if (ProfileID == null)
                    {
                        // profile was not defined, selecting default 
                        if (Profiles.Length != 0)
                        {
                            profile = Profiles[0];
                        }
                    }
                    else
                    {
                        // need to check specified is valid
                        foreach (MediaProfile p in Profiles)
                        {
                            if (p.Token == ProfileID)
                            {
                                profile = p;
                                break;
                            }
                        }
                    }

                    if (profile != null)
                    {
                        logger.Debug("Setup");
                        if (CaptureDevice.Setup(new object[] { profile }))
                        {
							// Reading the ONVIF internals is optional: an exception there is only
							// logged and the profile setup still counts as OK.
							try
							{
								this.EjectOnvifInternals();
							}
							catch (Exception E)
							{
								logger.Warn(E);
							}

							return MediaErrorState.OK;
                        }
                        else
                        {
                            return MediaErrorState.Capture_SetupFail;
                        }
                    }
                    else
                    {
                        return MediaErrorState.Capture_ProfileTokenFail;
                    }

                }
                else
                {
                    return MediaErrorState.Capture_NoProfiles;
                }
            }
            catch (Exception E)
            {
                logger.Error("Media Profile fail: Exception " + E.ToString());
            }

            // Any exception, including one from GetMediaProfiles or Setup, ends as
            // Capture_ProfileInitializeFail.
            return MediaErrorState.Capture_ProfileInitializeFail;

        }

        /// <summary>
        /// Connect to capture device with specified parameters
        /// </summary>
        /// <param name="CaptureDevice">Capture device</param>
        /// <param name="Credential">User name and password of capture device</param>
        /// <param name="ProfileID">Profile to use (in null selects first profile)</param>
        /// <returns>Returns MediaErrorState.OK if connect operation was successfull</returns>
        MediaErrorState ConnectToCaptureDevice(ICaptureDevice CaptureDevice, NetworkCredential Credential, string ProfileID, int DelayMilliseconds, ref string _message)
        {
            _message = null;

            if (CaptureDevice == null)
            {
                return MediaErrorState.Capture_NullDevice;
            }
			
			// Gates are checked in order: null device, protector state, then the video feature;
			// none of them contacts the device.
			if(Protector.Instance.State != ProtectorState.Success)
			{
				return MediaErrorState.Capture_LicensePending;
			}

            if (MediaMan.VideoFeatureAvailable == false)
            {
                return MediaErrorState.Capture_KeyFeatureDisabled;
            }

            try
            {
                logger.Debug("Connect (" + Credential.UserName + ")");


                // Profile setup runs only after the device accepts the credentials, and its error
                // code is returned unchanged.
                if (CaptureDevice.Connect(new object[] { Credential }))
                {

					MediaErrorState ConnectionResult = InitializeMediaProfile(ProfileID);

					logger.Debug("Setup Result = " + ConnectionResult.ToString() );                    

					if (ConnectionResult == MediaErrorState.OK)
                    {
						// DelayTimeStamp, in milliseconds, is updated only after a full connect
						// and is later added to device time in GetDeviceTime.
						DelayTimeStamp = DelayMilliseconds;

						logger.Debug("DelayTimeStamp = " + DelayTimeStamp.ToString());

                        return MediaErrorState.OK;
                    }
                    else
                    {
                        return ConnectionResult;
                    }

                }
                else
                {
                    return MediaErrorState.Capture_ConnectFail;
                }
            }
            catch (System.ServiceModel.CommunicationException CommEx)
            {
                // For web-level failures the WebException status name becomes ErrorMessage, which
                // MultiStart passes to GetErrorDescription.
                WebException WebEx = CommEx.InnerException as WebException;

                if (WebEx != null)
                {
                    _message = WebEx.Status.ToString();

                    if (WebEx.Response != null)
                    {
                        if (DebugMode) { }
                    }
                }
                if (DebugMode)
                {
                }

                logger.Error("CaptureDevice Connect exception " + CommEx.ToString());

                return MediaErrorState.Capture_CommunicationException;
            }
            catch (System.Net.Sockets.SocketException SocketEx)
            {
                if (DebugMode)
                {
                }

                logger.Error("CaptureDevice Connect exception " + SocketEx.ToString());
                return MediaErrorState.Capture_SocketException;
            }
            catch (Exception E)
            {
                logger.Error("CaptureDevice Connect exception " + E.ToString());

                // An exception whose message is exactly RTSPResponse 503 maps to its own error
                // state; every other exception here becomes Capture_GlobalConnectFail.
                if (E.Message == "RTSPResponse 503")
                {
                    return MediaErrorState.Capture_BadRTCPResponse;
                }
                else if (DebugMode)
                {
                }

                return MediaErrorState.Capture_GlobalConnectFail;
            }


        }

		/// <summary>
		/// Reaches into the device implementation by reflection: it reads a non-public instance
		/// field named ImagingClient and a public property CurrentProfile, keeping each only if the
		/// value has the expected type. The client is cached until DropOnvifInternals, while the
		/// profile and current settings are re-read on each call. Nothing happens when the device
		/// lacks the Imaging capability.
		/// </summary>
		public void EjectOnvifInternals()
		{
			if (CaptureDevice != null && CaptureDevice.Capabilities.HasFlag(DeviceCapabilities.Imaging))
			{
				if (imagingClient == null)
				{
					FieldInfo clientField = CaptureDevice.GetType().GetField("ImagingClient", BindingFlags.Instance | BindingFlags.NonPublic);

					if (clientField != null)
					{
						object clientValue = clientField.GetValue(CaptureDevice);

						if (clientValue != null)
						{
							imagingClient = clientValue as ImagingPortClient;
						}
					}
				}

				if (imagingClient != null)
				{
					PropertyInfo profileProperty = CaptureDevice.GetType().GetProperty("CurrentProfile");

					if (profileProperty != null)
					{
						object profileValue = profileProperty.GetValue(CaptureDevice, null);

						if (profileValue != null)
						{
							onvifMediaProfile = profileValue as MediaLibraryContracts.media.Profile;

							if (onvifMediaProfile != null)
							{
								// Reading the settings is a request to the camera, so this runs on
								// every successful profile setup.
								CurrentOnvifImageSettings = GetImagingSettings();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Called after the device stops or disconnects, so imaging calls do nothing until
		/// EjectOnvifInternals runs again.
		/// </summary>
		public void DropOnvifInternals()
		{
			onvifMediaProfile = null;
			imagingClient = null;
		}

		/// <summary>
		/// Returns null unless both cached internals and the profile's video source configuration
		/// exist; the source token selects which video source is read.
		/// </summary>
		public ImagingSettings20 GetImagingSettings()
		{
			ImagingSettings20 settings = null;

			if (imagingClient != null && onvifMediaProfile != null)
			{
				var sourceConfiguration = onvifMediaProfile.VideoSourceConfiguration;

				if (sourceConfiguration != null)
				{
					string sourceToken = sourceConfiguration.SourceToken;
					settings = imagingClient.GetImagingSettings(sourceToken);
				}
			}

			return settings;
		}

		public void SetImagingSettings(ImagingSettings20 newSettings)
		{
			if (imagingClient != null && onvifMediaProfile != null)
			{
				var sourceConfiguration = onvifMediaProfile.VideoSourceConfiguration;

				if (sourceConfiguration != null)
				{
					string sourceToken = sourceConfiguration.SourceToken;
					imagingClient.SetImagingSettings(sourceToken, newSettings, true);
					// The cached copy changes only after the camera call returns; if it throws,
					// CurrentOnvifImageSettings keeps its old value.
					CurrentOnvifImageSettings = newSettings;
				}
			}
		}


        /// <summary>
        /// Disconnect specified capture device
        /// </summary>
        /// <param name="CaptureDevice">Capture devcide to disconect</param>
        bool DisconnectFromCaptureDevice(ICaptureDevice CaptureDevice)
        {
            logger.Debug("Disconnect()");

            if (CaptureDevice == null)
            {
                return false;
            }
            
            // Device exceptions are logged and swallowed; when Disconnect throws, the cached ONVIF
            // internals are left in place.
            try
            {
                CaptureDevice.Disconnect();
				DropOnvifInternals();
            }
            catch (Exception E)
            {
                if (DebugMode)
                {
                }

                logger.Error("CaptureDevice disconnect exception " + E.ToString());
                 
            }

            return true;
        }


        #endregion





        /// <summary>
        /// Reads the split length from configuration and clamps it to 1 through 86400 seconds; for
        /// example 0 becomes 1 s and 100000 becomes 86400 s, one day.
        /// </summary>
        TimeSpan GetSegmentDuration()
		{
			int SegmentDurationSeconds = Config.Data.MediaPar.VideoSplitSeconds;
			if (SegmentDurationSeconds < 1)
			{
				SegmentDurationSeconds = 1;
			}
			if (SegmentDurationSeconds > 86400)
			{
				SegmentDurationSeconds = 86400;
			}

			return TimeSpan.FromSeconds(SegmentDurationSeconds);
		}



		
        /// <summary>
        /// Connection delay in milliseconds copied from the description on a successful connect.
        /// </summary>
        public int DelayTimeStamp { get; private set; }







		/// <summary>
		/// Starts playback and waits for streaming, polling every 10 ms for up to 5000 ms, and
		/// fails early if the device drops its connection. Only after streaming begins is the
		/// segment duration pushed to the device and the segment offsets reset, so each start
		/// begins a fresh chain of segments.
		/// </summary>
		public bool Start()
        {
            logger.Trace("Start()");

            if (Description == null)
            {
                return false;
            }

            if (Connected && !Started)
            {
                logger.Debug( "Play");

                if (CaptureDevice.Play(new object[0]))
                {
                    logger.Debug( "waiting streaming...");

                    Stopwatch StopWatch = new Stopwatch();

                    StopWatch.Restart();

                    while (!CaptureDevice.IsStreaming)
                    {
                        Thread.Sleep(10);
                        
                        if (!CaptureDevice.IsConnected)
                        {
                            this.ErrorState = MediaErrorState.Capture_StartWaitFail;
                            return false;
                        }
                        
                        if (StopWatch.ElapsedMilliseconds > 5000)
                        {
                            this.ErrorState = MediaErrorState.Capture_StartTimeOutFail;
                            return false;
                        }
                    };


					// SegmentDuration is set through dynamic binding on the concrete device type,
					// so a device without a writable property of that name throws at runtime.
					TimeSpan SegmentDuration = GetSegmentDuration();


					((dynamic)CaptureDevice).SegmentDuration = SegmentDuration;
					logger.Debug("Segment duration = " + SegmentDuration.ToString() );


					LastExpandedOffset = 0;
						LastExpandedInputOffset = 0;
						ActiveMediaSegment = null;


                        ErrorState = MediaErrorState.OK;
                        Started = true;
                        return true;
                   
                }
                else
                {
                    this.ErrorState = MediaErrorState.Capture_StartFail;
                }
            }

            return false;
        }


        /// <summary>
        /// Started is cleared first and any device exception is swallowed, so Stop returns true
        /// whenever the device was connected and started.
        /// </summary>
        public bool Stop()
        {
            logger.Trace( "Stop()");

            if (Description == null)
            {
                return false;
            }

            if (Connected && Started)
            {
                Started = false;


                try
                {
                    CaptureDevice.Stop();
                   DropOnvifInternals();
                }
                catch (Exception)
				{
					if (DebugMode) { }

				}

				return true;
            }

            return false;
        }

        /// <summary>
        /// Link capture device to specified windows handle (media window)
        /// </summary>
        /// <param name="Handle">Windows handle to link</param>
        public bool Link(IntPtr Handle)
        {
            logger.Trace("Link()");

            if (Description == null)
            {
                return false;
            }

            if (Connected && !Linked)
            {


                // Only writes to the console; linking continues whatever ErrorState holds.
                if (this.ErrorState != MediaErrorState.OK) Console.WriteLine("INVALID ERROR STATE");

                // A zero handle and a handle that IsHandleValid rejects both fail with
                // Common_DeviceContextFail before any sink starts.
                if (Handle == IntPtr.Zero)
                {
                    this.ErrorState = MediaErrorState.Common_DeviceContextFail;
                    return false;
                }

                if (IsHandleValid(Handle))
                {
                    this.ResultHandle = Handle;
                }
                else
                {
                    this.ErrorState = MediaErrorState.Common_DeviceContextFail;
                    return false;
                }



                if (this.CaptureDevice != null && this.CaptureDevice.MediaSources != null)
                {
                    this.AudioSink = null;

                    // The audio sink starts only when audio playback is enabled and does not
                    // affect the result; success depends on the video sink alone.
                    this.AudioSink = AudioPlaybackEnabled 
					? StartSink(SinkMode.Audio, CaptureDevice.MediaSources.OfType<IMediaSourceEx<AudioContext>>().FirstOrDefault()) as IAudioSink 
					: null;

					bool inputAssigned = false;

					VideoSink = null;

					var sourceEx = CaptureDevice.MediaSources.OfType<IMediaSourceEx<VideoContext>>().FirstOrDefault();
					VideoSink = StartSink(SinkMode.Video, sourceEx) as IVideoSink;
					if (VideoSink != null)
					{
						inputAssigned = true;
					}

                    if (inputAssigned)
                    {
                        // Fresh events for each link; LaunchTask and WaitCommandToComplete use
                        // them, so continuous camera moves work only while linked.
                        EventStopped = new ManualResetEvent(false);
                        EventBreak = new ManualResetEvent(false);
                        Linked = true;
                        return true;
                    }
                    else
                    {
                        this.ErrorState = MediaErrorState.Common_SinkFail;
                    }

                }
                else
                {
                    // A debug device without media sources counts as linked with no sinks.
                    if (Description != null && Description.DeviceType == MediaDeviceDescriptionType.DebugDevice)
                    {
                        Linked = true;
                        return true;
                    }

                    this.ErrorState = MediaErrorState.Capture_MediaSourceFail;

                }
            }

            return false;
        }

        public bool Unlink()
        {
            logger.Trace( "Unlink()");

            if (Description == null)
            {
                return false;
            }

            if (Connected && Linked)
            {

                // Any continuous camera move is stopped first, because its loop uses EventBreak
                // and EventStopped, which are nulled next.
                WaitCommandToComplete();

                this.EventBreak = null;
                this.EventStopped = null;

                Linked = false;

                if (!IsHandleValid(this.ResultHandle))
                {
                    if (DebugMode) { }
                }

                // Sinks are stopped after Linked is cleared, so Broadcasting is false and sink
                // commands are ignored while they shut down.
                this.StopSink(SinkMode.Video, this.VideoSink);
                this.StopSink(SinkMode.Audio, this.AudioSink);

                return true;
            }

            return false;


        }


        /// <summary>
        /// Returns the device controller's current time, or the local clock if that is
        /// DateTime.MinValue, plus DelayTimeStamp milliseconds, never earlier than the session's
        /// last record start; without a capture session it returns DateTime.MinValue. Example:
        /// device time 10:00:00.000 with a 250 ms delay gives 10:00:00.250, but if the last record
        /// start was 10:00:01 the result is 10:00:01.
        /// </summary>
        DateTime GetDeviceTime()
        {
            DateTime res = new DateTime();


            if (Program.DeviceController.CaptureSession != null && Program.DeviceController.CaptureSession.Info != null)
            {
                DateTime _devtime = Program.DeviceController.GettDeviceCurrentTime();

             

                DateTime LocalTime = DateTime.Now;

                res = _devtime;

                if (res == DateTime.MinValue)
                {
                    res = DateTime.Now;
                }

                if (DelayTimeStamp != 0)
                {
                    res = res.AddMilliseconds(DelayTimeStamp);
                }

                if (res < Program.DeviceController.CaptureSession.Info.LastRecStartDateTime)
                {
                    res = Program.DeviceController.CaptureSession.Info.LastRecStartDateTime;
                }

            }

			logger.Trace( "GetDeviceTime " + res.ToDetailedTimeString(false));
			
            return res;
        }

        /// <summary>
        /// The first array element is the event code; for segment events the second is an object
        /// array whose first element is the FileSegment. Segment opening and closing go to
        /// MediaSegmentRecordStart and MediaSegmentRecordStop with the device time taken when the
        /// event is handled, and these calls are what move recStage out of its waiting stages.
        /// </summary>
        void CaptureDevice_StatusChanged(MediaLibraryContracts.ICaptureDevice device, object[] obj)
        {
			if (obj == null)
			{
				return;
			}

			if (obj.Length == 0)
			{
				return;
			}

			MediaEventCode op = (MediaEventCode)obj[0];

			if(DebugMode) { }
			
			logger.Debug( "CaptureDevice_StatusChanged " + op.ToString());

            switch (op)
            {
                case MediaEventCode.EventMediaViewerError:
                case MediaEventCode.EventMediaSourceError:
#pragma warning disable
                    // Viewer and source errors are reported to the manager without changing the
                    // recording state.
                    MediaMan.ProcessMediaError(this, EEG9ErrorCode.VideoBuffettingFail);
#pragma warning restore
					break;
                case MediaEventCode.RecordingSegmentOpening:
                    {

                        object[] args = (object[])obj[1];

                        FileSegment segment = (FileSegment)args[0];
                        MediaSegmentRecordStart(segment.FileName, this.GetDeviceTime(), segment.FirstTimestamp, segment.LastTimestamp);

                        break;
                    }
                case MediaEventCode.RecordingSegmentClosingReady:
                    {

                        object[] args = (object[])obj[1];

                        FileSegment segment = (FileSegment)args[0];
                        MediaSegmentRecordStop(segment.FileName, this.GetDeviceTime(), segment.FirstTimestamp, segment.LastTimestamp);

                        break;
                    }
                default:
                    break;
            }

            if (DebugMode) { }
        }

		public RecordingStage RecordStage
		{
			get
			{
				return recStage;
			}
		}


		public bool WaitForStableRecordingStage(RecordingStage TargetStage)
		{
			return WaitForStableRecordingStage(TargetStage, 0);
		}


		/// <summary>
		/// Polls recStage every 10 ms for up to WaitTimeOut (3000 ms) until it shares a bit with
		/// TargetStage; NotInit counts as stable at once. Passing Recording | NotRecording waits
		/// until either stage is reached. On timeout it returns false without changing recStage,
		/// which only the device event handlers and the callers move.
		/// </summary>
		public bool WaitForStableRecordingStage (RecordingStage TargetStage, int ID)
		{
			if (recStage == RecordingStage.NotInit)
			{
				return true;
			}

			if ((recStage & TargetStage) > 0)
			{
				return true;
			}


			Stopwatch StopWatch = new Stopwatch();

			StopWatch.Restart();


            bool res = true;

			if (DebugMode) { }


			do
			{
				if ((recStage & TargetStage) > 0)
				{
					if (DebugMode) { }

					return res;
				}

                Thread.Sleep(10);
			}
			while (StopWatch.ElapsedMilliseconds <= WaitTimeOut);

			if (DebugMode) { }
			
			res = false;

			if (DebugMode) { }
			
			return res;
		}



		object commandlocker = new object();

		/// <summary>
		/// Applies a record command under RecordLocker. On starts a new file from NotRecording and
		/// returns the device's Record result; Off and Interrupt ask the device to stop, and
		/// Interrupt also waits for the closing event. DoesNotMatter returns true; every other path
		/// returns false, including a stop that was issued, so callers read ErrorState to tell a
		/// failure from a no-op.
		/// </summary>
		public bool SwitchRecordStageCore(RecordCommand rec)
		{
            if (DebugMode) { }


            if (rec == RecordCommand.DoesNotMatter)
                return true;


            // While recStage is NotInit, no command is applied.
            if (recStage == RecordingStage.NotInit)
            {
                if (DebugMode) { }
                return false;
            }

            lock (RecordLocker)
			{

				if (DebugMode) { }

				//Wait in the signaling stage

				if (recStage == RecordingStage.WaitingInterruptingEventEnter ||
					recStage == RecordingStage.WaitingNotRecordingEventEnter ||
					recStage == RecordingStage.WaitingNotRecordingEventExit ||
					recStage == RecordingStage.WaitingRecordingEventEnter ||
					recStage == RecordingStage.WaitingRecordingEventExit)
				{

					if(DebugMode) { }

					bool ok1 = WaitForStableRecordingStage(RecordingStage.Recording | RecordingStage.NotRecording);

					// A transition still waiting for its device event gets up to WaitTimeOut to
					// finish; on timeout recStage is forced to NotRecording so this command can
					// proceed.
					if (!ok1)
					{
						if (DebugMode) { }
						recStage = RecordingStage.NotRecording;
					}
				
				}





				if (rec == RecordCommand.On)
				{
					if (recStage == RecordingStage.NotRecording)
					{

                        // The path comes from the bound session for this track; root validity,
                        // sub-path and file name are checked in that order, and each failure sets
                        // its own ErrorState and leaves recStage NotRecording.
                        MediaPath mpath = MediaMan.BoundSession.GetMediaPath(true, null, TargetTrackID, null);

                        if (mpath.IsValid)
                        {
                            if (mpath.BasePath.CheckPath(true))
                            {
                                if (string.IsNullOrEmpty(mpath.FullFileName) == false)
                                {

                                    if(CaptureDevice == null) return false;
                                    // A device that is already capturing is not asked to record
                                    // again.
                                    if (CaptureDevice.IsCapture)
                                    {
                                        if (DebugMode) { }
                                        return false;
                                    }


                                    if (DebugMode) { }


                                    bool ok2 = false;

                                    if (!CaptureDevice.IsCapture)
                                    {
                                        // Stored before Record is called because the
                                        // segment-opening handler reads it to attach the path to
                                        // the new segment.
                                        this.CurrentMediaPath = mpath;

                                        int iDelayRecordingTimeStampMS = 0;

                                        if (DebugMode) { }

                                        // Set before Record so the opening event finds the stage
                                        // that marks the first segment of a recording.
                                        recStage = RecordingStage.WaitingRecordingEventEnter;

                                        ok2 = CaptureDevice.Record(mpath.FullFileName, iDelayRecordingTimeStampMS);

                                        if (DebugMode) { }


                                        if (!ok2)
                                        {
                                            this.ErrorState = MediaErrorState.Capture_RecordStartFail;
                                        }

                                            return ok2;
                                    }
                                    else
                                    {
                                        if (DebugMode) { }
                                    }
                                }
                                else
                                {
                                    recStage = RecordingStage.NotRecording;
                                    ErrorState = MediaErrorState.TemporaryFileInvalid;
                                }
                            }
                            else
                            {
                                recStage = RecordingStage.NotRecording; 
                                ErrorState = MediaErrorState.SubPathInvalid;
                                ErrorMessage = mpath.FullFileName;
                            }
                        }
                        else
                        {
                            recStage = RecordingStage.NotRecording;
                            ErrorState = MediaErrorState.RootPathInvalid;
                        }
                    }
					else if (recStage == RecordingStage.Recording)
					{
						if (DebugMode) { }
					}
					else
					{
						if (DebugMode) { }
					}

				}
				else if(rec == RecordCommand.Off || rec == RecordCommand.Interrupt)
				{

					// Stops are applied only from Recording or NotRecording; other stages ignore
					// the command.
					if (recStage == RecordingStage.Recording || recStage == RecordingStage.NotRecording)
					{

                        if (CaptureDevice == null) return false;

                        bool ok1 = false;
						// A device that is not capturing just has recStage set to NotRecording; no
						// closing event is expected.
						if (CaptureDevice.IsCapture)
						{
							//For reasons linked with concurent processes we record different messages towards SWITCH OFF command:

							//This one is for live instanteneous stop

							if (rec == RecordCommand.Interrupt)
							{
								// Interrupt and Off use separate waiting stages so
								// MediaSegmentRecordStop can compute the stop offset differently
								// for each.
								recStage = RecordingStage.WaitingInterruptingEventEnter;
							}
							else
							{
								recStage = RecordingStage.WaitingNotRecordingEventEnter;
							}

							if (DebugMode) { }

                            if (CaptureDevice == null) return false;
                            // Record with a null path asks the device to stop; its result is not
                            // used.
                            ok1 = CaptureDevice.Record(null, 0);

							if (DebugMode) { }

							if (rec == RecordCommand.Interrupt)
							{
								if (DebugMode) { }

								// Only Interrupt waits here for the closing event; Off returns
								// while the stage is still waiting.
								WaitForStableRecordingStage(RecordingStage.NotRecording);
							}



						}
						else
						{
							if (DebugMode) { }

							recStage = RecordingStage.NotRecording;
						}


					}

					else
					{
						if (DebugMode) { }

					}
				}
			}

			if(DebugMode) { }
			
			return false;
		}


        /// <summary>
        /// Handles a segment-opening event. It accepts only WaitingRecordingEventEnter (first
        /// segment after a record command), NotRecording (the device rolled over to the next file)
        /// and WaitingNotRecordingEventEnter, and ignores any other stage. It registers a new media
        /// segment in the depository, computes its start offsets in the session and sets recStage
        /// to Recording, or back to NotRecording if no segment could be made.
        /// </summary>
        private void MediaSegmentRecordStart(string FileName_, DateTime devicetime, long FirstTimeStamp, long LastTimeStamp)
        {
            logger.Trace(">>> " + MediaIndex.ToString() + " WriteStart. File=" + FileName_ + " Time= " + devicetime.ToString() + " " + FirstTimeStamp.ToString() + "-" + LastTimeStamp.ToString() );

            logger.Trace(">>> " + MediaIndex.ToString() + " WriteStart. Enter Stage " + recStage.ToString());


			if (DebugMode) { }


			if (recStage == RecordingStage.NotInit)
			{
				if (DebugMode) { }
                return;
			}
			
			
			if (recStage == RecordingStage.WaitingRecordingEventEnter ||
				recStage == RecordingStage.NotRecording ||
				recStage == RecordingStage.WaitingNotRecordingEventEnter
				)
            {
            }
            else
            {

                if (DebugMode) { }
                return;
            }


			RecordingStage oldstage = recStage;

            // An intermediate stage, so waits for Recording or NotRecording keep waiting while the
            // segment is set up.
            recStage = RecordingStage.WaitingRecordingEventExit;

            bool isfirstsegment = false;

            // The first segment anchors device timestamps to device time; later segments reuse
            // that anchor.
            if (oldstage == RecordingStage.WaitingRecordingEventEnter)
            {
                this.InitialStamp = FirstTimeStamp;
                this.InitialDateTime = devicetime;

				LastExpandedOffset = 0;
				LastExpandedInputOffset = 0;

                isfirstsegment = true;
            }

            else if (oldstage == RecordingStage.NotRecording)
            {
                // On rollover only the file name changes; the rest of CurrentMediaPath is kept
                // from the record command.
                this.CurrentMediaPath.CompactFileName = Path.GetFileName ( FileName_ );
            }



            MediaSegment prevmediasegment = null;

            // With no valid path no segment is made and ActiveMediaSegment keeps its earlier
            // value, which is null after a completed stop.
            if (this.CurrentMediaPath.IsValid)
            {
                prevmediasegment = MediaMan.BoundSession.Depository.GetRecentMediaSegment ( TargetTrackID );
                var msg = MediaMan.CreateMediaSegment(Description, TargetTrackID );
                msg.TempMediaPath = this.CurrentMediaPath;
                MediaMan.BoundSession.Depository.AddMediaSegment(msg);
                ActiveMediaSegment  = msg;
            }



            if (ActiveMediaSegment != null) 
            {
				// Timestamps are treated as milliseconds: with InitialStamp 1000 and
				// FirstTimeStamp 61000 the segment starts 60 s after InitialDateTime.
				long TimeStampOffsetMillisecons = FirstTimeStamp - this.InitialStamp;

				DateTime DTStart = this.InitialDateTime.AddMilliseconds(TimeStampOffsetMillisecons);


				long OffsetExpandedStart = 0;
				long OffsetExpandedInputStart = -1;


				if (isfirstsegment)
				{
                    logger.Debug(MediaIndex.ToString() + " WriteStart. First Segment");

                    // NonConserved mode gives the expanded offset and Conserved mode the input
                    // offset, each kept separately on the segment.
                    OffsetExpandedStart = MediaMan.BoundSession.GetOffsetByAbsoluteDateTime(DTStart,
					    TimeRetrieveCalculationMode.None, TimeRetrieveTicksMode.NonConserved);

					OffsetExpandedInputStart = MediaMan.BoundSession.GetOffsetByAbsoluteDateTime(DTStart,
						TimeRetrieveCalculationMode.None, TimeRetrieveTicksMode.Conserved);



                    if (prevmediasegment != null)
                    {
						if (DebugMode) { }

						// A previous segment whose stop is still long.MaxValue is still open; it
						// is closed 100 units before the new start and its file is finalized.
						if (prevmediasegment.ExpandedOffsetStop == long.MaxValue)
						{
							prevmediasegment.ExpandedOffsetStop = OffsetExpandedStart - 100;
							prevmediasegment.ExpandedInputOffsetStop = OffsetExpandedInputStart - 100;

							string newname = "";
							prevmediasegment.FinalizeFile(ref newname);
						}

						// If the new start still falls before the previous stop, both offsets are
						// taken again from DTStart and the expanded one is moved past the locked
						// total; for example a start of 500 with LockedTotalExpandedSampleCountMax
						// 10000 becomes 10500. The input offset is not shifted.
						if (OffsetExpandedStart < prevmediasegment.ExpandedOffsetStop)
						{
							//This may happen if we are in different modes, e.g. one in VIEW mode and the other in INPUT mode
							if (DebugMode)
							{
								System.Windows.MessageBox.Show("RECORD START |ERROR!!!!! Media segments overlap. New: "
										+ OffsetExpandedStart.ToString()
										+ " Recent STOP: " + prevmediasegment.ExpandedOffsetStop.ToString()
										+ " Locked Total " + MediaMan.BoundSession.Parameters.LockedTotalExpandedSampleCountMax.ToString()
									);
							}

							OffsetExpandedStart = MediaMan.BoundSession.GetOffsetByAbsoluteDateTime(DTStart,
							TimeRetrieveCalculationMode.None, TimeRetrieveTicksMode.NonConserved);

							OffsetExpandedInputStart = MediaMan.BoundSession.GetOffsetByAbsoluteDateTime(DTStart,
								TimeRetrieveCalculationMode.None, TimeRetrieveTicksMode.Conserved);

							OffsetExpandedStart = OffsetExpandedStart + MediaMan.BoundSession.Parameters.LockedTotalExpandedSampleCountMax;

							if (DebugMode) { }
						}
                    }

					// The record icon is switched on only for the first segment, not on rollovers.
					ExecuteSinkCommand(MediaControllerCommand.RecordIcon, true);
				}
				else
				{
                    logger.Debug(MediaIndex.ToString() + " WriteStart. Next Segment");

                    // A rollover continues exactly where the previous segment stopped.
                    OffsetExpandedStart = LastExpandedOffset;
					OffsetExpandedInputStart = LastExpandedInputOffset;

					if (DebugMode)
					{
					}
				}


				ActiveMediaSegment.ExpandedOffsetStart = OffsetExpandedStart;
				// long.MaxValue marks the segment as open until MediaSegmentRecordStop or the next
				// first segment closes it.
				ActiveMediaSegment.ExpandedOffsetStop = long.MaxValue;
				ActiveMediaSegment.ExpandedInputOffsetStart = OffsetExpandedInputStart;
				ActiveMediaSegment.ExpandedInputOffsetStop = long.MaxValue;
				ActiveMediaSegment.AbsoluteStartTime = DTStart;

                logger.Debug(MediaIndex.ToString() + " Starting segment: " +  this.ActiveMediaSegment.ToString() );

                recStage = RecordingStage.Recording;
				ActiveMediaSegment.RecState = SegmentRecordState.Recording;

				UpdateAfterRecStageSwitch(false);

			}
            else
			{
				recStage = RecordingStage.NotRecording;
			}

            logger.Trace( ">>> " + MediaIndex.ToString() + " WriteStart. Exit Stage " + recStage.ToString());

            if (DebugMode) { }

		}


		/// <summary>
		/// Handles a segment-closing event. Closing after Off or Interrupt also turns the record
		/// icon off, while closing from Recording is a rollover and keeps it. The stop offsets are
		/// written to the active segment, which is finalized if longer than the configured
		/// significant length and otherwise deleted from disk and the depository. Its stop offsets
		/// become the start of the next rollover segment, and recStage ends as NotRecording.
		/// </summary>
		private void MediaSegmentRecordStop(string FileName_, DateTime devicetime, long FirstTimeStamp, long LastTimeStamp)
		{
            if (DebugMode) { }

            logger.Trace( ">>> " + MediaIndex.ToString() + " WriteStop. File=" + FileName_ + " Time= " + devicetime.ToString() + " " + FirstTimeStamp.ToString() + "-" + LastTimeStamp.ToString());
            logger.Trace( ">>> " + MediaIndex.ToString() + " WriteStop. Enter Stage " + recStage.ToString());

            if (DebugMode) { }



            bool switchtonotmessage = false;


			if (recStage == RecordingStage.WaitingNotRecordingEventEnter)
			{  
				switchtonotmessage = true;
			}
			else if (recStage == RecordingStage.WaitingInterruptingEventEnter)
			{
				switchtonotmessage = true;
			}
			else if(recStage == RecordingStage.Recording)
			{
				switchtonotmessage = false;
			}
			else if (recStage == RecordingStage.WaitingRecordingEventEnter)
			{
				// A close that arrives before the opening event of this recording is ignored.
				if (DebugMode) { }
				
				return;
			}
            else 
			{
				if (DebugMode) { }

				return;
			}


			RecordingStage oldstage = recStage;

			// An intermediate stage, so waits for a stable stage keep waiting while the segment is
			// closed.
			recStage = RecordingStage.WaitingNotRecordingEventExit;


			if (ActiveMediaSegment != null)
			{

				bool ExtremeStop = true;

					if (ActiveMediaSegment.RecState == SegmentRecordState.Recording)
				{
					

					// Same millisecond anchor as the start: LastTimeStamp minus InitialStamp added
					// to InitialDateTime.
					long TimeStampOffsetMillisecons = LastTimeStamp - this.InitialStamp;

					DateTime DTStop = this.InitialDateTime.AddMilliseconds(TimeStampOffsetMillisecons);

					long OffsetExpandedStop = 0;

					long OffsetExpandedInputStop = -1;

					// An interrupt ends the segment at the end of the recorded data rather than at
					// DTStop.
					if (oldstage == RecordingStage.WaitingInterruptingEventEnter)
					{
						if (MediaMan.BoundSession.Parameters.Inputing)
						{
							logger.Debug(MediaIndex.ToString() + " WriteStop. Interrupting in input mode");

							// In input mode the locked total plus the conserved samples recorded
							// so far, minus one, gives the expanded stop; the input stop is the
							// last input offset.
							OffsetExpandedStop = +MediaMan.BoundSession.Parameters.LockedTotalExpandedSampleCountMax + MediaMan.BoundSession.Parameters.TotalRecordedConservedSampleCount - 1;
							OffsetExpandedInputStop = MediaMan.BoundSession.Parameters.TotalExpandedSampleCountMax - 1;
						}
						else
						{
							logger.Debug(MediaIndex.ToString() + " WriteStop. Interrupting in view mode");


							// In view mode only the expanded stop is set, and the input stop is
							// -1.
							OffsetExpandedStop = MediaMan.BoundSession.Parameters.LockedTotalExpandedSampleCountMax - 1;
							OffsetExpandedInputStop = -1;
						}

					}
					else
					{
						logger.Debug(MediaIndex.ToString() + " WriteStop. Stopping in input mode");

						OffsetExpandedStop = MediaMan.BoundSession.GetOffsetByAbsoluteDateTime(DTStop,
						TimeRetrieveCalculationMode.None, TimeRetrieveTicksMode.NonConserved);

						OffsetExpandedInputStop = MediaMan.BoundSession.GetOffsetByAbsoluteDateTime(DTStop,
							TimeRetrieveCalculationMode.None, TimeRetrieveTicksMode.Conserved);


						// A stop before its own start in either timeline resets the stop to 0 and
						// the input stop to -1.
						if (OffsetExpandedInputStop < ActiveMediaSegment.ExpandedInputOffsetStart || OffsetExpandedStop < ActiveMediaSegment.ExpandedOffsetStart)
						{
							bool istest = Program.TestModeEnabled;

							OffsetExpandedStop = 0;
							OffsetExpandedInputStop = -1;
						}


					}


					ActiveMediaSegment.ExpandedOffsetStop = OffsetExpandedStop;
					ActiveMediaSegment.ExpandedInputOffsetStop = OffsetExpandedInputStop;
					ActiveMediaSegment.RecState = SegmentRecordState.Stopped;

                    logger.Debug(MediaIndex.ToString() + " Stopping segment: " + this.ActiveMediaSegment.ToString());


					if (DebugMode) { }

                    string _newname = null;


						// Configured seconds converted to session ticks; only segments longer than
						// this are finalized.
						long WorthLengthTicks = MediaMan.BoundSession.Parameters.SecondsToTicks ( Config.Data.MediaPar.SignificantVideoLengthSeconds );


					// ExtremeStop stays true, and the file is deleted below, when the segment is
					// too short, when finalizing fails, or when the segment was not in the
					// Recording state.
					if (ActiveMediaSegment.ExpandedOffsetLength > WorthLengthTicks)
					{
						if (ActiveMediaSegment.FinalizeFile(ref _newname))
                        {
							if (DebugMode) { }

                            ExtremeStop = false;                       
                        }
                        else
                        {
							if (DebugMode) { }
						}
					}
                    else
                    {
						if (DebugMode) { }
					}
                   
                    if (!ExtremeStop)
                    {
                        logger.Debug(MediaIndex.ToString() + " Renaming: " + FileName_ + " to " + _newname);

						if (DebugMode)
						{
						}
						
						// The media info backup is updated with the recording's path only when a
						// file was kept.
						if(MediaMan.BoundSession.Depository.MediaInfo!= null )
                        MediaMan.BoundSession.Depository.MediaInfo.UpdateBackUp ( this.CurrentMediaPath );
                    }
                    else
                    {
						logger.Debug(MediaIndex.ToString() + " Deleting: " + FileName_ );
						
						if (DebugMode){}
                    }

                }


				if (ExtremeStop)
				{
					if (DebugMode) { }
					
					// Deletion needs a valid temporary path; otherwise the segment stays in the
					// depository.
					if (ActiveMediaSegment.TempMediaPath.IsValid)
					{
						string _FullFileName = ActiveMediaSegment.TempMediaPath.FullFileName;

						if (DebugMode) { }
						
						_FullFileName.RemoveFile(10000, true);
						
						if (DebugMode) { }
					
						MediaMan.BoundSession.Depository.RemoveMediaSegment(ActiveMediaSegment);
					}
				}

				// Stored even when the segment was deleted, so a rollover still starts where this
				// one stopped.
				LastExpandedInputOffset = ActiveMediaSegment.ExpandedInputOffsetStop;
				LastExpandedOffset = ActiveMediaSegment.ExpandedOffsetStop;

				ActiveMediaSegment = null;
				// The EEG window is redrawn only when a file was kept.
				UpdateAfterRecStageSwitch(!ExtremeStop);
			}


			if (switchtonotmessage)
			{
				ExecuteSinkCommand(MediaControllerCommand.RecordIcon, false);
			}


			recStage = RecordingStage.NotRecording;

            logger.Trace( ">>> " + MediaIndex.ToString() + " WriteStop. Exit Stage " + recStage.ToString());

            if (DebugMode) { }



        }

        /// <summary>
        /// Schedules depository and header updates on a pool task that blocks on Send to the
        /// manager's synchronization context, so the calling event handler returns without waiting
        /// for that context. Media tracks are always refreshed while a session is bound; headers
        /// and the EEG window are touched only in input mode.
        /// </summary>
        private void UpdateAfterRecStageSwitch(bool UpdateEEGWindow)
        {
            Task UpdateTask = Task.Factory.StartNew(delegate
            {
                MediaMan.SyncContext.Send(_ =>
                {
					if (MediaMan.BoundSession == null)
					{
						return;
					}

                    bool WriteHeaders = false;

                   

                    MediaMan.BoundSession.Depository.UpdateMediaTracks(true, WriteHeaders);

                    if (!MediaMan.BoundSession.Parameters.Inputing)
                    {
						return;
                    }

                    MediaMan.BoundSession.ParentDoc.RequestWriteAllHeaders(true);

                    if (UpdateEEGWindow)
                    {
                        MediaMan.EegWindow.ComplexUpdate(PlotViewUpdateMode.All);
                    }
                }, null);

            });
		}


		/// <summary>
		/// Only Onvif descriptions are supported; the name and URI are passed through with two
		/// empty strings.
		/// </summary>
		DiscoveryInfo DescriptionToDiscoveryInfo(MediaDeviceDescription Description)
		{
			if (Description != null)
			{
                MediaDeviceDescriptionType dt = Description.DeviceType;

                if (dt == MediaDeviceDescriptionType.Onvif)
                {
                    OnvifDiscoveryInfo info = new OnvifDiscoveryInfo(Description.Name, Description.DeviceUri, "", "");
                    return info;
                }
                else
                {
					this.ErrorState = MediaErrorState.Capture_InvalidDeviceType;

					return null;
                }
            }

            return null;
		}


        /// <summary>
        /// Null or whitespace login and password both become empty strings, and a null description
        /// gives an empty credential; for example a login of three spaces is sent as empty.
        /// </summary>
        public static NetworkCredential GetCredentials(MediaDeviceDescription Description)
        {
            if (Description != null)
            {
                var result = Description.LoginStr ?? string.Empty;

                if (string.IsNullOrWhiteSpace(result))
				{
					result = "";
				}

                var pswd = Description.PasswordStr ?? string.Empty;

                if (string.IsNullOrWhiteSpace(pswd))
				{
					pswd = "";
				}

                NetworkCredential res = new NetworkCredential(result, pswd);

                return res;
            }

            return new NetworkCredential ( "", "");
        }



        /// <summary>
        /// Turns a UI camera command into a device command name and arguments. The Continuous flag
        /// is tested first and maps Up and Down to zoom; Directive maps directions to pan and tilt;
        /// None stops all movement. For example Directive with Left and Up and PanFactor 0.5 gives
        /// ContinuousMove with x -0.5, y 0.5, zoom 0 and the configured PTZ timeout.
        /// </summary>
        public override void ExecuteCommand(MediaControllerCommand cmd, bool Async = true)
		{
			object[] args = null;
			string command = null;


			var scanInterval = Config.Data.MediaPar.PtzTimeout;

			//If command is accepted for continuios execution
			if ((cmd & MediaControllerCommand.Continuous) > 0)
			{
				float xspeed = 0;
				float yspeed = 0;
				float zspeed = 0;

				if (cmd.VDirection() == MediaControllerCommand.Up)
				{
                    // Up zooms with a negative speed and Down with a positive one.
                    zspeed = -1 * Config.Data.MediaPar.ZoomFactor;
				}
				else if (cmd.VDirection() == MediaControllerCommand.Down)
				{
                    zspeed = 1 * Config.Data.MediaPar.ZoomFactor;
				}

				// A continuous command without Up or Down sends nothing.
				if (zspeed != 0f)
				{
					command = "ContinuousMove";
					args = new object[] { xspeed, yspeed, zspeed, scanInterval };
				}

			}
			else if ((cmd & MediaControllerCommand.Directive) > 0)
			{
				float xspeed = 0;
				float yspeed = 0;

				if (cmd.HDirection() == MediaControllerCommand.Left)
				{
                    xspeed = -1 * Config.Data.MediaPar.PanFactor;
				}
				else if (cmd.HDirection() == MediaControllerCommand.Right)
				{
                    xspeed = 1 * Config.Data.MediaPar.PanFactor;
				}

				if (cmd.VDirection() == MediaControllerCommand.Up)
				{
                    yspeed = 1 * Config.Data.MediaPar.PanFactor;
				}
				else if (cmd.VDirection() == MediaControllerCommand.Down)
				{
                    yspeed = -1 * Config.Data.MediaPar.PanFactor;
				}

				if (xspeed != 0 || yspeed != 0)
				{
					command = "ContinuousMove";
					args = new object[] { xspeed, yspeed, 0f, scanInterval };
				}
			}
			else if (cmd == MediaControllerCommand.None)
			{
				command = "StopMove";
				args = new object[] { true, true };
			}
			else if (Program.TestModeEnabled)
			{
				System.Windows.MessageBox.Show("Unknown command tag " + cmd.ToString() );
			}

			if (command != null)
			{
				// The Continuous flag decides whether LaunchTask repeats the device command or
				// runs it once.
				this.ExecuteCommand(command, args, (cmd & MediaControllerCommand.Continuous) != 0, Async);
			}

		}
        

        private delegate bool MediaDeviceCommandAction();

        public bool ExecutingContinuousAction { get; private set; }

        /// <summary>
        /// The synchronous path requires a description and a broadcasting device. While a
        /// continuous action runs, only StopMove gets through, after WaitCommandToComplete has
        /// broken the loop; if the loop is still running after that wait, the command is dropped.
        /// Device exceptions inside the action become a false result.
        /// </summary>
        public void _ExecuteCommand(string command, object[] parameters, bool Continuous, bool Async)
        {


			if (Async == false)
			{
				if (Description == null)
				{
					return;
				}

				if (Broadcasting)
				{


					if (ExecutingContinuousAction)
					{
						if (command == "StopMove")
						{
							WaitCommandToComplete();
						}
						else
						{
							return;
						}

					}

					if (this.ExecutingContinuousAction)
					{
						return;
					}




					var action = new MediaDeviceCommandAction(() =>
					{
						try
						{
							CaptureDevice.ExecuteCommand(command, parameters);
							return true;
						}
						catch (Exception)
						{
						}

						return false;
					});

					LaunchTask(action, Continuous);
				}
			}
			else 
			{
				// The asynchronous path only schedules a task under commandlocker; the lock does
				// not cover the command itself.
				lock (commandlocker)
				{
					var task = Task.Factory.StartNew(() =>
					{ 
						ExecuteCommand(command, parameters, Continuous, false);

						});
				}
			}
        }

		/// <summary>
		/// Ignores Async and always runs the synchronous path on a pool task; the continuation runs
		/// on the caller's synchronization context and does nothing.
		/// </summary>
		public void ExecuteCommand ( string command, object[] parameters, bool Continuous, bool Async )
		{
			var task = Task.Factory.StartNew(() =>
			{
				_ExecuteCommand(command, parameters, Continuous, false);

			});


			var ct = task.ContinueWith(t =>
			{
				return;
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}





		/// <summary>
		/// Signals the running continuous action to stop and waits up to 10 s for it to confirm; it
		/// returns either way, so _ExecuteCommand rechecks ExecutingContinuousAction afterwards.
		/// </summary>
		private void WaitCommandToComplete()
        {

            if (ExecutingContinuousAction)
            {
                EventBreak.Set();
                EventStopped.WaitOne(10000);
            }
        }

        /// <summary>
        /// Runs the action on a pool task. A continuous action repeats every 20 ms until EventBreak
        /// is set or a call fails, then sets EventStopped; ExecutingContinuousAction is true for
        /// the loop's duration and cleared in finally. A non-continuous action runs once. The task
        /// result is always true and is not observed.
        /// </summary>
        private void LaunchTask(MediaDeviceCommandAction action, bool Continuous )
        {
            if (action == null)
                return;


            Task<bool> task = Task.Factory.StartNew<bool>(() =>
            {
                bool ans = false;

                if (Continuous)
                {
                    try
                    {
                        ExecutingContinuousAction = true;


                        // Both events are reset before the loop so a break signal from an earlier
                        // move does not end this one at once.
                        EventStopped.Reset();
                        EventBreak.Reset();


                        do
                        {
                            ans = action();

                            if (!ans)
                            {
                                EventStopped.Set();
                                break;
                            }

                            Thread.Sleep(20);

                        } while (!EventBreak.WaitOne(0, true));


                        EventStopped.Set();


                    }
                    finally
                    {
                        ExecutingContinuousAction = false;
                    }

                }
                else
                {
                    ans = action();
                }

                return true;

            }  );
        }


		/// <summary>
		/// Returns false when there is no description and null when not broadcasting; otherwise the
		/// base class handles the command.
		/// </summary>
		public override object ExecuteSinkCommand ( MediaControllerCommand Command, object obj = null, object obj2 = null )
		{
			if (Description == null)
			{
				return false;
			}

			if (Broadcasting)
			{
				return base.ExecuteSinkCommand(Command, obj, obj2);
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// The caption comes from the description when it derives from MediaDeviceParametersBase;
		/// otherwise it is empty.
		/// </summary>
		public override string GetCaption()
		{
			MediaDeviceParametersBase Adescr = Description as MediaDeviceParametersBase;


			if (Adescr != null)
			{
				return Adescr.GetDescription();
			}
			else
			{
				return "";
			}
		}
	}
}
