using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The video of one media window (MediaIndex 0 or 1, track MediaIndex + 1): while the session
	/// records it shows the camera of that role through a capture controller; while it is reviewed
	/// it plays the track's file through the playback controller the media manager assigns.
	/// </summary>
	internal class VideoContainer : UserControl
	{
		/// <summary>Capture errors are shown as tips on the window instead of message boxes.</summary>
		public static bool ErrorTipModeEnabled;

		private readonly MediaManager MediaMan;
		private readonly Panel videoArea = new Panel { BackColor = Color.Black };
		private MediaPlaybackController playbackController;

		public VideoContainer(MediaManager MediaMan, int MediaIndex)
		{
			this.MediaMan = MediaMan;
			this.MediaIndex = MediaIndex;
			BackColor = Color.Black;
			Dock = DockStyle.Fill;
			Controls.Add(videoArea);
			videoArea.MouseUp += (o, e) =>
			{
				if (e.Button == MouseButtons.Right && MediaMan.ParentDocForm != null)
					MediaMan.ParentDocForm.ContextMan.ShowVideoContextMenu(this);
			};
			UpdateLayout();
		}

		public int MediaIndex { get; private set; }

		/// <summary>The media track this window shows: 1 for the first window, 2 for the second.</summary>
		public int TrackID
		{
			get { return MediaIndex + 1; }
		}

		public MediaWindowMode WindowMode { get; set; }

		public MediaWindowTransmissionMode TransmissionMode { get; private set; }

		public MediaCaptureController CaptureController { get; private set; }

		/// <summary>The sound level of this window's player, 0..1, kept in the media settings.</summary>
		public float Volume
		{
			get { return Config.Data.MediaPar.GetVolume(MediaIndex); }
			set { Config.Data.MediaPar.SetVolume(MediaIndex, value); }
		}

		public bool LockControlPanelMode
		{
			get { return MediaIndex == 0 ? Config.Data.MediaPar.LockControlPanel_1 : Config.Data.MediaPar.LockControlPanel_2; }
		}

		public void SetLockControlPanelMode(bool Locked)
		{
			if (MediaIndex == 0)
				Config.Data.MediaPar.LockControlPanel_1 = Locked;
			else
				Config.Data.MediaPar.LockControlPanel_2 = Locked;
			UpdateLayout();
		}

		/// <summary>No picture can come: the playback file could not be opened, or nothing is assigned.</summary>
		public bool IsFrustrated
		{
			get
			{
				if (TransmissionMode == MediaWindowTransmissionMode.Playback)
					return playbackController == null || playbackController.Frustrated;
				return TransmissionMode != MediaWindowTransmissionMode.Capture;
			}
		}

		public MediaController GetActiveController()
		{
			if (TransmissionMode == MediaWindowTransmissionMode.Capture)
				return CaptureController;
			if (TransmissionMode == MediaWindowTransmissionMode.Playback)
				return playbackController;
			return null;
		}

		/// <summary>
		/// Chooses what the window shows from the session's state: the camera while recording,
		/// playback while reviewing, nothing without a session or camera.
		/// </summary>
		public void Reinit(bool UserAction, bool UpdateEnabled)
		{
			Session session = MediaMan.BoundSession;
			if (session == null)
			{
				TerminateTransmissions(true);
				TransmissionMode = MediaWindowTransmissionMode.Blank;
			}
			else if (session.Parameters.Inputing)
			{
				TerminatePlaybackTransmission();
				TransmissionMode = MediaWindowTransmissionMode.Capture;
				MediaDeviceDescription description = Config.Data.MediaPar.GetMediaDeviceDescription((MediaDeviceRole)TrackID);
				if (description == null)
				{
					TerminateCaptureTransmission(true, false);
					TransmissionMode = MediaWindowTransmissionMode.Blank;
				}
				else
				{
					if (CaptureController == null)
					{
						CaptureController = MediaMan.GetMediaCaptureController(description, TrackID)
							?? MediaMan.CreateMediaCaptureController(description, TrackID);
						CaptureController.Initialize(MediaIndex, SynchronizationContext.Current, videoArea.Handle, MediaErrorState.Undetermined);
					}
					CaptureController.EnqueueMediaState(MediaControllerRunState.Start_, MediaMan.GetRequiredRecordCommand(MediaIndex, UserAction), 0, UpdateEnabled);
				}
			}
			else
			{
				TerminateCaptureTransmission(true, false);
				TransmissionMode = MediaWindowTransmissionMode.Playback;
			}
			Redraw(true);
		}

		/// <summary>
		/// Plays Path from TimeMilliseconds in this window; an empty path stops the playback.
		/// True when the window's controller changed.
		/// </summary>
		public bool SwitchPlaybackController(MediaPath Path, double TimeMilliseconds, MediaDeviceParameters DeviceParameters)
		{
			if (!Path.IsValid)
			{
				bool had = playbackController != null;
				TerminatePlaybackTransmission();
				return had;
			}
			MediaPlaybackController controller = MediaMan.GetMediaPlaybackController(Path.FullFileName, TimeMilliseconds, DeviceParameters);
			if (controller == playbackController)
				return false;
			TerminatePlaybackTransmission();
			playbackController = controller;
			TransmissionMode = MediaWindowTransmissionMode.Playback;
			controller.Initialize(MediaIndex, SynchronizationContext.Current, videoArea.Handle, MediaErrorState.Undetermined);
			controller.StartMediaTransmission();
			return true;
		}

		public void TerminateCaptureTransmission(bool TerminateConnection, bool Async)
		{
			MediaCaptureController controller = CaptureController;
			if (controller == null)
				return;
			CaptureController = null;
			if (Async)
				ThreadPool.QueueUserWorkItem(s => controller.StopMediaTransmission(TerminateConnection));
			else
				controller.StopMediaTransmission(TerminateConnection);
		}

		private void TerminatePlaybackTransmission()
		{
			if (playbackController != null)
			{
				playbackController.StopMediaTransmission(false);
				playbackController = null;
			}
		}

		public void TerminateTransmissions(bool Async)
		{
			TerminateCaptureTransmission(true, Async);
			TerminatePlaybackTransmission();
		}

		/// <summary>Asks the active controller's picture to follow the window's size.</summary>
		public void UpdateSinkStatuses()
		{
			MediaController controller = GetActiveController();
			if (controller != null)
				controller.ExecuteSinkCommand(MediaControllerCommand.UpdateSize);
		}

		/// <summary>Playback follows the session's time: the picture is brought to the current position.</summary>
		public void UpdateScrollMapping()
		{
			UpdateSinkStatuses();
			Redraw(false);
		}

		/// <summary>The picture fills the window.</summary>
		public void UpdateLayout()
		{
			videoArea.Bounds = ClientRectangle;
		}

		public void Redraw(bool UpdateSize)
		{
			if (UpdateSize)
				UpdateSinkStatuses();
			videoArea.Invalidate();
			Invalidate();
		}

		public void Localize()
		{
			Redraw(false);
		}

		public void SwitchUserRecordCommand(int MediaIndex)
		{
			MediaMan.SwitchUserRecordModeCommand(MediaIndex);
		}

		public void MediaPlaybackSingleCommand()
		{
			MediaMan.TogglePlaybackCommand(TrackID);
		}

		public void ShowApplicationOptions()
		{
			if (MediaMan.ParentDocForm != null)
				MediaMan.ParentDocForm.ShowApplicationOptions(typeof(VideoOptionsPage), ApplicationOptionsFlags.Single);
		}

		public void DestroyContents()
		{
			TerminateTransmissions(false);
			Controls.Clear();
			videoArea.Dispose();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateLayout();
		}
	}
}
