using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Elegant.Ui;
using Button = Elegant.Ui.Button;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Converters.Import;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The visible main window, one per examination: a ribbon with the form's commands above a
	/// dock panel that holds the document windows, one EEG window per session of the document.
	/// DocumentFormManager creates, shows, hides and reuses these forms.
	/// </summary>
	internal partial class DocumentForm : System.Windows.Forms.Form, IMessageFilter
	{
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>The options dialog, shared by all forms while it is open.</summary>
		internal static ApplicationOptionsDlg applicationOptionsDlg = null;

		/// <summary>The form's commands by ID; the ribbon's controls are their instances.</summary>
		public CommandManager controller = new CommandManager();

		private Ribbon ribbon;
		private DockPanel dockPanel;
		private OpenDocumentOptions documentOptions = new OpenDocumentOptions();
		private Rectangle savedBounds;
		private FormWindowState savedWindowState;

		public DocumentForm(bool InitialForm)
		{
			this.InitialForm = InitialForm;

			SuspendLayout();
			Text = Application.ProductName;
			Size = new Size(1024, 768);
			StartPosition = FormStartPosition.WindowsDefaultLocation;
			KeyPreview = true;

			dockPanel = new DockPanel();
			dockPanel.Dock = DockStyle.Fill;
			dockPanel.DocumentStyle = DocumentStyle.DockingWindow;
			dockPanel.Theme = new DockPanelSuiteTheme.PlainTheme();
			Controls.Add(dockPanel);

			ribbon = new Ribbon();
			ribbon.Dock = DockStyle.Top;
			ribbon.Height = 120;
			Controls.Add(ribbon);

			CreateCommands();
			RegisterCommands();
			CreateDocumentPages();
			ResumeLayout();
			CreateManagers();
			// The navigator's timer works while recording: its group follows the input and the recording.
			DeviceControllerStateChanged += delegate { UpdateTimerFeatures(); };

			ExternalAppManager = ExternalApplicationManager.Create(this, documentOptions.ExternalAppMode);
			Shown += delegate { IsShown = true; };
			// Shown to the user, the form is the active one (Windows activates it as it shows).
			VisibleChanged += delegate { if (Visible) Program.FormManager.ActiveDocumentForm = this; };
			// Activated, the form gives its active document the focus, so that its window takes the keys
			// (as the dock panel's focus manager does on Windows; it leaves that out under Mono).
			Activated += delegate { Program.FormManager.ActiveDocumentForm = this; (ActiveDocumentWindow as DockContent)?.Focus(); };
			// The wheel over the EEG window goes to the key manager, as a docked form hands it on: Mono gives
			// it to the focused control (none, a ribbon button, a closed menu's item), not the window.
			Application.AddMessageFilter(this);
			Disposed += delegate { Application.RemoveMessageFilter(this); };
			// A window the document pane shows (its tab clicked, or the one left when another closes) is
			// the active one: the ribbon takes its states.
			dockPanel.ContentAdded += delegate (object sender, DockContentEventArgs e)
			{
				e.Content.DockHandler.Form.VisibleChanged += delegate { if (e.Content == ActiveDocumentWindow) UpdateCommands(); };
			};
		}

		/// <summary>A wheel turn over the active EEG window, not given to a shown window of another form, is the window's.</summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			if (m.Msg != Win32API.Win32.WM_MOUSEWHEEL)
				return false;
			EEGWindow window = ActiveDocumentWindow as EEGWindow;
			Form target = FromChildHandle(m.HWnd)?.TopLevelControl as Form;
			return window != null && window.Visible && (target == null || target == this || !target.Visible)
				&& window.RectangleToScreen(window.ClientRectangle).Contains(MousePosition) && KeyboardManager.TryToProcessKeyboardOrWheelMessage(this, m);
		}

		#region State

		/// <summary>The first form of the program, made before any command line is read.</summary>
		public bool InitialForm { get; private set; }

		/// <summary>Shown to the user; a hidden form is kept for reuse.</summary>
		public bool VisibleForUser { get; set; }

		/// <summary>Set while DocumentFormManager shows or hides the form.</summary>
		public bool VisibleForUserSwitching { get; set; }

		/// <summary>A random number that tells the forms apart.</summary>
		public int VisibleForUserID { get; set; }

		/// <summary>The document windows have been made for the open document.</summary>
		public bool ContentsCreated { get; private set; }

		public bool IsShown { get; private set; }

		public GARLARADocument DocumentFile { get; private set; }

		public ExternalApplicationManager ExternalAppManager { get; private set; }

		public bool FormCompared { get; set; }

		public bool FormComparedSynchronous { get; set; }

		/// <summary>The layout of the examination method the form was opened for.</summary>
		public uint LayoutID
		{
			get { return documentOptions.LayoutID; }
		}

		public event EventHandler<EventArgs> DocumentOpened;
		public event EventHandler<EventArgs> DocumentClosed;

		/// <summary>
		/// An empty form takes any layout when none is asked for (UInt32.MaxValue), else only its
		/// own.
		/// </summary>
		public bool AcceptsLayout(uint layoutID)
		{
			return (layoutID == UInt32.MaxValue) || (layoutID == LayoutID);
		}

		#endregion

		#region Showing and hiding

		/// <summary>Takes the options the form is shown with, before it becomes visible.</summary>
		public void BeforeShow(OpenDocumentOptions options)
		{
			if (options != null)
				documentOptions = (OpenDocumentOptions)options.Clone();
			UpdateCaption();
			UpdateCommands();
		}

		/// <summary>
		/// Before the form is hidden; SaveEnabled marks the last visible form. The form keeps
		/// nothing of its own yet: the config is saved by the exit sequence.
		/// </summary>
		public void BeforeHide(bool SaveEnabled)
		{
		}

		/// <summary>No external application vetoes the close of a form.</summary>
		public bool ExternalAppManagerApproveClose()
		{
			return true;
		}

		public void Arranger_SaveFormState()
		{
			savedWindowState = WindowState;
			savedBounds = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;
		}

		public void Arranger_LoadFormState()
		{
			if (savedBounds.IsEmpty)
				return;
			WindowState = FormWindowState.Normal;
			Bounds = savedBounds;
			WindowState = savedWindowState;
		}

		#endregion

		#region Document

		/// <summary>
		/// Opens a document file in this form, one EEG window for each session; false when the
		/// form already holds a document or the file does not open.
		/// </summary>
		public bool OpenDocument(string FileName, OpenDocumentOptions options, bool AddToRecents)
		{
			logger.Trace("OpenDocument(" + FileName + ")");
			if (DocumentFile != null)
				return false;

			if (options != null)
				documentOptions = (OpenDocumentOptions)options.Clone();

			// A foreign recording (EDF, WinEEG, ...) is imported into a new document first; a
			// GARLARA document (a zip, which the importers leave alone) opens as it is.
			string title = null;
			ImportBase converter = ImportManager.CreateConverter(ImportBase.GetFileType(FileName, true), FileName, CreateExamManager.GetTemporaryPathGARLARAFileName(".garlara"), documentOptions.ExternalAppMode, ref title);
			if (converter != null)
			{
				ImportManager.LaunchConverter(converter, title, ProgressOptions.ModeModal | ProgressOptions.IndeterminateStyle | ProgressOptions.CancellationButton);
				if (ImportManager.ResultErrorCode != EEG9ErrorCode.SUCCESS)
				{
					if (ImportManager.ResultErrorCode != EEG9ErrorCode.Cancelled)
						ErrorManager.ProcessError(ImportManager.ResultErrorCode, ImportManager.ResultErrorMessage, null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);
					return false;
				}
				FileName = converter.DestinationFileName;
			}

			// A file that does not open (missing, not a package) is told as an import's error is, and
			// the form stays empty.
			GARLARADocument document = new GARLARADocument();
			try
			{
				if (!document.OpenDocument(FileName, documentOptions.IsAutoReconstructRoot))
					return false;
			}
			catch (Exception ex)
			{
				document.CloseDocumentDirect();
				ErrorManager.ProcessError(ex);
				return false;
			}

			// Each session's data sources link to their binaries before its views read them; their
			// buffers hold what the screen shows (its width sets them as they are made).
			Session session;
			for (int i = 0; (session = document.GetSession(i)) != null; i++)
			{
				document.ReconcileBinaries(session, 0);
				using (Graphics graphics = CreateGraphics())
					session.SetScreenParameters(graphics.DpiX, Screen.PrimaryScreen.Bounds.Width);
				session.ReallocateDataShell();
				session.Input.BinariesReconciled = true;
			}
			// A biofeedback examination gone on from the file (the wizard's secondary session) goes on in its first session.
			if (documentOptions.ExamMode.IsBiofeedback())
				document.GetSession(0).Parameters.ExamMode = documentOptions.ExamMode;

			DocumentFile = document;
			CreateDocumentWindows();

			if (AddToRecents)
				Program.FormManager.UpdateRecents(true);
			return true;
		}

		/// <summary>
		/// Makes a new document with one default session of the options' examination mode for the
		/// patient (with none, the one of the options' patient file) and opens it; with AutoStart
		/// its input starts.
		/// </summary>
		public bool CreateAndOpenGARLARADocument(OpenDocumentOptions options, PatientInformation PatInfo = null)
		{
			logger.Trace("CreateAndOpenGARLARADocument()");
			if (DocumentFile != null)
				return false;

			if (options != null)
				documentOptions = (OpenDocumentOptions)options.Clone();

			GARLARADocument document = new GARLARADocument();
			document.CreateDocument();
			PatInfo = PatInfo ?? PatientInformation.LoadPatientData(documentOptions.PatientDataFileName, false);
			if (PatInfo != null)
				document.SetPatientInformation(PatInfo);
			document.AddDefaultSession();
			if (documentOptions.ExamMode.IsAmbulant() || documentOptions.ExamMode.IsBiofeedback())
				document.GetSession(0).Parameters.ExamMode = documentOptions.ExamMode;

			DocumentFile = document;
			CreateDocumentWindows();
			if (documentOptions.IsAutoStart && InputPossible)
				StartEEGInput(documentOptions.IsAutoRecord);
			return true;
		}

		/// <summary>Asks for a document file, from BrowsePath when given, and opens it.</summary>
		public void OpenDialog(string BrowsePath)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "GARLARA (*.garlara)|*.garlara|*.*|*.*";
				if (!string.IsNullOrEmpty(BrowsePath) && Directory.Exists(BrowsePath))
					dialog.InitialDirectory = BrowsePath;
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;

				if (DocumentFile == null)
					OpenDocument(dialog.FileName, documentOptions, true);
				else
				{
					// The form that holds the file already, else an empty one, else a new one.
					DocumentForm form = Program.FormManager.GetDocumentForm(DocumentFormReturnType.Document, DocumentFormReturnType.Null, dialog.FileName, documentOptions, true)
						?? Program.FormManager.GetDocumentForm(DocumentFormReturnType.Empty, DocumentFormReturnType.New, null, documentOptions, true);
					// No new form past the forms' limit (SystemParameters.FormsMaxCount).
					if (form == null)
						ErrorManager.ProcessError(EEG9ErrorCode.COMMON_OPENLIMITREACHED);
					else if (form.DocumentFile == null)
						form.OpenDocument(dialog.FileName, documentOptions, true);
				}
			}
		}

		/// <summary>
		/// Closes the document and its windows. The document may refuse (the user cancels);
		/// DocumentFile then stays set.
		/// </summary>
		public void CloseGARLARADocument()
		{
			if (DocumentFile == null)
				return;

			// A running input stops first, as its EEG window asks before it stops it: its last data
			// and headers go into the document's file while it is still open.
			if (IsInputing)
				foreach (DocumentWindow window in GetDocumentWindows())
					if (!window.CloseAllowed())
						return;

			// The media's playback ends while the windows are there: a pause that the view's scroll began
			// on its own thread waits for this one to switch the scroll off in the EEG window.
			TerminateMediaPlayback();
			while (MediaMan != null && MediaMan.PlaybackState == MediaPlaybackState.SwitchToPause)
				Application.DoEvents();

			// The changes (labels, montage, view) stay with a named, writable file as it closes.
			if (!DocumentFile.IsReadOnly && !string.IsNullOrEmpty(DocumentFile.DocumentFileName))
				DocumentFile.SaveDocument();

			if (!DocumentFile.CloseDocument())
				return;

			foreach (DocumentWindow window in GetDocumentWindows())
				window.Close();

			DocumentFile = null;
			ContentsCreated = false;
			UpdateEventWindow();
			UpdateCaption();
			UpdateCommands();
			if (DocumentClosed != null)
				DocumentClosed(this, EventArgs.Empty);
		}

		public void CloseDocument()
		{
			CloseGARLARADocument();
		}

		private void CreateDocumentWindows()
		{
			// The application the document is opened for (the records program in DataStudio mode)
			// links to the form through the patient data it handed over.
			ExternalAppManager = ExternalApplicationManager.Create(this, documentOptions.ExternalAppMode);
			ExternalAppManager.SetExamGuid(documentOptions.ExternalGUID);
			ExternalAppManager.ActivateProcessID(DocumentFile.GetPatientInformation());
			// Its callers take the form from the manager unshown: it shows with its document.
			Program.FormManager.ShowDocumentForm(this, documentOptions);
			Session session;
			for (int i = 0; (session = DocumentFile.GetSession(i)) != null; i++)
				ShowSessionWindow(session);
			ContentsCreated = true;
			UpdateEventWindow();
			UpdateCaption();
			UpdateCommands();
			if (DocumentOpened != null)
				DocumentOpened(this, EventArgs.Empty);
		}

		/// <summary>
		/// The event list, when made, takes the rows of the document the form holds now (of its active
		/// EEG window), or none with no document.
		/// </summary>
		private void UpdateEventWindow()
		{
			EventWindow events = DockManager.GetContent(ContentType.EventsWindow, false) as EventWindow;
			if ((events != null) && events.InternalControlsCreated)
				events.UpdateState((DocumentFile == null) ? null : GetActiveDocumentWindow(true) as EEGWindow);
		}

		/// <summary>An EEG window of the session, among the document windows.</summary>
		private void ShowSessionWindow(Session session)
		{
			// The filters the session offers, which its views describe their own by, and the
			// screen it is shown on, which its screen interval is measured by.
			Managers.ResourceManager.UpdateFilterContainer(session);
			using (Graphics graphics = CreateGraphics())
				session.SetScreenParameters(graphics.DpiX, Screen.PrimaryScreen.Bounds.Width);
			EEGWindow window = new EEGWindow(this, session.ID);
			window.CreateContents();
			window.Show(dockPanel, DockState.Document);
			// In a form already shown its docking resizes it once, and a renderer falling back there (with its
			// message) leaves that update undone: the view is laid out as for a restored renderer (its compound,
			// the marks' sprites, the derivations' rows, the board drawn whole), then its resize's update at the
			// size the rows leave.
			window.ComplexUpdate(PlotViewUpdateMode.Recreate | PlotViewUpdateMode.ReassembleOffsets | PlotViewUpdateMode.Reassemble, DashboardUpdateMode.Full);
			window.mview.ComplexResize();
		}

		public List<DocumentWindow> GetDocumentWindows()
		{
			List<DocumentWindow> windows = new List<DocumentWindow>();
			foreach (IDockContent content in dockPanel.Contents)
			{
				DocumentWindow window = content as DocumentWindow;
				if (window != null)
					windows.Add(window);
			}
			return windows;
		}

		/// <summary>The active document window, or with AnyIfNone the first one.</summary>
		public DocumentWindow GetActiveDocumentWindow(bool AnyIfNone)
		{
			DocumentWindow window = ActiveDocumentWindow as DocumentWindow;
			if ((window == null) && AnyIfNone)
			{
				List<DocumentWindow> windows = GetDocumentWindows();
				if (windows.Count > 0)
					window = windows[0];
			}
			return window;
		}

		/// <summary>The EEG window showing that session itself (not its review or components).</summary>
		public EEGWindow GetOriginalEegWindow(Session session)
		{
			foreach (DocumentWindow window in GetDocumentWindows())
			{
				EEGWindow eegWindow = window as EEGWindow;
				if ((eegWindow != null) && !eegWindow.IsReviewWindow && !eegWindow.IsComponentsWindow && (eegWindow.GetBoundSession() == session))
					return eegWindow;
			}
			return null;
		}

		private void UpdateCaption()
		{
			Text = (DocumentFile == null) ? Application.ProductName : Application.ProductName + " - " + Path.GetFileName(DocumentFile.DocumentFileName);
		}

		#endregion

		#region Ribbon and commands

		private RibbonGroup currentGroup;

		private void CreateCommands()
		{
			RibbonTabPage pageMain = new RibbonTabPage();
			pageMain.Text = Strings.Ribbon_TabPageMain_Text;
			ribbon.TabPages.Add(pageMain);

			currentGroup = new RibbonGroup();
			currentGroup.Text = Strings.Ribbon_GroupDocForms_Text;
			pageMain.Controls.Add(currentGroup);

			AddCommand("CREATEDOC", Strings.Menu_Main_ButtonCreateDocument_Text, delegate { CreateNewExamination(documentOptions); }, delegate (Command cmd) { cmd.Enabled = DocumentFile == null; });
			AddCommand("OPENDOC", Strings.Menu_Main_ButtonOpenDocument_Text, delegate { OpenDialog(null); }, null);
			AddCommand("CLOSEDOC", Strings.Menu_Main_ButtonCloseDocument_Text, delegate { CloseDocument(); }, delegate (Command cmd) { cmd.Enabled = DocumentFile != null; });
			AddCommand("EXPORT", Strings.Menu_Main_ButtonExport_Text, delegate { ExportDialog(); }, delegate (Command cmd) { cmd.Enabled = DocumentFile != null; });
			AddCommand("EXIT", Strings.Menu_Main_ExitButton_Text, delegate { Close(); }, null);

			// The application menu's and the user settings' commands, which need no document.
			currentGroup = new RibbonGroup();
			currentGroup.Left = pageMain.Controls[0].Right;
			currentGroup.Text = Strings.Ribbon_GroupUserSettings_Text;
			pageMain.Controls.Add(currentGroup);
			AddCommand("OPTIONS", Strings.Menu_Main_OptionsButton_Text, delegate { ShowApplicationOptions(typeof(GeneralOptionsPage), ApplicationOptionsFlags.Single); }, null);
			AddCommand("LIBRARIES", Strings.Ribbon_buttonLibraryCustomize_Text, delegate { ShowApplicationOptions(typeof(MontagesOptionsPage), ApplicationOptionsFlags.Single); }, null);
			AddCommand("LICENSE", Strings.Menu_Main_ButtonLicense_Text, delegate { ShowApplicationOptions(typeof(LicenseKeyOptionsPageEx), ApplicationOptionsFlags.Single); }, null);
			AddCommand("ABOUT", Strings.ApplicationOptionsDlg_ToggleButtonAboutProgram_Text, delegate { ShowApplicationOptions(typeof(AboutProgramPage), ApplicationOptionsFlags.Single); }, null);
			AddCommand("UPDATE", Strings.Menu_Main_ButtonUpdate_Text, delegate { AppUpdateManager.CheckForUpdates(); }, null);
			AddCommand("FEEDBACK", Strings.Menu_Main_ButtonFeedback_Text, delegate { using (UserFeedbackDlg dlg = new UserFeedbackDlg()) dlg.ShowDialog(this); }, null);
		}

		private void AddCommand(string ID, string Text, Command.ExecuteHandler Execute, Command.UpdateHandler Update)
		{
			Command command = new Command(ID, Execute, Update);
			controller.Add(command);
			AddButton(command, Text);
		}

		/// <summary>A button of the current group, bound to the command: it runs it and shows its state.</summary>
		private void AddButton(Command command, string Text)
		{
			AddControl(new Button(), command, Text);
		}

		/// <summary>
		/// A control of the current group (a button, toggle button, check box, split button, gallery...),
		/// bound to the command when there is one: the executor of its type runs the command on its click
		/// and shows its state. Controls go three to a column; a control of Rows rows (a gallery) takes
		/// the rows it needs, starting a new column when they do not fit.
		/// </summary>
		private T AddControl<T>(T control, Command command, string Text, int Rows = 1) where T : System.Windows.Forms.Control
		{
			control.Text = Text;
			int slot = 0;
			foreach (System.Windows.Forms.Control c in currentGroup.Controls)
				slot = Math.Max(slot, (c.Left - 4) / 154 * 3 + (c.Bottom - 4 + 2) / 26);
			if (slot % 3 + Rows > 3)
				slot += 3 - slot % 3;
			control.SetBounds(4 + slot / 3 * 154, 4 + slot % 3 * 26, 150, Rows * 26 - 2);
			currentGroup.Controls.Add(control);
			currentGroup.Size = new Size(slot / 3 * 154 + 158, 100);
			if (command != null)
				command.CommandInstances.Add(control);
			return control;
		}

		/// <summary>
		/// A gallery of the current group, Rows rows high, listing the source and bound to a new command
		/// of that ID: a click on an entry (or the command run with the gallery's selected entry) runs
		/// Select with its value; each update enables it by Enabled and selects the entry of Current.
		/// </summary>
		private Gallery AddGallery<T>(string ID, string Text, IList<GalleryValue<T>> Source, Action<T> Select, Func<T> Current, Func<bool> Enabled, int Rows = 3)
		{
			Gallery gallery = new Gallery();
			gallery.ItemWidth = 150;
			gallery.ItemHeight = 24;
			gallery.DataSource = Source;
			Register(ID, delegate (Command cmd)
			{
				GalleryValue<T> value = ((cmd.Sender as Gallery) ?? gallery).SelectedItem as GalleryValue<T>;
				if (value != null)
					Select(value.Value);
			}, delegate (Command cmd)
			{
				cmd.Enabled = Enabled();
				T current = cmd.Enabled ? Current() : default(T);
				gallery.SelectedItem = Source.FirstOrDefault(v => cmd.Enabled && Equals(v.Value, current));
				if (gallery.SelectedItem != null)
					gallery.EnsureItemVisible(gallery.SelectedItem);
			});
			gallery.ScreenTip.Text = Text;
			return AddControl(gallery, controller[ID], Text, Rows);
		}

		/// <summary>
		/// A gallery of the current group right of its controls, Columns entries wide and four high,
		/// listing the data source's entries, bound to the command: a click on an entry runs it, the
		/// gallery (with its selected entry) as the command's sender.
		/// </summary>
		private Gallery AddGallery(Command command, object DataSource, int Columns)
		{
			Gallery gallery = new Gallery();
			gallery.ItemWidth = 100;
			gallery.ItemHeight = 19;
			int left = (currentGroup.Controls.Count == 0) ? 4 : currentGroup.Controls[currentGroup.Controls.Count - 1].Right + 4;
			gallery.SetBounds(left, 4, Columns * gallery.ItemWidth, 4 * gallery.ItemHeight);
			gallery.DataSource = DataSource;
			currentGroup.Controls.Add(gallery);
			currentGroup.Size = new Size(gallery.Right + 4, 100);
			command.CommandInstances.Add(gallery);
			return gallery;
		}

		/// <summary>
		/// A gallery of the current group (three button rows high), bound to the command: a click on
		/// an item runs the command, which reads the gallery's SelectedItem; the command's update
		/// fills it (its DataSource).
		/// </summary>
		private void AddGallery(Command command, string Text)
		{
			Gallery gallery = new Gallery();
			gallery.Text = Text;
			gallery.ItemWidth = 146;
			gallery.ItemHeight = 20;
			int index = currentGroup.Controls.Count;
			gallery.SetBounds(4 + index * 154, 4, 150, 76);
			currentGroup.Controls.Add(gallery);
			currentGroup.Size = new Size(gallery.Right + 4, 100);
			command.CommandInstances.Add(gallery);
		}

		/// <summary>
		/// A drop-down gallery of the current group over the list (a gallery source of the
		/// selectors); the item the user picks is handed to Select.
		/// </summary>
		private Gallery AddGallery(object Source, string Tip, Action<object> Select)
		{
			Gallery gallery = new Gallery();
			gallery.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			gallery.ItemWidth = 150;
			gallery.ItemHeight = 24;
			gallery.ScreenTip.Text = Tip;
			gallery.DataSource = Source;
			gallery.ItemClick += delegate (object sender, GalleryItemClickEventArgs e) { Select(e.Item); };
			return AddControl(gallery, null, Tip);
		}

		/// <summary>Sets every command's state anew from the form's state.</summary>
		public void UpdateCommands()
		{
			controller.ProcessUpdates();
		}

		/// <summary>The commands that depend on the other forms (comparing side by side).</summary>
		public void UpdateMultiFormRelatedCommands()
		{
			UpdateCommands();
		}

		/// <summary>True when the group listing the open forms has to be drawn anew.</summary>
		public bool UpdateDocFormManagerRibbonGroup()
		{
			return false;
		}

		public void RefreshRibbon()
		{
			ribbon.Invalidate(true);
		}

		/// <summary>The form lists no recent documents yet, so there is nothing to redraw.</summary>
		public void UpdateRecents()
		{
		}

		#endregion
	}
}
