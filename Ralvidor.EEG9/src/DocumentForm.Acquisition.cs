using System.Collections.Generic;
using System.Linq;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The acquisition commands: the input from the configured devices shown in the active EEG
	/// window (monitoring), recorded into its session, and stopped.
	/// </summary>
	internal partial class DocumentForm
	{
		partial void RegisterAcquisitionCommands()
		{
			Register("MON", delegate { if (Program.DeviceController.IsIdle) StartEEGInput(false); else SwitchRecordState(false); },
				delegate (Command cmd) { cmd.Enabled = InputPossible; cmd.Checked = IsInputing && !IsRecording; });
			Register("REC", delegate { if (Program.DeviceController.IsIdle) StartEEGInput(true); else SwitchRecordState(!IsRecording); },
				delegate (Command cmd) { cmd.Enabled = InputPossible; cmd.Checked = IsRecording; });
			Register("STOP", delegate { SwitchInputState(false, false, true); }, delegate (Command cmd) { cmd.Enabled = IsInputing; });
			Register("TEST", delegate { SwitchTestSignal(); },
				delegate (Command cmd) { cmd.Enabled = IsInputing && Program.DeviceController.TestSignalSupportMode != TestSignalSupportMode.None; cmd.Checked = cmd.Enabled && Program.DeviceController.CaptureSession.SharedParameters.TestSignalActive; });
			Register("CAL", delegate { using (CalibrationDlg dlg = new CalibrationDlg(this)) dlg.ShowDialog(this); },
				delegate (Command cmd) { cmd.Enabled = Program.DeviceController.IsIdle || IsInputing; });
			Register("REVIEW", delegate { SwitchReview(); }, delegate (Command cmd) { cmd.Enabled = IsInputing; cmd.Checked = cmd.Enabled && ReviewWindow != null; });
			Register("AMB_END", delegate { CompleteAmbulatoryExamination(); },
				delegate (Command cmd) { Session session = GetActiveSession(); cmd.Enabled = session != null && session.Parameters.ExamMode.IsAmbulant(); });
		}

		/// <summary>
		/// The Ambulator page's Complete (AMB_END): the record on the recorder's card is switched off
		/// and the card is read into the patient's file, which this form opens once imported.
		/// </summary>
		private void CompleteAmbulatoryExamination()
		{
			PatientInformation PatInfo = DocumentFile.GetPatientInformation();
			DeviceDescription DevDesc = CreateExamManager.GetActiveDeviceDescription();
			DeviceController.SwitchCardRecordMode(DevDesc, PatInfo, null, null, 0, 0, true, false, false);
			CreateExamManager.AmbExamCompleteExecute = AmbExaminationCompleteExecute;
			CreateExamManager.LocateAndConvertFile(PatInfo, CreateExamManager.GetPatientFileName(PatInfo), DevDesc, false);
		}

		/// <summary>The window of the running input's review session, while it is open.</summary>
		private EEGWindow ReviewWindow
		{
			get { return GetDocumentWindows().OfType<EEGWindow>().FirstOrDefault(w => w.IsReviewWindow); }
		}

		/// <summary>
		/// Review during the input: what the running session has recorded, in a window of its own
		/// over its review session (the input goes on in the session's window); again, that window
		/// closes.
		/// </summary>
		private void SwitchReview()
		{
			EEGWindow window = ReviewWindow;
			if (window != null)
				window.Close();
			else
			{
				Session review = Program.DeviceController.CaptureSession.CreateReviewSession();
				// The review's input sources are copies that share the input's matrices: each gets
				// a matrix of its own, so reading the record's start does not move the window the
				// input writes and draws from.
				foreach (DataSource source in review.Input.DataSources)
					source.DeployMatrixWindow(source.WindowSamples);
				DocumentFile.root.Sessions.Add(review);
				DocumentFile.ReconcileBinaries(review, 0);
				review.ReallocateDataShell();
				review.Input.BinariesReconciled = true;
				ShowSessionWindow(review);
			}
			UpdateCommands();
		}

		/// <summary>The session the input goes to: the active EEG window's own session.</summary>
		private Session CaptureCandidate
		{
			get
			{
				Session session = GetActiveSession();
				return (session == null || session.IsReview || session.IsComponents) ? null : session;
			}
		}

		/// <summary>
		/// Input can start in the active session (one not recorded yet, or one that allows more
		/// input) while no input runs, or goes on in the form that runs it.
		/// </summary>
		private bool InputPossible
		{
			get
			{
				if (!Program.DeviceController.IsIdle)
					return IsInputing;
				Session session = CaptureCandidate;
				return session != null && (!session.Input.IsSecured() || session.Parameters.InputAllowed);
			}
		}

		/// <summary>The device controller feeds a window of this form.</summary>
		private bool IsInputing
		{
			get { return Program.DeviceController.IsBusy && Program.DeviceController.CaptureEegWindow != null && Program.DeviceController.CaptureEegWindow.form == this; }
		}

		private bool IsRecording
		{
			get { return IsInputing && Program.DeviceController.CaptureSession.SharedParameters.Recording; }
		}

		/// <summary>The EEG input of the active session, shown in its window: monitoring, or recording with Record.</summary>
		private void StartEEGInput(bool Record)
		{
			Program.DeviceController.SetDefaultInputParameters(InputDataType.EEGSignal);
			SwitchInputState(true, Record, true);
		}

		/// <summary>
		/// Starts or stops the input with the parameters the device controller was given: device
		/// on, recording, and the windows that show it.
		/// </summary>
		public void SwitchInputState(bool State, bool Record, bool UpdateWindows)
		{
			if (State)
				StartInput(Record);
			else
				StopInput();
			OnDeviceControllerStateChanged(true, Record);
			if (UpdateWindows)
				UpdateCommands();
		}

		/// <summary>Opens the input anew after the device failed.</summary>
		public void ReanimateInput()
		{
			SwitchInputState(true, false, true);
		}

		/// <summary>
		/// Starts the configured devices for the active session: a session not recorded yet first
		/// takes its input (channels, data sources, binaries) and montage from them. The EEG window
		/// then scrolls with the input, translating what the device controller gathers.
		/// </summary>
		private bool StartInput(bool Record)
		{
			DeviceController controller = Program.DeviceController;
			List<DeviceDescription> devices = Config.Data.InputDefPar.MainDevDesc ?? new List<DeviceDescription>();
			if (!controller.IsIdle)
				return false;
			// A dialog's own input (the impedance check) runs the devices without a window.
			if (!controller.CaptureEEGWindowMode)
			{
				controller.CaptureEegWindow = null;
				if (controller.StartUp(devices, false, true, false))
					return true;
				controller.ShutDown();
				controller.ProcessHALError();
				return false;
			}
			Session session = CaptureCandidate;
			if (session == null)
				return false;
			EEGWindow window = GetOriginalEegWindow(session);

			if (!session.Input.IsSecured())
			{
				ResourceManager resMan = new ResourceManager(session, Config.Data.InputDefPar, Program.CommProfileList);
				InputComposite input = resMan.EngageInput(InputDataType.Hardware, EngageInputMode.Device);
				if (input == null || input.Channels.Count == 0)
				{
					ErrorManager.ProcessError(null, EEG9ErrorCode.InputEEG_ChannelsAbsent, null, MBoxButtons.OK, ExtentionButtons.StandardMask);
					return false;
				}
				// The engagement gives each device's source the rate it indexes filters by; the
				// input runs at the configured rate as its device takes it, which the device
				// controller reads back from that source as it starts.
				foreach (DeviceDescription device in devices)
				{
					Resource_MultiChannel resource = device.Resource as Resource_MultiChannel;
					DataSource source = resource != null ? input.GetDataSource(DataSource.ConstructID(resource.DeviceIndex)) : null;
					if (source != null)
						source.SamplingFrequency = (int)resource.ValidateSamplingFrequency(Config.Data.InputDefPar.SamplingFrequency, device.ProtocolClass, SamplingFrequencyMode.InputControl, Program.TestModeEnabled);
				}
				session.Input = input;
				session.View = Program.MontageList.GetAppropriateMontage(input, input.Commutation, resMan.GetMainMasterEngagedResource(), Config.Data.InputDefPar, true, true).Clone() as ViewComposite;
				session.Parameters.InputAllowed = true;
				// A new examination is kept in a temporary file from its first input on.
				if (string.IsNullOrEmpty(DocumentFile.DocumentFileName))
					DocumentFile.SaveDocumentAs(CreateExamManager.GetTemporaryPathGARLARAFileName(".garlara"), true, true, false);
				DocumentFile.ReconcileBinaries(session, 0);
				session.Input.State = ProcessingSecureState.Provided;
			}
			else if (session.Input.State == ProcessingSecureState.Fixed)
				// the input goes on with the session's record: it keeps the record's start time
				session.Input.State = ProcessingSecureState.RecordingProvided;

			controller.CaptureEegWindow = window;
			session.Parameters.Inputing = true;
			// The devices' conserved samples count from 0 in each input; the view translates what
			// lies between these marks, so a former input's must not stand.
			session.Parameters.FreeConserveSampleStart = session.Parameters.FreeConserveSampleStop = 0;
			// The assembly line writes the record from each source's scan mark on; the new input's
			// samples follow the recorded length, which a former input's mark (past what it
			// monitored) overshoots.
			foreach (DataSource source in session.Input.DataSources)
				source.RecordEventScanStart = source.TotalExpandedSampleCount;
			// The assembly line finds each channel's samples by its physical electrode, which the
			// file does not keep: a record opened again takes them from its commutation.
			session.Input.UpdatePhysicalElectrodes();
			session.ReallocateDataShell();
			AdoptMontage(session, false, true, true);

			if (!controller.StartUp(devices, true, true, false))
			{
				controller.ShutDown();
				session.Parameters.Inputing = false;
				controller.ProcessHALError();
				return false;
			}
			controller.AssemblyLine.ConserveEnabled = true;
			// the instant measures (the panels, the live trends) follow the input from its first samples
			InstantMan.Reset(session);
			controller.AssemblyLine.EventTranslatedData += InstantMan.OnEventTranslatedData;
			session.SharedParameters.SetRecording(Record);
			window.FirePerformViewOperation(ViewOperationEx.TerminateScroll | ViewOperationEx.ScrollAbilityFull);
			return true;
		}

		/// <summary>Recording goes on or off while the input runs.</summary>
		private void SwitchRecordState(bool Record)
		{
			if (!IsInputing)
				return;
			Program.DeviceController.CaptureSession.SharedParameters.SetRecording(Record);
			OnDeviceControllerStateChanged(false, true);
		}

		/// <summary>
		/// Stops the window's scrolling and the input thread, writes what is left of the record,
		/// shuts the devices down and shows the session as recorded.
		/// </summary>
		private void StopInput()
		{
			DeviceController controller = Program.DeviceController;
			if (controller.IsBusy && controller.CaptureEegWindow == null)
				controller.ShutDown();
			if (!IsInputing)
				return;
			EEGWindow window = controller.CaptureEegWindow;
			Session session = controller.CaptureSession;
			window.FirePerformViewOperation(ViewOperationEx.TerminateScroll);
			controller.AssemblyLine.EventTranslatedData -= InstantMan.OnEventTranslatedData;
			controller.SwitchConveyorState(0);
			controller.AssemblyLine.CompleteDataProcessing();
			session.SharedParameters.SetRecording(false);
			controller.ShutDown();
			session.Parameters.Inputing = false;
			// the live trends' session shares the input and marks it live (Autonomous): the record is read back
			// as recorded, and the mark stays for the next input, whose windows the live trends keep
			bool live = session.Input.Autonomous;
			session.Input.Autonomous = false;
			if (session.Input.State == ProcessingSecureState.RecordingProvided)
				session.Input.State = ProcessingSecureState.Fixed;
			session.PostProcessInputTimeOccurrences();
			if (session.Input.State == ProcessingSecureState.Fixed)
				DocumentFile.ReconcileBinaries(session, 0);
			session.ReallocateDataShell();
			AdoptMontage(session, true, true, true);
			session.Input.Autonomous = live;
			controller.ProcessHALError();
		}

		/// <summary>
		/// The test signal goes on or off in the running input: the devices switch it as they can
		/// (HotSwitch), the session's views follow its state.
		/// </summary>
		private void SwitchTestSignal()
		{
			DeviceController controller = Program.DeviceController;
			SessionSharedParameters shared = controller.CaptureSession.SharedParameters;
			shared.TestSignalActive = !shared.TestSignalActive;
			if (!controller.HotSwitch())
				controller.ProcessHALError();
			OnDeviceControllerStateChanged(true, false);
		}
	}
}
