using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls.Media;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The video of one media window (MediaIndex 0 or 1, track MediaIndex + 1): while the session
	/// records it shows the camera of that role through a capture controller; while it is reviewed
	/// it plays the track's file through the playback controller the media manager assigns. The picture
	/// goes to a video panel; under it the capture panel (record, zoom, sound) or the playback panel
	/// (play, frames, speed, sound) of that mode, both with the full screen and the video options.
	/// </summary>
	internal class VideoContainer : UserControl
	{
		/// <summary>Capture errors are shown as tips on the window instead of message boxes.</summary>
		public static bool ErrorTipModeEnabled;

		private readonly MediaManager MediaMan;
		private readonly VideoPanel videoArea = new VideoPanel();
		private readonly CapturePanel capturePanel = new CapturePanel { Dock = DockStyle.Bottom, Visible = false };
		private readonly PlaybackPanel playbackPanel = new PlaybackPanel { Dock = DockStyle.Bottom, Visible = false };
		private MediaPlaybackController playbackController;

		public VideoContainer(MediaManager MediaMan, int MediaIndex)
		{
			this.MediaMan = MediaMan;
			this.MediaIndex = MediaIndex;
			BackColor = Color.Black;
			Dock = DockStyle.Fill;
			videoArea.SetCustomStyle();
			Controls.Add(videoArea);
			Controls.Add(capturePanel);
			Controls.Add(playbackPanel);
			// The video panel lets the mouse through to the container (where the host has no hit test, it takes it itself).
			foreach (Control control in new Control[] { this, videoArea })
				control.MouseUp += (o, e) =>
				{
					if (e.Button == MouseButtons.Right && MediaMan.ParentDocForm != null)
						MediaMan.ParentDocForm.ContextMan.ShowVideoContextMenu(this);
				};

			capturePanel.RecordButton.Click += delegate { SwitchUserRecordCommand(MediaIndex); UpdatePanels(); };
			capturePanel.ZoomInButton.MouseDown += delegate { CaptureController?.ExecuteCommand(MediaControllerCommand.Zoom | MediaControllerCommand.Up | MediaControllerCommand.Continuous); };
			capturePanel.ZoomOutButton.MouseDown += delegate { CaptureController?.ExecuteCommand(MediaControllerCommand.Zoom | MediaControllerCommand.Down | MediaControllerCommand.Continuous); };
			capturePanel.ZoomInButton.MouseUp += delegate { CaptureController?.ExecuteCommand(MediaControllerCommand.None); };
			capturePanel.ZoomOutButton.MouseUp += delegate { CaptureController?.ExecuteCommand(MediaControllerCommand.None); };
			playbackPanel.PlayButton.Click += delegate { MediaPlaybackSingleCommand(); };
			playbackPanel.PrevFrameButton.Click += delegate { MediaMan.MoveDelta(-1); };
			playbackPanel.NextFrameButton.Click += delegate { MediaMan.MoveDelta(1); };
			playbackPanel.SpeedDownButton.Click += delegate { MediaMan.ChangeSpeedBoost(-1); };
			playbackPanel.SpeedUpButton.Click += delegate { MediaMan.ChangeSpeedBoost(1); };
			foreach (IMediaButton button in new[] { capturePanel.FullScreenButton, playbackPanel.FullScreenButton })
				button.Click += delegate { MediaMan.SwitchMediaWindowFullScreenState(MediaIndex, null); };
			foreach (IMediaButton button in new[] { capturePanel.SettingsButton, playbackPanel.SettingsButton })
				button.Click += delegate { ShowApplicationOptions(); };
			foreach (IMediaButton button in new[] { capturePanel.MuteButton, playbackPanel.MuteButton })
				button.Click += delegate { SetVolume(Volume > 0 ? 0 : 1); };
			foreach (IVolumeSlider slider in new[] { capturePanel.VolumeSlider, playbackPanel.VolumeSlider })
				slider.VolumeChanged += (o, volume) => SetVolume(volume);
			UpdateLayout();
		}

		/// <summary>The sound of this window's player, kept in the settings and shown by both panels.</summary>
		private void SetVolume(float volume)
		{
			Volume = volume;
			MediaController controller = GetActiveController();
			if (controller != null)
				controller.ExecuteSinkCommand(MediaControllerCommand.Volume, volume);
			UpdatePanels();
		}

		/// <summary>The panel of the window's mode shows, with the state of its buttons.</summary>
		private void UpdatePanels()
		{
			capturePanel.Visible = TransmissionMode == MediaWindowTransmissionMode.Capture;
			playbackPanel.Visible = TransmissionMode == MediaWindowTransmissionMode.Playback;
			capturePanel.RecordButton.Checked = Config.Data.MediaPar.GetRecordSyncMode(MediaIndex);
			playbackPanel.PlayButton.Checked = MediaMan.Playing;
			capturePanel.MuteButton.Checked = playbackPanel.MuteButton.Checked = Volume <= 0;
			capturePanel.VolumeSlider.Volume = playbackPanel.VolumeSlider.Volume = Volume;
			bool fullScreen = Parent is FullScreenVideoForm;
			capturePanel.FullScreenButton.Checked = playbackPanel.FullScreenButton.Checked = fullScreen;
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
			UpdateLayout();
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

		/// <summary>The active controller's picture follows the size of the video panel.</summary>
		public void UpdateSinkStatuses()
		{
			MediaController controller = GetActiveController();
			if (controller != null)
				controller.ExecuteSinkCommand(MediaControllerCommand.UpdateSize, videoArea.ClientRectangle);
		}

		/// <summary>Playback follows the session's time: the picture is brought to the current position.</summary>
		public void UpdateScrollMapping()
		{
			UpdateSinkStatuses();
			Redraw(false);
		}

		/// <summary>The picture fills the window above the panel of its mode.</summary>
		public void UpdateLayout()
		{
			UpdatePanels();
			Rectangle area = ClientRectangle;
			foreach (Control panel in new Control[] { capturePanel, playbackPanel })
				if (panel.Visible)
					area.Height -= panel.Height;
			videoArea.Bounds = area;
		}

		/// <summary>
		/// The picture follows the window; without one the window is cleared and shows why its
		/// controller has none (ErrorTipModeEnabled: as the window's own text, not a message box).
		/// </summary>
		public void Redraw(bool UpdateSize)
		{
			if (UpdateSize)
				UpdateSinkStatuses();
			MediaController controller = GetActiveController();
			bool failed = (controller != null) && (controller.ErrorState != MediaErrorState.OK) && (controller.ErrorState != MediaErrorState.Undetermined);
			if ((IsFrustrated || failed) && videoArea.IsHandleCreated)
			{
				videoArea.Clear();
				if (failed)
					using (Graphics graphics = Graphics.FromHwnd(videoArea.Handle))
						TextRenderer.DrawText(graphics, controller.GetErrorDescription(), Font, videoArea.ClientRectangle, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
			}
			Invalidate();
		}

		public void Localize()
		{
			capturePanel.UpdateText();
			playbackPanel.UpdateText();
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
			capturePanel.Dispose();
			playbackPanel.Dispose();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateLayout();
		}
	}
}
