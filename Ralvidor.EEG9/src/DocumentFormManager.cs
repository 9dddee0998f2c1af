/*
 * Keeps one list of document windows for the application: it creates or reuses them, shows and
 * hides them, and decides which one answers a request. Forms are never truly closed by the user.
 * The closing handler cancels the close and hides the form instead, so it stays in the list for
 * later reuse. Show attaches the event handlers and hide detaches them, and every add, show, hide
 * or clear raises the depository event. Side-by-side comparison, synchronous scrolling, position
 * broadcast and tiling act on the visible forms. After each document opens or closes, a state
 * check lets only the newest input-enabled EEG session accept input and trims surplus empty forms.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Win32API;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;

using Elegant.Ui;

namespace Ralvidor.EEG9
{

	/// <summary>
	/// Static members reach the running instance through Program.FormManager rather than through
	/// this.
	/// </summary>
	internal sealed class DocumentFormManager
	{
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		private bool MultiFormDebug = false;

		private Form FormsOwner = null;
        /// <summary>
        /// Set from outside this class; GetDocumentForm_ skips it once the form is disposed, and
        /// CloseAllDocumentForms restores it after closing.
        /// </summary>
        private DocumentForm _ActiveDocumentForm = null;
		/// <summary>
		/// Stays null until the first form is created; holds hidden forms as well as visible ones,
		/// because a user close only hides a form.
		/// </summary>
		private List<DocumentForm> OpenedFormsList = null;


		public DocumentFormManager(Form owner)
		{
			this.FormsOwner = owner;
		}

        #region Properties

        public DocumentForm ActiveDocumentForm
        {
            get { return this._ActiveDocumentForm; }
            set { this._ActiveDocumentForm = value; }
        }

        /// <summary>
        /// True only when the list exists and holds at least one form, hidden or visible.
        /// </summary>
        public bool OpenedFormsPresent
        {
            get
            {
                return (this.OpenedFormsList != null) && (this.OpenedFormsList.Count > 0);
            }
        }

        /// <summary>
        /// Only empties the list; the forms themselves are not closed here.
        /// </summary>
        public void ClearOpenedFormsList()
        {
            if (this.OpenedFormsList != null)
            {
                this.OpenedFormsList.Clear();
            }
        }

        /// <summary>
        /// Show and hide use this to refuse forms that this manager did not create or that were
        /// dropped by a clear.
        /// </summary>
        private bool IsFormOpened(DocumentForm form)
        {
            return ((this.OpenedFormsList != null) && this.OpenedFormsList.Contains(form));
        }

        /// <summary>
        /// Get a form, having specified States
        /// </summary>
        /// <param name="VisibleForUser">form state</param>
        /// <param name="ContentsCreated">form state</param>
        /// <returns>form having the states</returns>
        private DocumentForm GetForm(bool VisibleForUser, bool ContentsCreated)
        {
            foreach(DocumentForm form in this.OpenedFormsList)
            {
                if (form != null)
                {
                    if ((form.VisibleForUser == VisibleForUser) && (form.ContentsCreated == ContentsCreated))
                    {
                        return form;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// With WithOpenedDocument true, only forms whose DocumentFile is set are returned; with
        /// false, every visible form is returned. The result is never null and is empty when the
        /// list was never created.
        /// </summary>
        public List<DocumentForm> GetVisibleForUserForms(bool WithOpenedDocument)
        {
            List<DocumentForm> AResult = new List<DocumentForm>();
            if (this.OpenedFormsList != null)
            {
                foreach (DocumentForm form in this.OpenedFormsList)
                {
                    if ((form.DocumentFile != null) || (WithOpenedDocument == false))
                    { 
                        if (form.VisibleForUser)
                        {
                            AResult.Add(form);
                        }
                    }
                }
            }
            return AResult;
        }

        /// <summary>
        /// Counts visible forms whether or not they hold a document. This is the count that
        /// CreateFormInternal checks against FormsMaxCount.
        /// </summary>
        public int VisibleForUserFormsCount
        {
            get 
            {
                List<DocumentForm> AFormsList = GetVisibleForUserForms(false);
                if (AFormsList != null)
                {
                    return AFormsList.Count;
                }
                return 0;
            }
        }

        #endregion


        /// <summary>
        /// Always builds a fresh form rather than reusing a hidden one, but still returns null when
        /// the visible-form limit is reached.
        /// </summary>
        public DocumentForm CreateInitialForm()
        {
            return this.CreateFormInternal(true);
        }

        /// <summary>
        /// Create and store form, or get empty+unoccupied exists form
        /// If Config.Data.SysPar.FormsMaxCount exceeded, return NULL
        /// Any EMPTY form can be created by logic of obtaining a form
        /// </summary>
        private DocumentForm CreateFormInternal(bool ForcedCreate)
        {
            logger.Debug("CreateReservedcForm(...)");
            // Example: with FormsMaxCount 4 and four visible forms, this returns null even when a
            // hidden form could be reused.
            if (this.VisibleForUserFormsCount >= Config.Data.SysPar.FormsMaxCount)
            {
                logger.Debug("Превышено допустимое число форм...");
                return null;
            }
            if (OpenedFormsList == null)
            {
                OpenedFormsList = new List<DocumentForm>();
            }
            DocumentForm form = null;
            if (!ForcedCreate)
            {
                // A hidden form that still carries a document is not handed out as empty.
                form = this.GetForm(false, false);
                if (form != null)
                {
                    if (form.DocumentFile != null)
                    {
                        form = null;
                    }
                }
            }
            if (ForcedCreate || (form == null))
            {
                // создать форму
                {
                    // Computed before the Add, so only the first form ever put into the list gets
                    // true.
                    bool InitialForm = !this.OpenedFormsPresent;
                    form = new DocumentForm(InitialForm);
                    this.OpenedFormsList.Add(form);
                    // давать уникальный идентификатор, используемый для разных задач, в том числе сравнение Hash-кодов
                    form.VisibleForUserID = Ralvidor.CommonData.CommonProc.GetRandom(10000);
                    form.TopLevel = true;
                    form.ShowInTaskbar = true;
                    // Subscribers learn of the form while it is still hidden; FormShowed follows
                    // on ShowDocumentForm.
                    this.FireFormDepositoryChanged(form, FormDepositoryChangedAction.FormAdded);
                }
            }
            return form;
        }

		/// <summary>
		/// Show the form
		/// Return TRUE if processed, otherwise FALSE
		/// </summary>
		/// <remarks>
		/// Обеспечивает подклюение обработчиков событий для созданной формы
		/// Обратная функция — <b>HideDocumentForm</b>
		/// </remarks>
		public bool ShowDocumentForm(DocumentForm form, OpenDocumentOptions options)
		{
            if (form == null)
            {
                return false;
            }
            if (this.IsFormOpened(form) == false)
            {
                return false;
            }
            bool AResult = false;
            if (form.VisibleForUser == false)
			{
				if (form.VisibleForUserSwitching == false)
				{
					try
					{
                        // The switching flag blocks a nested show or hide of the same form from
                        // handlers raised during BeforeShow or Visible.
                        form.VisibleForUserSwitching = true;
						form.DocumentOpened += new EventHandler<EventArgs>(this.OnDocumentWindowOpened);
						form.DocumentClosed += new EventHandler<EventArgs>(this.OnDocumentWindowClosed);
                        form.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
                        form.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
                        // BeforeShow gets the options before the form turns visible.
                        // VisibleForUser is set before Visible, so code reacting to the window
                        // appearing already counts it as visible.
                        form.BeforeShow(options);
						form.VisibleForUser = true;
						form.Visible = true;
						this.FireFormDepositoryChanged(form, FormDepositoryChangedAction.FormShowed);
					}
					finally
					{
                        // Cleared even when BeforeShow throws; the exception still propagates, and
                        // the handlers attached above stay attached.
                        form.VisibleForUserSwitching = false;
					}
					AResult = true;
				}
			}
			return AResult;
		}
		/// <summary>
		/// Hide the form
		/// Return TRUE if processed, otherwise FALSE
		/// </summary>
		/// <remarks>
		/// Обеспечивает отключение обработчиков событий формы по событию Closing
		/// Обратная функция — <b>ShowDocumentForm</b>
		/// </remarks>
		public bool HideDocumentForm(DocumentForm form, bool SaveEnabled)
		{ 
			if (form == null)
			{
				return false;
			}
            if (this.IsFormOpened(form) == false)
            {
                return false;
            }
			bool AResult = false;
			if (form.VisibleForUser)
			{ 
				if (form.VisibleForUserSwitching == false)
				{ 
					try
					{
                        form.VisibleForUserSwitching = true;
                        // Detached first so that the hide steps below do not reach this manager's
                        // handlers.
                        form.DocumentOpened -= OnDocumentWindowOpened;
						form.DocumentClosed -= OnDocumentWindowClosed;
                        form.FormClosed -= OnFormClosed;
                        form.FormClosing -= OnFormClosing;
                        form.BeforeHide(SaveEnabled);
						// Visible is cleared before VisibleForUser, the reverse of the show order.
						form.Visible = false;
						form.VisibleForUser = false;
						this.FireFormDepositoryChanged(form, FormDepositoryChangedAction.FormHidden);
					}
					finally
					{
                        form.VisibleForUserSwitching = false;
					}
					AResult = true;
				}
			}
			return AResult;
		}

		/// <summary>
		/// Get a form, returning a form present and having a document
		/// If exceeded Config.Data.SysPar.FormsMaxCount, NULL is returned
		/// </summary>
		/// <param name="RequestType">kind of form requested</param>
		public DocumentForm GetDocumentForm(DocumentFormReturnType RequestType, bool AutoShowEnabled=true)
        { 
            return GetDocumentForm(RequestType, DocumentFormReturnType.Null, AutoShowEnabled);
        }
        public DocumentForm GetDocumentForm(DocumentFormReturnType RequestType, DocumentFormReturnType AlternativeRequestType, bool AutoShowEnabled)
        {
            // A null file name behaves like an empty one, because GetDocumentForm_ tests it with
            // IsNullOrEmpty.
            return GetDocumentForm(RequestType, AlternativeRequestType, null, null, AutoShowEnabled);
        }
        public DocumentForm GetDocumentForm(DocumentFormReturnType RequestType, DocumentFormReturnType AlternativeRequestType = DocumentFormReturnType.Any, string DocumentFileName = "", OpenDocumentOptions options = null, bool AutoShowEnabled = true)
        {
            // When no options are given, UInt32.MaxValue is passed to AcceptsLayout as it stands.
            UInt32 layoutID = UInt32.MaxValue;
            if (options!=null)
            {
                layoutID = options.LayoutID;
            }
            DocumentForm AResult = GetDocumentForm_(RequestType, AlternativeRequestType , layoutID, DocumentFileName);
            if (AResult != null)
            {
                if (AutoShowEnabled)
                    if (AResult.VisibleForUser == false)
                    {
                        // A failed show turns the whole request into null, even though the form
                        // was found.
                        if (ShowDocumentForm(AResult,options) == false)
                        {
                            return null;
                        }
                    }
            }
            return AResult;
        }
		private DocumentForm GetDocumentForm_(DocumentFormReturnType RequestType, DocumentFormReturnType AlternativeRequestType = DocumentFormReturnType.Any, UInt32 layoutID = UInt32.MaxValue, string DocumentFileName = "")
		{
            logger.Debug("GetDocumentForm( " + RequestType.ToString() + " " + AlternativeRequestType.ToString() + " " + DocumentFileName + " )");
            // New always forces a fresh form, whatever the alternative.
            if (RequestType == DocumentFormReturnType.New)
			{
                return CreateFormInternal(true);
			}
            DocumentForm AActiveForm = null;
            if (this.ActiveDocumentForm != null)
            {
                if (this.ActiveDocumentForm.IsDisposed == false)
                {
                    AActiveForm = this.ActiveDocumentForm;
                }
            }
            if (AActiveForm != null)
            {
                // When Active is requested but no live active form exists, execution continues
                // into the scan and then the alternative.
                if ((RequestType == DocumentFormReturnType.Active) || (RequestType == DocumentFormReturnType.Any))
			    {
				    return AActiveForm;
			    }
            }
            bool DocumentFileRequested = !string.IsNullOrEmpty(DocumentFileName);
            // Without a file name, a Document request cannot match anything, so it is turned into
            // Null for both the primary and the alternative.
            if (! DocumentFileRequested)
            {
                if (RequestType == DocumentFormReturnType.Document)
                {
                    RequestType = DocumentFormReturnType.Null;
                }
                if (AlternativeRequestType == DocumentFormReturnType.Document)
                {
                    AlternativeRequestType = DocumentFormReturnType.Null;
                }

            }

            if (RequestType == DocumentFormReturnType.Null)
            {
                return null;
            }
            DocumentForm AFormAny = null;
            DocumentForm AFormActive = null;
            DocumentForm AEmptyForm = null;
            if (OpenedFormsList != null)
            {
                foreach (DocumentForm form in this.OpenedFormsList)
                {
                    AFormAny = form;
                    bool DocumentFilePresent = false;
                    GARLARADocument ADocFile = form.DocumentFile;
                    if (ADocFile != null)
                    {
                        if (DocumentFileRequested)
                        {
                            // The names are compared after ToLower, so "A.EDF" and "a.edf" match.
                            if (ADocFile.DocumentFileName.ToLower() == DocumentFileName.ToLower())
                            {
                                if (RequestType == DocumentFormReturnType.Document)
                                {
                                    return form;
                                }
                                AFormActive = form;
                            }
                        }
                        DocumentFilePresent = true;
                    }
                    if (! DocumentFilePresent)
                    {
                        // Only forms without a document are checked against the layout.
                        if (form.AcceptsLayout(layoutID))
                        {
                            if (RequestType == DocumentFormReturnType.Empty)
                            {
                                return form;
                            }
                            AEmptyForm = form;
                        }
                    }
                }
    
            }
            // Reached when the primary request found nothing to return at once, including Active
            // or Any with no live active form.
            switch(AlternativeRequestType)
            {
                case DocumentFormReturnType.Null:
                {
                    return null;
                }
                case DocumentFormReturnType.Any:
                {
                    return AFormAny;
                }
                case DocumentFormReturnType.Active:
                {
                    return AActiveForm;
                }
                case DocumentFormReturnType.Empty:
                {
                    return AEmptyForm;
                }
                case DocumentFormReturnType.New:
                {
                    return CreateFormInternal(false);
                }
                case DocumentFormReturnType.Document:
                {
                    return AFormActive;
                }
            }
            return null;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            DocumentForm AForm = sender as DocumentForm;
            if (AForm == null)
            {
                return;
            }
            // A veto keeps the form visible and its document open.
            if (AForm.ExternalAppManagerApproveClose() == false)
            {
                e.Cancel = true;
                return;
            }
            if (AForm.DocumentFile != null)
            {
                AForm.CloseGARLARADocument();
                // если закрытие отменено
                if (AForm.DocumentFile != null)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Counted before hiding, so a value of 1 means this form is the last visible one.
            bool SaveEnabled = (this.VisibleForUserFormsCount == 1);
            this.HideDocumentForm(AForm, SaveEnabled);
            
            e.Cancel = true;

            // Once the last visible form is hidden, every form in the list is closed and the list
            // is cleared.
            if (this.VisibleForUserFormsCount == 0)
            {
                this.TotalCloseAllDocumentForms();
            }
            else
            {
                CheckMultiFormState();
            }

        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void OnDocumentWindowClosed(object sender, EventArgs e)
        {
            CheckMultiFormState();
        }

        private void OnDocumentWindowOpened(object sender, EventArgs e)
        {
            CheckMultiFormState();
        }

        #region Обработчики элементов управления лентой
        #region группа "окна и выйти" - ribbon - "FileDocumentGroup" - "DocumentFormManagerRibbonGroup" в "FileWindow"
        public static void ShowRibbonDocumentFormMenu(PopupMenu menu, DocumentForm theform)
        {
            if (menu == null)
            {
                return;
            }
            menu.Items.Clear();
            List<DocumentForm> list = Program.FormManager.GetVisibleForUserForms(true);
            foreach (DocumentForm form in list)
            {
                GARLARADocument ADocFile = form.DocumentFile;
                ToggleButton button = new ToggleButton();
                button.Text = ADocFile.GetPatInfoFieldValue(PatInfoID.PersonId) + " [" + ADocFile.DocumentFileName + "]";
                button.Tag = form;
                button.RadioGroupName = "SwitchWindowsGroup";
                if (form == theform)
                {
                    button.Pressed = true;
                }
                button.PressedChanged += new EventHandler(OnSwitchWindows_PressedChanged);
                menu.Items.Add(button);
            }
        }
        private static void OnSwitchWindows_PressedChanged(object sender, EventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            if (button!=null)
            {
                DocumentForm form = (DocumentForm)(button.Tag);
                Program.FormManager.RevealDocumentForm(form);
            }
        }
        #endregion

        #region главное окно, кнопки сравнения сеансов
        public bool ViewSideBySide(DocumentForm UserForm)
        {
            DocumentForm PairedForm = null;
            List<DocumentForm> VisibleForms = new List<DocumentForm>();
            List<DocumentForm> FormsList = Program.FormManager.GetVisibleForUserForms(true);
            foreach (DocumentForm form in FormsList)
            {
                if (form != null)
                {
                    if (form != UserForm)
                    {
                        VisibleForms.Add(form);
                    }
                    form.Arranger_SaveFormState();
                }
            }
            if (VisibleForms.Count > 1)
            {
                CompareWithDlg dlg = new CompareWithDlg();
                dlg.Setup(VisibleForms);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.ResultForm != null)
                    {
                        PairedForm = dlg.ResultForm;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
                if (VisibleForms.Count == 1)
                {
                    PairedForm = VisibleForms[0];
                }
                else
                {
                    return false;
                }
            bool AResult = false;
            if ((UserForm != null) && (PairedForm != null))
            {
                UserForm.FormCompared = true;
                UserForm.FormComparedSynchronous = false;
                UserForm.WindowState = FormWindowState.Normal;
                Rectangle rect = new Rectangle();
                rect.X = 0;
                rect.Y = 0;
                // Example: with a working area of 1920 by 1040, the caller's form gets
                // (0,0,960,1040) and the paired form gets (960,0,960,1040). The area's own X and Y
                // are not used, so placement starts at the screen origin.
                rect.Width = Screen.PrimaryScreen.WorkingArea.Width / 2;
                rect.Height = Screen.PrimaryScreen.WorkingArea.Height;
                UserForm.Bounds = rect;
                UserForm.UpdateMultiFormRelatedCommands();

                PairedForm.FormCompared = true;
                PairedForm.FormComparedSynchronous = false;
                PairedForm.WindowState = FormWindowState.Normal;
                Rectangle rect2 = new Rectangle();
                rect2.X = Screen.PrimaryScreen.WorkingArea.Width / 2;
                rect2.Y = 0;
                rect2.Width = Screen.PrimaryScreen.WorkingArea.Width / 2;
                rect2.Height = Screen.PrimaryScreen.WorkingArea.Height;
                PairedForm.Bounds = rect2;
                PairedForm.UpdateMultiFormRelatedCommands();
                AResult = true;
            }
            return AResult;
        }

        public void ResetArrangement()
        {
            List<DocumentForm> VisibleForms = Program.FormManager.GetVisibleForUserForms(false);
            foreach (DocumentForm form in VisibleForms)
            {
                form.Arranger_LoadFormState();
                if (form.FormCompared)
                {
                    form.FormCompared = false;
                    form.FormComparedSynchronous = false;
                    form.UpdateMultiFormRelatedCommands();
                }
            }
        }

        public void SetSynchronousScroll()
        {
            List<DocumentForm> Forms = Program.FormManager.GetVisibleForUserForms(true);
            foreach (DocumentForm form in Forms)
            {
                if (form.FormCompared)
                {
                    List<DocumentWindow> Docs = form.GetDocumentWindows();
                    foreach (DocumentWindow doc in Docs)
                    {
                        EEGWindow eegwin = (doc as EEGWindow);
                        if (eegwin != null)
                        {
                            eegwin.LeashBroadcastEvent();
                        }
                    }
                    form.FormComparedSynchronous = true;
                    form.UpdateMultiFormRelatedCommands();
                }
            }
        }

        public void ResetSynchronousScroll()
        {
            List<DocumentForm> Forms = Program.FormManager.GetVisibleForUserForms(true);
            foreach (DocumentForm form in Forms)
            {
                if ((form.FormCompared) && (form.FormComparedSynchronous))
                {
                    List<DocumentWindow> Docs = form.GetDocumentWindows();
                    foreach (DocumentWindow doc in Docs)
                    {
                        EEGWindow eegwin = (doc as EEGWindow);
                        if (eegwin != null)
                        {
                            eegwin.UnleashBroadcastEvent();
                        }
                    }
                    form.FormComparedSynchronous = false;
                    form.UpdateMultiFormRelatedCommands();
                }
            }
        }

        private void BroadcastToDependentWindows(DocumentForm SourceForm, EEGWindow SourceWindow, BroadcastEventArgsEx e)
        {
            Session session = SourceWindow.GetBoundSession();
            if (session != null)
            {
                ViewOperationEx ViewOp = ViewOperationEx.SpecAuxAlignToTimelineIndicators | ViewOperationEx.TrendAlignToTimelineIndicators;
                if (session.MasterSession != null)
                {
                    EEGWindow win = SourceForm.GetOriginalEegWindow(session.MasterSession);
                    if (win != null)
                    {
                        win.FirePerformViewOperation(ViewOp, 0, e.MillisecondExact, true);
                    }
                }
                if (session.SlaveSession != null)
                {
                    EEGWindow win = SourceForm.GetOriginalEegWindow(session.SlaveSession);
                    if (win != null)
                    {
                        win.FirePerformViewOperation(ViewOp, 0, e.MillisecondExact, true);
                    }
                }
            }
        }

        public void BroadcastPosition(DocumentForm SourceForm, EEGWindow SourceWindow, BroadcastEventArgsEx e)
        {
            if ((SourceForm.FormCompared) && (SourceForm.FormComparedSynchronous) && (this.OpenedFormsList != null))
            {
                foreach (DocumentForm form in this.OpenedFormsList)
                {
                    if ((form.VisibleForUser) && (SourceForm != form) && (form.FormCompared) && (form.FormComparedSynchronous))
                    {
                        List<DocumentWindow> Docs = form.GetDocumentWindows();
                        if ((Docs != null) && (Docs.Count > 0))
                        {
                            EEGWindow win = Docs[0] as EEGWindow;
                            if ((win != SourceWindow) && (win != null))
                            {
                                ViewOperationEx ViewOp = 
                                      ViewOperationEx.SpecAuxAlignToTimelineIndicators
                                    | ViewOperationEx.SpecAuxAlignLeashMark
                                    | ViewOperationEx.SpecMainAlignMark
                                    | ViewOperationEx.TrendAlignToTimelineIndicators;
                                if (e.Mode == BroadcastMode.MouseDrag)
                                {
                                    ViewOp |= ViewOperationEx.TrendAlignLeashMark;
                                }
                                win.FirePerformViewOperation(ViewOp, e.MillisecondOffset, e.MillisecondOffset, true);
                                // Each moved form forwards the position to its own master and
                                // slave session windows.
                                BroadcastToDependentWindows(form, win, e);
                            }
                        }
                    }
                }
            }
            BroadcastToDependentWindows(SourceForm, SourceWindow, e);
        }

        public void ArrangeAll()
        {
            int FormsCount = this.VisibleForUserFormsCount;
            if (FormsCount == 0) FormsCount = 1;
            int TopCoord = 0;
            int FormHeight = Screen.PrimaryScreen.WorkingArea.Height / FormsCount;
            List<DocumentForm> FormsList = Program.FormManager.GetVisibleForUserForms(true);
            foreach (DocumentForm form in FormsList)
            {
                form.WindowState = FormWindowState.Normal;
                form.Bounds = new Rectangle(0, TopCoord, Screen.PrimaryScreen.WorkingArea.Width, FormHeight);
                TopCoord += FormHeight;
                
                // After resizing, each window is refreshed by its own kind of update, and every
                // window gets its caption redrawn.
                List<DocumentWindow> DocWindows = form.GetDocumentWindows();
                foreach (DocumentWindow win in DocWindows)
                {
                    if (win is EEGWindow)
                    {
                        (win as EEGWindow).ComplexUpdate(PlotViewUpdateMode.Everything, DashboardUpdateMode.AllPanels, DerivationsUpdateMode.AllControls);
                    }
                    else
                    if (win is ProcessingWindow)
                    {
                        (win as ProcessingWindow).Complex_Update(ProcUpdateMode.OnlyStatistic ,false);
                    }
                    else
                    if (win is ConclusionTemplateWindow)
                    {
                        (win as ConclusionTemplateWindow).Update();
                    }
                    win.UpdateWindowCaption();
                }

            }

        }
        #endregion

        public void UpdateMultiFormRelatedCommands()
        {
            List<DocumentForm> FormsList = GetVisibleForUserForms(false);
            foreach (DocumentForm form in FormsList)
            {
                form.UpdateMultiFormRelatedCommands();
            }
        }

        private bool CheckMultiFormStateInProgress = false;

        private void CheckMultiFormState()
        {
            if (CheckMultiFormStateInProgress)
            {
                return;
            }
            try
            {
                CheckMultiFormStateInProgress = true;
                List<DocumentForm> EmptyFormsList = new List<DocumentForm>();
                int FormsWithDocument = 0;
                DateTime MaxDateTime = DateTime.MinValue;
                if (OpenedFormsList != null)
                    foreach (DocumentForm form in this.OpenedFormsList)
                    {
                        if ((form.VisibleForUser)&&(!form.Disposing))
                        {
                            if (form.DocumentFile != null)
                            {
                                List<DocumentWindow> DocWindows = form.GetDocumentWindows();
                                foreach (DocumentWindow win in DocWindows)
                                {
                                    EEGWindow ewin = win as EEGWindow;
                                    if (ewin != null)
                                    {
                                        Session ses = ewin.GetBoundSession();
                                        if (ses != null)
                                            if (ses.Parameters.InputAllowed)
                                            {
                                                if (ses.Info.OpenDateTime > MaxDateTime)
                                                {
                                                    MaxDateTime = ses.Info.OpenDateTime;
                                                }
                                                FormsWithDocument++;
                                            }
                                    }
                                }
                            }
                            else
                            {
                                EmptyFormsList.Add(form);
                            }
                        }
                    }

                // Closes unfocused empty forms until one remains. Example: three unfocused empty
                // forms give n=3, close one to 2, close another to 1, then stop, so the third
                // survives. A focused form is never closed.
                if (EmptyFormsList.Count > 1)
                {
                    int n = EmptyFormsList.Count;
                    for (int i = 0; i < EmptyFormsList.Count; i++)
                    {
                        if (!EmptyFormsList[i].Focused)
                        {
                            EmptyFormsList[i].Close();
                            n--;
                            if (n == 1)
                                break;
                        }
                    }
                }

                bool LastProcessed = false;
                if ((FormsWithDocument > 0) && (OpenedFormsList != null))
                    foreach (DocumentForm form in this.OpenedFormsList)
                    {
                        if ((form.VisibleForUser) && (!form.Disposing) && (form.DocumentFile != null))
                        {
                            List<DocumentWindow> DocWindows = form.GetDocumentWindows();
                            foreach (DocumentWindow win in DocWindows)
                            {
                                EEGWindow ewin = win as EEGWindow;
                                if (ewin != null)
                                {
                                    Session ses = ewin.GetBoundSession();
                                    if (ses != null)
                                        if (ses.Parameters.InputAllowed)
                                        {
                                            bool OldVal = ewin.InputAllowed;
                                            // Only the first window in list order with the latest
                                            // open time gets input. Example: two sessions opened
                                            // at times T1 earlier than T2 leave input on the T2
                                            // window alone. A tie at the maximum also goes to the
                                            // first window.
                                            bool NewVal = (ses.Info.OpenDateTime >= MaxDateTime);
                                            if (NewVal && (!LastProcessed))
                                            {
                                                LastProcessed = true;
                                                ewin.InputAllowed = true;
                                            }
                                            else
                                                ewin.InputAllowed = false;
                                            // Commands are refreshed only when the window's input
                                            // state actually changed.
                                            if (ewin.InputAllowed != OldVal)
                                            {
                                                form.UpdateCommands();
                                            }
                                        }
                                }
                            }
                        }
                    }
            }
            finally
            {
                this.CheckMultiFormStateInProgress = false;
            }


            // Runs outside the guard, and also after a nested call was skipped only on the outer
            // run, so ribbon updates happen once per check.
            if (this.OpenedFormsList != null)
            {
                foreach (DocumentForm form in this.OpenedFormsList)
                {
                    if ((form.VisibleForUser) && (!form.Disposing))
                    {
                        if (form.UpdateDocFormManagerRibbonGroup())
                        {
                            form.RefreshRibbon();
                        }
                        form.UpdateMultiFormRelatedCommands();
                    }
                }
            }

        }

		#endregion


		/// <summary>
		/// Reveal the form to the user
		/// </summary>
		public void RevealDocumentForm(DocumentForm form)
		{ 
			// Passes only the window handle to Win32.RevealForm; the form must not be null.
			Win32.RevealForm(form.Handle);
		}


        /// <summary>
        /// Update recently open documents in the visible forms
        /// </summary>
        public void UpdateRecents(bool WriteAndInformOtherModules)
        {
            if (Program.FeatureInvolved(ProgramGlobalFeature.DoUpdateRecents))
            {
                if (this.OpenedFormsList != null)
                {
                    foreach (DocumentForm form in this.OpenedFormsList)
                    {
                        if (form.VisibleForUser)
                        {
                            form.UpdateRecents();
                        }
                    }
                }
                if (WriteAndInformOtherModules)
                {
                    RecentLibrary.Write();
                    QuadInstanceApplication.ExecuteActionForOtherModule("", ModuleActionCode.UpdateRecents);
                }
            }
        }


		/// <summary>
		/// Used to re-enter CloseForm on the form's UI thread through Invoke.
		/// </summary>
		private delegate void CloseMethod(Form form);

		private static void CloseForm(Form form)
		{
			if (!form.IsDisposed)
			{
				if (form.InvokeRequired)
				{
					CloseMethod close = new CloseMethod(CloseForm);
					form.Invoke(close, new object[]{form});
				}
				else
				{ 
                    DocumentForm docform = form as DocumentForm;
                    if (docform != null)
                    {
                        if (docform.IsShown)
                        {
                            docform.Close();
                        }
                    }
                    else
                    {
                        form.Close();
                    }
				}
			}
		}

        /// <summary>
        /// Close all forms, that have document
        /// Return FALSE, if some form's state is modified, AND saving documents fails for ANY reasons
        /// </summary>
		public bool CloseAllDocumentForms()
		{
            DocumentForm SavActiveForm = this.ActiveDocumentForm; // after operation ActiveDocumentForm refreshed
			if (OpenedFormsList != null)
			{
                List<DocumentForm> TempOpenedFormsList = new List<DocumentForm>();
                foreach(DocumentForm form in this.OpenedFormsList)
                {
                    TempOpenedFormsList.Add(form);
                }
                foreach(DocumentForm form in TempOpenedFormsList)
				{
                    form.Close();
                    // if the document present, the close is canceled - return FALSE
                    if (form.DocumentFile != null)
                    {
                        return false;
                    }
				}
			}
            // store an active form!!!
            this.ActiveDocumentForm = SavActiveForm;
            return true;
		}


		/// <summary>
		/// Close all document windows without saved state
		/// </summary>
		public void TotalCloseAllDocumentForms()
		{
			if (OpenedFormsList != null)
			{
                foreach (DocumentForm form in this.OpenedFormsList)
				{
					if (ActiveDocumentForm == null) ActiveDocumentForm = form;
					CloseForm(form);
				}
			}
			ClearOpenedFormsList();
            this.FireFormDepositoryChanged(null, FormDepositoryChangedAction.AllCleared);
		}

		/// <summary>
		/// FormDepositoryChanged event handler delegate.
		/// </summary>
		public event FormDepositoryChangedEventHandler EventFormDepositoryChanged = null;

		/// <summary>
		/// Sends the manager as sender; the form argument is null only for AllCleared.
		/// </summary>
		private void FireFormDepositoryChanged(DocumentForm form, FormDepositoryChangedAction Action)
		{
			if (EventFormDepositoryChanged != null)
			{
				EventFormDepositoryChanged(this, new FormDepositoryChangedEventArgs(form, Action));
			}
		}
	}
}
