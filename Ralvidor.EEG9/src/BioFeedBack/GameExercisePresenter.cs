using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.CommonData.MEFPlugin;
using Ralvidor.Win32API;
using GameContracts;

namespace Ralvidor.EEG9.BioFeedback
{
	/// <summary>
	/// Game exercise presenter.
	/// </summary>
	internal class GameExercisePresenter : MediaSwitcherPresenterEx
	{
		/// <summary>
		/// Exercise application host control.
		/// </summary>
		private ExerciseHolder holder;

		/// <summary>
		/// Game exercise interface.
		/// </summary>
		protected IBFBExercise exercise_;

		/// <summary>
		/// Codes containing the ExceptionMask bit are runtime faults raised after loading.
		/// GetPresenterErrorType tests that bit, so any new runtime-fault code must include it.
		/// </summary>
		protected enum GameExerciseErrorCode
		{
			OK = 0, Uninitialized = 0x0001, AssemblyFileNotSet = 0x0002,
			AssemblyFileNotFound = 0x0003, AssemblyLoadException = 0x0004,
			AssemblyVersionError = 0x0005,

			ExceptionMask = 0x10000000,
			DirectXException = 0x10000010,
			MediaFoundationExeption = 0x10000011,
			GameExerciseLinkException = 0x10000012,
			ResourceNotFound = 0x10000013,

			/// <summary>
			/// 0x0fff leaves the ExceptionMask bit clear, so an unknown error is classed as a
			/// settings error rather than an exception.
			/// </summary>
			UnknownError = 0x0fff
		}

		GameExerciseErrorCode _game_errorCode;
		string _game_errorMessage;


		/// <summary>
		/// Initializes default presenter properties of the game exercise presenter class.
		/// </summary>
		protected override void InitPresenterProperties()
		{
			Props = new PresenterProperties()
			{
				RenderEnabled = true,
				SupportsFullScreen = true,
				TransparentMouseContainer = false,
				SupportsSettings = true,
				WindowMode = PresenterWindowMode.AutoShow
			};
		}

		/// <summary>
		/// Sets additional audio swither.
		/// </summary>
		protected override void CreateSwitchers()
		{
			// The audio switcher is added only when the parameters are a file-list type with audio
			// enabled; other parameter types get no audio switcher.
			if (Description == null)
				return;
			// Audio switcher can work with two kind of parameter objects: PresenterParametersSound nad
			// PresenterParametersGame. But PresentationControl class based on assumption that Description
			// is object derived from PresenterParametersSound. Therefore additional check is required.
			var pars = Description.PresenterParameters as PresenterParametersFileList2;
			if (pars != null && pars.Flags.AudioEnabled())
			{
				AddSwitcher(new MediaAudioSwitcher(docForm.BFBMan, false));
			}
		}

		/// <summary>
		/// Initializes a new instance of the GameExercisePresenter class.
		/// <param name="docForm">Owner form.</param>
		/// <param name="Desc">Presenter discription.</param>
		/// </summary>
		public GameExercisePresenter(DocumentForm docForm, PresenterDescription Desc) : base(docForm, Desc)
		{
		}

		/// <summary>
		/// Creates exercise application host control.
		/// </summary>
		/// <returns>Created control.</returns>
		protected override IBioFeedbackControl CreateControl()
		{
			Application.DoEvents(); // this will cause an invalidate event on presenter intended for mediaplayer Image can be fixed by invoking presenter
			// Marks the presenter as not ready before loading. LoadExercise sets the code to OK
			// only on success, and GameInitialized reads that code.
			SetGameError(GameExerciseErrorCode.Uninitialized);
			exercise_ = LoadExercise(); // GameInitialized flag is set here
			{
				// The holder is created even when loading fails, so the host always gets a control
				// back and CreateControl never returns null.
				holder = new ExerciseHolder();

				holder.BackColor = Color.Green;
				holder.Dock = DockStyle.Fill;
				holder.Resize += Holder_Resize;


			}
			if (exercise_ != null)
			{
				// Only exercises reporting interface version 2 are linked; any other answer
				// records a version error and the exercise is dropped.
				int ver = exercise_.ExecuteCommand("GETVERSION", null);
				// Starts as nonzero, so a version mismatch or a Link exception falls through to
				// the unlink-and-drop path below.
				int link_error = -1;
				if (ver == 2)
				{
					ExerciseFlags flags = 0;
					if (Program.TestModeEnabled)
						flags |= ExerciseFlags.TestModeEnabled;
					try
					{
						string resource_path = Description.GetResourceFile(); // path name ocmbines dir from app settings and file subname
						// Link requires a window handle, so the holder must exist before this
						// call; it also passes the callback used to report runtime errors.
						link_error = exercise_.Link(holder.Handle, ExerciseCallBackFunc, null, resource_path, flags);
						if (link_error != 0)
							SetGameError(GameExerciseErrorCode.GameExerciseLinkException, link_error.ToString());
						SendScene(_presenterstageType);
					}
					catch(Exception ex)
					{
						SetGameError(GameExerciseErrorCode.GameExerciseLinkException, ex.ToString());
					}
				}
				else
				{
					SetGameError(GameExerciseErrorCode.AssemblyVersionError);
				}

				// On any failure the exercise is unlinked and released. Errors from the unlink
				// itself are ignored so the original error stays recorded.
				if (link_error != 0)
				{
					try
					{
						exercise_?.Link(IntPtr.Zero, null, null, null, 0);
					}
					catch (Exception) { }
					exercise_ = null;
				}
			}

			return holder;
		}

		/// <summary>
		/// Destroy exercise application host control.
		/// </summary>
		protected override void DestroyControl()
		{
			if (holder != null)
			{
				try
				{
					// Unlinks the exercise before the host window goes away so it stops drawing
					// into a destroyed handle.
					exercise_?.Link(IntPtr.Zero, null, null, null, 0);
				}
				catch (Exception) { }
				holder.Destroy();
				holder = null;
			}
			// Resets the code so that every later Send call does nothing until CreateControl
			// succeeds again.
			SetGameError(GameExerciseErrorCode.Uninitialized);
		}
		
		public override void PresentationStart()
		{
			if (GameInitialized)
			{
				InitParameters();
				// The presenter is registered for live data only after the initial parameters have
				// been sent.
				docForm.InstantMan.LinkClient(this);
				State = BioFeedbackPresenterState.Started;
			}
		}

		public override void PresentationStop()
		{
			// Unlinked even when the game never initialized, so the presenter cannot stay
			// registered after a failed load.
			docForm.InstantMan.UnlinkClient(this);
			if (GameInitialized)
			{
				State = BioFeedbackPresenterState.Stopped;
			}
		}

		/// <summary>
		/// Sends initial paraneters to the exercise.
		/// </summary>
		protected virtual void InitParameters()
		{
			SendExerciseResize();
			SendParameters();
			// Volume applies to both game kinds. Difficulty, gauge and scene mode are sent only
			// for TraditionalGame.
			if (Description.PType == BioFeedbackPresenterType.TraditionalGame || Description.PType == BioFeedbackPresenterType.GameExercise)
			{
				var pars = Description.PresenterParameters as PresenterParametersGame;
				if (pars != null)
				{
					if (Description.PType == BioFeedbackPresenterType.TraditionalGame)
					{
						SendSetDifficulty(pars.Difficulty);
						SendFactorGaugeState(pars.FactorGaugeMode);
						int mode = 0;
						// The scene mode is 1 whenever the secondary picture playlist is enabled
						// in any form, and 0 otherwise.
						if (pars.SecondaryPicturePlayList.Mode != PresenterPlayListCustomizationMode.Disabled)
							mode = 1;
						SendSceneMode(mode);
					}
					SendSetVolume(pars.Volume, pars.Mute);
				}
			}
		}

		/// <summary>
		/// Sends control commands to the exercise.
		/// </summary>
		/// <param name="_condition">Condition to launch.</param>
		public override void LaunchStage(PresenterStageCondition _condition)
		{
			if (_presenterstageType == FeedbackProcessStageType.BFB)
			{
				if (State != BioFeedbackPresenterState.Started)
				{
					PresentationStart();
					// The start scene is sent after PresentationStart, so the exercise already has
					// its size and parameters when it switches scenes.
					exercise_?.ExecuteCommand("SETSCENE", "START");
				}
			}
			else
			{
				if (State == BioFeedbackPresenterState.Started)
				{
					PresentationStop();
				}
				SendScene(_presenterstageType);
			}
		}

		/// <summary>
		/// Sends feedback parameters to the exercise.
		/// </summary>
		/// <param name="ChangeLevel">What kind of data were changed.</param>
		protected override void AdjustFeedbackParameters(FeedbackValueChangeLevel ChangeLevel)
		{
			// A change in edge percent alone is not forwarded, because the exercise receives only
			// the value and the absolute edge.
			if (ChangeLevel == FeedbackValueChangeLevel.EgdePercentChanged)
				return;
			var sw = GetSwitcher(MediaSwitcherType.Audio) as MediaAudioSwitcher;
			AdjustAudio(sw);
			// send biofeedback parameters
			if (State == BioFeedbackPresenterState.Started)
				SendParameters();
		}
		
		/// <summary>
		/// Fills the background. Exercise application draws everything else.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="destRect"></param>
		public override void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle destRect)
		{
            using (SolidBrush SB = new SolidBrush(Color.FromArgb(50, 22, 8)))
            {
                g.FillRectangle(SB, destRect);
            }
        }

		/// <summary>
		/// Shows object parameters dialog.
		/// </summary>
		/// <returns>True if new parameters are applied.</returns>
		public override bool ShowSettingsDialog()
		{
			if (Description == null)
				return false;
			if (Description.PresenterParameters == null)
				Description.PresenterParameters = new PresenterParametersGame();
			var pars = Description.PresenterParameters as PresenterParametersGame;
			if (pars == null)
				return false;

			var restPresenter = docForm.BFBMan.RestPresenter;
			var restParameters = restPresenter.Description.PresenterParameters as PresenterParametersCommon;
			// This assumes the rest presenter's parameters are PresenterParametersCommon; any
			// other type gives null here and an exception on this line.
			bool presentCommonSettings = (restParameters as PresenterParametersCommon).RestSettingsIntergated;

			var dlg = new GameSettingsDlg(Description.PType, true, presentCommonSettings);
			Action postSetupHandler = () =>
			{
				// This runs inside the dialog through the post-setup handler, so settings can be
				// applied without closing it.
				Description.PresenterParameters = dlg.GetResultPars();
				Description.Parameters.Status = LibraryItemStatus.Modified;
				restPresenter.Description.PresenterParameters = dlg.GetResultCommonPars();
				restPresenter.Description.Parameters.Status = LibraryItemStatus.Modified;
				InitParameters();
				if (dlg.ResetRequested)
				{
					Reset();
					dlg.ResetRequested = false;	// we need drop the flag if the dlg instance will be reused
				}
				UpdateDependentPresenters(restPresenter);

			};
			try
			{
				if (dlg.Setup(Description, pars, restParameters, postSetupHandler) && dlg.ShowDialog() == DialogResult.OK)
				{
					return true;
				}
			}
			finally
			{
				// The dialog is destroyed on every path, including when Setup fails or an
				// exception is thrown.
				dlg.Destroy();
			}
			return false;
		}

		/// <summary>
		/// Loads the exercise application.
		/// </summary>
		/// <returns>Loaded interface or null.</returns>
		private IBFBExercise LoadExercise()
		{
			if (string.IsNullOrEmpty(Description.AssemblyFile))
			{
				SetGameError(GameExerciseErrorCode.AssemblyFileNotSet);
				return null;
			}
			if(!File.Exists(Description.AssemblyFile))
			{
				SetGameError(GameExerciseErrorCode.AssemblyFileNotFound, Description.AssemblyFile);
				return null;
			}

			IBFBExercise exercise = null;
			// The required version comes from the contracts assembly this code was built against,
			// so plug-ins built against another contracts version are rejected.
			Version req_version = typeof(AssemblyConsts).Assembly.GetName().Version;
			try
			{
				if (InstanceFactory.RegisterType<IBFBExercise>(Description.AssemblyFile, req_version, true, true))
				{
					exercise = InstanceFactory.CreateInstance<IBFBExercise>(null);
					SetGameError(GameExerciseErrorCode.OK);
					return exercise;
				}
			}
			catch (Exception ex)
			{
				SetGameError(GameExerciseErrorCode.AssemblyLoadException, ex.ToString());
			}
			return null;
		}

		#region Managed methods
		/// <summary>
		/// Sends new hosting application window size to exercise application.
		/// </summary>
		private void SendExerciseResize()
		{
			if (GameInitialized)
			{
				// Safe while GameInitialized is true, because CreateControl creates the holder
				// before any success path; Holder_Resize can run earlier, which is why the check
				// is made here.
				Size sz = new Size(holder.ClientRectangle.Width, holder.ClientRectangle.Height);
				exercise_?.ExecuteCommand("RESIZE", sz);
			}
		}

		/// <summary>
		/// Hosting window has been resized. Performs SendExerciseResize.
		/// </summary>
		private void Holder_Resize(object sender, EventArgs e)
		{
			SendExerciseResize();
		}

		/// <summary>
		/// Sends new difficulty to exercise.
		/// </summary>
		/// <param name="Difficulty">New difficulty.</param>
		private void SendSetDifficulty(Int32 Difficulty)
		{
			if (GameInitialized)
			{
				exercise_?.ExecuteCommand("SETDIFFICULTY", Difficulty);
			}
		}
		/// <summary>
		/// Sends new scene mode to exercise.
		/// </summary>
		/// <param name="Mode">New mode.</param>
		private void SendSceneMode(int Mode)
		{
			if (GameInitialized)
			{
				exercise_?.ExecuteCommand("SETSCENEMODE", Mode);
			}
		}
		/// <summary>
		/// Sends new factor gauge state to exercise.
		/// </summary>
		/// <param name="State">New state.</param>
		private void SendFactorGaugeState(Int32 State)
		{
			if (GameInitialized)
			{
				exercise_?.ExecuteCommand("SETFACTORGAUGESTATE", State);
			}
		}
		/// <summary>
		/// Sends new sound volume and mute state to the exercise.
		/// </summary>
		/// <param name="Volume"></param>
		/// <param name="Muted"></param>
		private void SendSetVolume(int Volume, bool Muted)
		{
			if (GameInitialized)
			{
				// DirectX SetVolume min 0max 255
				int val = 0; // 0 is silence
				if (!Muted)
					val = (int)(Volume * 255.0 / 1000.0);
				exercise_?.ExecuteCommand("SETVOLUME", val);
			}
		}
		/// <summary>
		/// Send feedback values.
		/// </summary>
		private void SendParameters()
		{
			if (GameInitialized)
			{
				exercise_?.SetParameters(Props.FeedbackValue, Props.Edge);
			}
		}
		/// <summary>
		/// Resets the exercise.
		/// </summary>
		public override void Reset()
		{
			if (GameInitialized)
			{
				Props.ResetFeedbackParameters();
				SendParameters();
				exercise_?.ExecuteCommand("RESET", null);
			}
		}
		/// <summary>
		/// Sends requested stage type to the exercise.
		/// </summary>
		/// <param name="stageType">Stage type.</param>
		private void SendScene(FeedbackProcessStageType stageType)
		{
			// Every stage other than NeedStart and Rest, including BFB, is sent as STOP;
			// LaunchStage sends START for BFB separately.
			switch (stageType)
			{
				case FeedbackProcessStageType.NeedStart:
					exercise_?.ExecuteCommand("SETSCENE", "CALIBRATE");
					break;
				case FeedbackProcessStageType.Rest:
					exercise_?.ExecuteCommand("SETSCENE", "REST");
					break;
				default:
					exercise_?.ExecuteCommand("SETSCENE", "STOP");
					break;
			}
		}
		#endregion

		#region Game Exercise Callback
		/// <summary>
		/// Exercise application callback function.
		/// </summary>
		/// <param name="Command">command name.</param>
		/// <param name="obj">params.</param>
		protected virtual void ExerciseCallBackFunc(string Command, object obj)
		{
			switch (Command)
			{
				case "MEDIAEXCEPTION":
					SetGameError(GameExerciseErrorCode.MediaFoundationExeption, "");
					break;
				case "EXCEPTION":
					// Assumes the exercise passes a string, or null; any other object type would
					// throw an invalid-cast exception here.
					SetGameError(GameExerciseErrorCode.DirectXException, (string)obj);
					break;
				case "RESOURCENOTFOUND":
					SetGameError(GameExerciseErrorCode.ResourceNotFound, (string)obj);
					break;
			}
		}
		#endregion

		public override bool IsValidForVisible()
		{
			return GameInitialized;
		}

		#region Game Setting and errors
		/// <summary>
		/// Sets error code and error message text.
		/// </summary>
		/// <param name="ErrorCode">Error code.</param>
		/// <param name="ErrorMessage">Error message text.</param>
		protected void SetGameError(GameExerciseErrorCode ErrorCode, string ErrorMessage = null)
		{
			_game_errorCode = ErrorCode;
			_game_errorMessage = ErrorMessage;
		}

		/// <summary>
		/// Test bits in game error code.
		/// </summary>
		protected bool GameInitialized
		{
			// Ready only while the code is exactly OK; any later error from the callback turns off
			// all further commands to the exercise.
			get { return _game_errorCode == GameExerciseErrorCode.OK;  }
		}

		public override BasePresenter.PresenterErrorType GetPresenterErrorType()
		{
			// Any code carrying the ExceptionMask bit is classed as an exception; the version
			// error is classed as global; everything else is classed as a settings error.
			if ((((int)_game_errorCode) & ((int)GameExerciseErrorCode.ExceptionMask)) > 0)
				return PresenterErrorType.Exception;
			if (_game_errorCode == GameExerciseErrorCode.AssemblyVersionError)
				return PresenterErrorType.Global;
			return PresenterErrorType.Settings;
		}

		public override PresenterErrorCode GetErrorCode(ref string ErrorMessage)
		{
			switch (_game_errorCode)
			{
				case GameExerciseErrorCode.OK:
					return base.GetErrorCode(ref ErrorMessage);
				case GameExerciseErrorCode.Uninitialized:
				// Unknown codes fall through to the same answer as Uninitialized, so the switch
				// always returns a value.
				default:
					ErrorMessage = null;
					return PresenterErrorCode.PresenterUnknownError;

				case GameExerciseErrorCode.AssemblyFileNotSet:
					ErrorMessage = null;
					return PresenterErrorCode.GameFileNotSet;
				case GameExerciseErrorCode.AssemblyFileNotFound:
					ErrorMessage = _game_errorMessage;
					return PresenterErrorCode.GameFileNotFound;
				case GameExerciseErrorCode.AssemblyVersionError:
					ErrorMessage = null;
					return PresenterErrorCode.GameVersionInvalid;
				case GameExerciseErrorCode.AssemblyLoadException:
					ErrorMessage = _game_errorMessage;
					return PresenterErrorCode.GameFileLoadError;

				case GameExerciseErrorCode.DirectXException:
					ErrorMessage = _game_errorMessage;
					return PresenterErrorCode.GameVideoSystemError;
				case GameExerciseErrorCode.ResourceNotFound:
					ErrorMessage = _game_errorMessage;
					return PresenterErrorCode.GameResourceError;
				case GameExerciseErrorCode.MediaFoundationExeption:
					ErrorMessage = _game_errorMessage;
					return PresenterErrorCode.GameMediaFoundationError;
				case GameExerciseErrorCode.GameExerciseLinkException:
					ErrorMessage = _game_errorMessage;
					return PresenterErrorCode.GameFileLoadError;
			}
		}
		#endregion

		#region Helper class ExerciseHolder
		/// <summary>
		/// Exercise application host control. 
		/// </summary>
		class ExerciseHolder : HTTRANSPARENT_Panel, IBioFeedbackControl
		{
			/// <summary>
			/// Initializes a new instance of the ExerciseHolder class.
			/// </summary>
			public ExerciseHolder()
			{
				// Double buffering is turned off because the exercise renders directly into this
				// window's handle.
				SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			}
			/// <summary>
			/// Left without implementation.
			/// </summary>
			/// <param name="Value_"></param>
			/// <param name="Edge_"></param>
			/// <param name="EdgePercent"></param>
			/// <param name="StageType"></param>
			/// <param name="Valid"></param>
			/// <param name="Forced"></param>
			public void SetParameters(float Value_, float Edge_, float EdgePercent, FeedbackProcessStageType StageType, bool Valid, bool Forced)
			{
			}
			/// <summary>
			/// Left without implementation.
			/// </summary>
			public void Destroy()
			{
			}
			/// <summary>
			/// Overriden. Left without implementation.
			/// </summary>
			/// <param name="e"></param>
			protected override void OnPaint(PaintEventArgs e)
			{
			}
			/// <summary>
			/// Overriden. Left without implementation.
			/// </summary>
			/// <param name="e"></param>
			protected override void OnPaintBackground(PaintEventArgs e)
			{
			}
		}
		#endregion
	}
}
