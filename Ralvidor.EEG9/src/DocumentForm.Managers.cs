using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.EEG9.BioFeedback;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Managers;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The managers a document form owns, made with the form and destroyed when it closes, and
	/// the docked panels they and the windows reach through the form.
	/// </summary>
	internal partial class DocumentForm
	{
		public ContextMenuManager ContextMan { get; private set; }
		public InstantMeasureManager InstantMan { get; private set; }
		public BioFeedbackManager BFBMan { get; private set; }
		public MediaManager MediaMan { get; private set; }
		public TrendProcessingManager TrendMan { get; private set; }
		public ScenarioManager ScenarioMan { get; private set; }
		public DockManager DockManager { get; private set; }

		/// <summary>Set while the ribbon's controls are being set from the form's state.</summary>
		public bool CommandsUpdating { get; set; }

		public event Action<DepositoryChangeState, GlobalOccurrenceType, Ralvidor.ObsaNor.Depository.Occurrence, int> DepositoryStateChanged;

		/// <summary>Told when the device controller starts or stops input or recording.</summary>
		public event Action<bool, bool> DeviceControllerStateChanged;

		private void CreateManagers()
		{
			DockManager = new DockManager(this, dockPanel);
			ContextMan = new ContextMenuManager(this);
			InstantMan = new InstantMeasureManager(this, ProcessingType.InstantMeasures);
			MediaMan = new MediaManager(this);
			TrendMan = new TrendProcessingManager(this);
			BFBMan = new BioFeedbackManager(this);
			ScenarioMan = new ScenarioManager(this);
			// The context menus bind their buttons to the commands once, before they are shown.
			ContextMan.InitChannelPopupMenu();
			ContextMan.InitDashboardContextMenu();
			FormClosed += delegate { DestroyManagers(); };
		}

		private void DestroyManagers()
		{
			ScenarioMan.Stop(true);
			BFBMan.Destroy();
			TrendMan.Destroy();
			MediaMan.Destroy();
			InstantMan.Destroy();
			ContextMan.Destroy();
			DockManager.Destroy();
		}

		/// <summary>
		/// Tells the form's listeners that the device controller changed its state: the media, the
		/// trends of the window the input goes to (their live calculation and time line), the event's.
		/// </summary>
		public void OnDeviceControllerStateChanged(bool InputStateChanged, bool RecordStateChanged)
		{
			MediaMan.DeviceControllerStateChanged(InputStateChanged, RecordStateChanged);
			EEGWindow window = GetOriginalEegWindow(Program.DeviceController.CaptureSession);
			if (window != null)
			{
				TrendMan.DeviceControllerStateChanged(window, InputStateChanged, RecordStateChanged);
				// the time line it resets is laid out anew on the board shown: its picture is kept until the board is built again
				if (InputStateChanged && window.TrendsActive)
					RebuildTrendBoard(window);
			}
			if (DeviceControllerStateChanged != null)
				DeviceControllerStateChanged(InputStateChanged, RecordStateChanged);
			UpdateCommands();
		}

		/// <summary>What the form is busy with: biofeedback, a running training, a calibration.</summary>
		public GlobalInterfaceCapabilities Capabilities
		{
			get
			{
				GlobalInterfaceCapabilities caps = GlobalInterfaceCapabilities.None;
				if (BFBMan != null && BFBMan.BoundSession != null)
				{
					caps |= GlobalInterfaceCapabilities.BiofeedbackMode;
					if (BFBMan.InProgress)
						caps |= GlobalInterfaceCapabilities.PlayNow;
					if (BFBMan.AutoCal_State == BFBCalibrationState.InProgress)
						caps |= GlobalInterfaceCapabilities.RestoreCurrentTest;
				}
				return caps;
			}
		}

		/// <summary>
		/// The document the user sees in the document pane. The dock panel's own ActiveDocument follows the
		/// focus only on Windows; under Mono it stays with the first window shown, while the pane follows its tabs.
		/// </summary>
		public IDockContent ActiveDocumentWindow
		{
			get { return (dockPanel.ActiveDocumentPane != null) ? dockPanel.ActiveDocumentPane.ActiveContent : null; }
		}

		/// <summary>The active document window when it shows processing results, else null.</summary>
		public IDockContent ActiveProcessingContent
		{
			get { return (ActiveDocumentWindow is IProcessingDockContent) ? ActiveDocumentWindow : null; }
		}

		/// <summary>Which command set the keyboard and the ribbon act on for that window.</summary>
		public RibbonUpdateCommandsMode GetUpdateCommandsMode(IDockContent DockContent)
		{
			RibbonUpdateCommandsMode mode = RibbonUpdateCommandsMode.None;
			if (DockContent is EEGWindow)
				mode |= RibbonUpdateCommandsMode.EEGWindow;
			if (DockContent is IProcessingDockContent)
				mode |= RibbonUpdateCommandsMode.ProcessingWindow;
			return mode;
		}

		/// <summary>The docked panel of that kind, made on first use; null when it is of another type.</summary>
		public T GetDockableForm<T>(ContentType type) where T : DockableForm
		{
			return DockManager.GetContent(type, true) as T;
		}

		public bool IsContentShowed(DockableForm form)
		{
			return DockManager.IsShowed(form);
		}

		/// <summary>Shows the panel of that kind, or hides it when it is shown.</summary>
		public void SwitchContentState(ContentType type)
		{
			DockManager.SwitchContent(type);
			UpdateCommands();
		}

		/// <summary>The first EEG window of a review session, else the EEG window of the document.</summary>
		public EEGWindow GetAvailableReviewOrEegWindow()
		{
			EEGWindow original = null;
			foreach (DocumentWindow window in GetDocumentWindows())
			{
				EEGWindow eegWindow = window as EEGWindow;
				if (eegWindow == null || eegWindow.IsComponentsWindow)
					continue;
				if (eegWindow.IsReviewWindow)
					return eegWindow;
				if (original == null)
					original = eegWindow;
			}
			return original;
		}

		/// <summary>
		/// Closes the windows of a review session and removes the session; the data it reviews
		/// stay with the session it was made of (the input may still be filling them).
		/// </summary>
		public void CloseReviewSession(Session session)
		{
			CloseDerivedSession(session, false);
		}

		/// <summary>Closes the windows of a components session and removes the session.</summary>
		public void CloseComponentsSession(Session session)
		{
			CloseDerivedSession(session, true);
		}

		private void CloseDerivedSession(Session session, bool DestroyData)
		{
			if (session == null || DocumentFile == null)
				return;
			foreach (DocumentWindow window in GetDocumentWindows())
			{
				if (window.GetBoundSession() == session)
					window.Close();
			}
			DocumentFile.DeleteSession(session, DestroyData);
			UpdateCommands();
		}
	}
}
