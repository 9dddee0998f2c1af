/*
 * Prepares and shows two context menus, one for a video window and one for a biofeedback presenter
 * window. Each Show method stores the container it was opened for and sets the item texts. It then
 * raises Owner.CommandsUpdating while it copies enabled and pressed states from the owner's
 * commands or from the biofeedback manager, and pops the menu up only after the flag is cleared
 * again. The item handlers act on the stored container or on the manager. The toggle handlers that
 * check the flag ignore the Pressed changes made while the menu is being prepared.
 */
using System;
using System.Windows.Forms;

using Elegant.Ui;

using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

using Ralvidor.EEG9.BioFeedback;

namespace Ralvidor.EEG9
{
	internal partial class ContextMenuManager : UserControl
	{
		#region Context Menu

		/// <summary>
		/// Отобразить контекстное меню для окна показа видеограммы
		/// </summary>
		/// <param name="_VideoCon">Окно показа видеопотока</param>
		public void ShowVideoContextMenu( VideoContainer _VideoCon )
		{
			// Without a media manager no menu is shown, and VideoCon keeps whatever window it held
			// before.
			if (Owner.MediaMan == null)
				return;

			// Stored so the click handlers below act on the window the menu was opened for.
			VideoCon = _VideoCon;

			MediaTrack track = null;

			// The track lookup needs a bound session; with none, track stays null and the rewind
			// item is disabled.
			if (Owner.MediaMan.BoundSession != null)
				track = Owner.MediaMan.BoundSession.Depository.GetMediaTrackByIndex( VideoCon.MediaIndex );

			bool mediaPresents = track != null;

			//Set context menu texts
			toggleButtonMediaRecord.Text = Strings.Menu_Video_Record;
			toggleButtonPlay.Text = Strings.Menu_Video_Playback;
			menuButtonLocateTrackStart.Text = Strings.Menu_Video_RewindToStart;
			menuButtonMediaProperties.Text = Strings.Menu_Video_Properties;
			menuButtonRefresh.Text = Strings.Menu_Video_Refresh;
			menubuttonMediaOptions.Text = Strings.Menu_Video_VideoOptions;
			menubuttonMediaOptions.Visible = false;
			toggleButtonAutoHidePanel.Text = Strings.Menu_Video_LockPanel;

			try
			{
				// Raising the flag keeps the record and play PressedChanged handlers from acting
				// on the Pressed values assigned below; the finally block clears it even if a
				// lookup throws.
				Owner.CommandsUpdating = true;

				//Command tag required to Enable/Disable Action
				// Подразумевается, что команды называются VID_REC1, VID_PLAY1 для 1-го видео, VID_REC2, VID_PLAY2 для 2-го видео

				string recCommandName = null, plyCommandName = null;
				// Only media indexes 0 and 1 map to command names; any other index leaves both
				// names null, so record and playback end up disabled and unpressed.
				if( VideoCon.MediaIndex == 0 )
				{
					recCommandName = "VID_REC1";
					plyCommandName = "VID_PLAY1";
				}
				else
					if( VideoCon.MediaIndex == 1 )
					{
						recCommandName = "VID_REC2";
						plyCommandName = "VID_PLAY2";
					}

				#region Record

				bool recordingAvailable = false;

				if( !String.IsNullOrEmpty( recCommandName ) )
				{
					Ralvidor.CommandManagement.Command toolRecCommand = Owner.controller[recCommandName];
					if( toolRecCommand != null )
					{
						toggleButtonMediaRecord.Enabled = toolRecCommand.Enabled;
						toggleButtonMediaRecord.Pressed = toolRecCommand.Checked;

						// The button mirrors the command only while the window captures; a window
						// in Playback mode with an existing VID_REC1 command still gets the button
						// disabled by the block below.
						recordingAvailable = VideoCon.TransmissionMode == MediaWindowTransmissionMode.Capture;
					}
				}

				// One reset covers a missing command name, a missing command and a window that is
				// not capturing.
				if( !recordingAvailable )
				{
					toggleButtonMediaRecord.Enabled = false;
					toggleButtonMediaRecord.Pressed = false;
				}

				#endregion

				#region Playback

				bool playbackAvailable = false;

				if( !String.IsNullOrEmpty( plyCommandName ) )
				{
					Ralvidor.CommandManagement.Command toolPlyCommand = Owner.controller[plyCommandName];
					if( toolPlyCommand != null )
					{
						toggleButtonPlay.Enabled = toolPlyCommand.Enabled;
						toggleButtonPlay.Pressed = toolPlyCommand.Checked;

						// Symmetric to recording: the command's state is kept only for a window in
						// Playback mode.
						playbackAvailable = VideoCon.TransmissionMode == MediaWindowTransmissionMode.Playback;
					}
				}

				if( !playbackAvailable )
				{
					toggleButtonPlay.Enabled = false;
					toggleButtonPlay.Pressed = false;
				}

				#endregion

				menuButtonLocateTrackStart.Enabled = mediaPresents;
				// Refresh asks the media manager to rebuild the window's media, so it needs a
				// bound session and a window that is not frustrated.
				menuButtonRefresh.Enabled = Owner.MediaMan.BoundSession != null && !VideoCon.IsFrustrated;

				// Properties opens the window's own options and is offered only in capture mode.
				menuButtonMediaProperties.Enabled = VideoCon.TransmissionMode == MediaWindowTransmissionMode.Capture;

				toggleButtonAutoHidePanel.Pressed = VideoCon.LockControlPanelMode;
			}
			finally
			{
				Owner.CommandsUpdating = false;
			}

			// Shown after the flag is cleared, so the user's clicks in the menu reach the toggle
			// handlers.
			ShowStandardPopupMenu( VideoCon, menuVideo, int.MinValue, int.MinValue );
		}

		private void buttonMediaOptions_Click( object sender, EventArgs e )
		{
			Owner.ShowApplicationOptions( typeof( VideoOptionsPage ), ApplicationOptionsFlags.Single );
		}

		private void buttonRefresh_Click( object sender, EventArgs e )
		{
			// Filters graph rebuilding
			if( Owner.MediaMan != null )
				Owner.MediaMan.Refresh( VideoCon );
		}

		private void buttonLocateTrackStart_Click( object sender, EventArgs e )
		{
		}

		private void menutoggleButtonMediaRecord_PressedChanged( object sender, System.EventArgs e )
		{
			// Changes made by ShowVideoContextMenu while it fills the menu are ignored here.
			if( Owner.CommandsUpdating )
				return;
			// VideoCon stays null until a video menu has been prepared once.
			if( VideoCon != null )
				VideoCon.SwitchUserRecordCommand(VideoCon.MediaIndex);
		}

		private void menutoggleButtonPlay_PressedChanged( object sender, System.EventArgs e )
		{
			if( Owner.CommandsUpdating )
				return;
			if( VideoCon != null )
				VideoCon.MediaPlaybackSingleCommand();
		}

		private void menubuttonMediaProperties_Click( object sender, EventArgs e )
		{
			if( VideoCon != null )
				VideoCon.ShowApplicationOptions();
		}

		private void autoHidePanelToggleButton_PressedChanged( object sender, EventArgs e )
		{
			if( VideoCon != null )
				VideoCon.SetLockControlPanelMode( toggleButtonAutoHidePanel.Pressed );
		}

		/// <summary>
		/// Отобразить контекстное меню для окна презентера
		/// </summary>
		/// <param name="_presenterCon">Окно презентера</param>
		public void ShowPresenterContextMenu( BioFeedback.PresenterContainer _presenterCon )
		{
			// Returns before PresenterCon is set, so the handlers keep the previous container.
			if( Owner.BFBMan == null ) return;

			PresenterCon = _presenterCon;

			//Set context menu texts
			buttonBFBRestart.Text = Strings.Menu_Presenter_Restart;
			buttonBFBFullScreen.Text = Strings.Menu_Presenter_FullScreen;
			buttonPresenterSettings.Text = Strings.Menu_Presenter_Settings;
			buttonScenarioSettings.Text = Strings.Menu_Presenter_ScenarioSettings;
			
			try
			{
				// Pressed on the full-screen button is assigned below, and its PressedChanged
				// handler returns early while CommandsUpdating is set.
				Owner.CommandsUpdating = true;

				BioFeedbackManager manager = Owner.BFBMan;
				bool availableSettingsPresenter= false;
				bool availableSettingsScenario = false;
				bool availableFullScreen = false;
				bool isFullScreen= false;
				if( manager != null )
				{
					availableSettingsPresenter = manager.ArePresenterSettingsAvailable;
					availableSettingsScenario = manager.AreScenarioSettingsAvailable;
					availableFullScreen = false;
					// Full screen is offered only when a current presenter exists and its
					// properties say it supports it.
					if( manager.CurrentPresenter != null )
					{
						availableFullScreen = manager.CurrentPresenter.Props.SupportsFullScreen;
						IPresenterForm pf = null;
						if( PresenterCon != null )
						{
							pf =  Owner.BFBMan.GetContainerParentForm( PresenterCon );
							// Full-screen state is read from the type of the form hosting the
							// container.
							isFullScreen = pf is BiofeedbackPresenterFullScreenForm;
						}
					}
				}

				buttonBFBFullScreen.Enabled = availableFullScreen;
				// Pressed is cleared whenever full screen is unavailable, so no stale pressed
				// state is shown.
				buttonBFBFullScreen.Pressed = availableFullScreen && isFullScreen;

				buttonPresenterSettings.Enabled = availableSettingsPresenter;
				buttonScenarioSettings.Enabled = availableSettingsScenario;
			}
			finally
			{
				Owner.CommandsUpdating = false;
			}

			ShowStandardPopupMenu( PresenterCon, menuBFBPresenter, int.MinValue, int.MinValue );
		}

		private void buttonBFBFullScreen_PressedChanged( object sender, EventArgs e )
		{
			// This toggles the full-screen state through the manager; it is skipped while the
			// menu assigns Pressed.
			if( Owner.CommandsUpdating )
				return;
			Owner.BFBMan.SwitchPresenterFullScreenState( 0, null, true );
		}

		private void buttonPresenterSettings_Click( object sender, EventArgs e )
		{
			// Owner.BFBMan is used without a null check; ShowPresenterContextMenu shows this menu
			// only when it is non-null.
			Owner.BFBMan.ShowPresenterSettingsForm();
		}

		private void buttonScenarioSettings_Click( object sender, EventArgs e )
		{
			Owner.BFBMan.ShowScenarioSettingsForm();
		}

		private void buttonBFBRestart_Click( object sender, EventArgs e )
		{
			Owner.BFBMan.ResetPresenter();
		}
		#endregion		

		protected override void Dispose( bool disposing )
		{
			// Releases the designer's components only when disposing explicitly, then lets the
			// base control dispose itself.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose (disposing);
		}
	}
}
