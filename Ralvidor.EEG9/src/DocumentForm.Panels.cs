using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Interface;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The information panels, the plot views' requests, montages, the options dialog and the
	/// other commands the document form carries out for its windows.
	/// </summary>
	internal partial class DocumentForm
	{
		#region Information panels

		/// <summary>Lets the shown panels take their contents anew; with UpdateStates their buttons follow.</summary>
		public void UpdateInfoPanels(InfoPanelType PanelType, bool UpdatePanelStatesEnabled, bool Forced = false, bool MeasuresIncluded = false)
		{
			if (PanelType == InfoPanelType.None)
				return;
			bool measures = Forced || MeasuresIncluded || (PanelType & (InfoPanelType.Measure | InfoPanelType.Spectrum | InfoPanelType.Mip | InfoPanelType.Marker | InfoPanelType.MarkersObsolete)) != 0;
			if (measures)
				RecalculateInstantMeasures(Forced);
			foreach (DockableForm content in DockManager.Contents)
			{
				if (DockManager.IsShowed(content) && (measures || !(content is BaseMeasureDockableForm)))
				{
					content.UpdateContents();
					if (content is BaseMeasureDockableForm)
						((BaseMeasureDockableForm)content).SetParameters(InfoPanelContentState.View);
				}
			}
			if (UpdatePanelStatesEnabled)
				UpdateInfoPanelsStates();
		}

		/// <summary>
		/// The instant measures follow the markers of the measured session, for the measure panels
		/// shown: the spectrum, the maps, the common measures.
		/// </summary>
		private void RecalculateInstantMeasures(bool Forced)
		{
			Session session = InstantMan.GetSession();
			if (session != null)
			{
				LinkedContentType linked = session.SharedParameters.LinkedContent & ~(LinkedContentType.FFT | LinkedContentType.Mapping | LinkedContentType.CommonMeasures);
				foreach (DockableForm content in DockManager.Contents)
				{
					if (DockManager.IsShowed(content))
						linked |= (content is SpectrumForm) ? LinkedContentType.FFT : (content is TopoForm) ? LinkedContentType.Mapping
							: (content is QuickMeasureForm) ? LinkedContentType.CommonMeasures : LinkedContentType.None;
				}
				session.SharedParameters.LinkedContent = linked;
			}
			InstantMan.UpdateRecalculateConditions(session, Forced);
		}

		/// <summary>The panels of the session's data changed.</summary>
		public void UpdateInfoPanels(string sessionID)
		{
			UpdateInfoPanels(InfoPanelType.All, true);
		}

		public void OnInfoPanelUpdate(object sender, InfoPanelUpdateEventArgs e)
		{
			UpdateInfoPanels(e.PanelType, e.UpdatePanelStatesEnabled, e.Forced);
		}

		public void UpdateMeasureInfoPanels(InfoPanelType PanelType, bool UpdatePanelStatesEnabled)
		{
			UpdateInfoPanels(PanelType, UpdatePanelStatesEnabled, false, true);
		}

		/// <summary>The buttons that show and hide the panels follow the panels (of the window that changed them, when named).</summary>
		public void UpdateInfoPanelsStates(DocumentWindow Source = null)
		{
			UpdateCommands();
		}

		/// <summary>The body position of the active session, or the reason there is none, in the shown panel.</summary>
		public void UpdateBodyPositionInfoPanel(bool Forced)
		{
			BodyPosForm panel = DockManager.GetContent(ContentType.BodyPosInfoPanel, false) as BodyPosForm;
			if (panel == null || !(Forced || DockManager.IsShowed(panel)))
				return;
			InfoPanelContentState state = InfoPanelContentState.Blank;
			panel.PrepareParameters(GetActiveSession(), Forced, ref state);
			panel.SetParameters(state);
			panel.UpdateContents();
		}

		/// <summary>The pulse and saturation of the active session, or the reason there are none, in the shown panel.</summary>
		public void UpdatePulseOxyInfoPanel(bool Forced)
		{
			PulseOxyForm panel = DockManager.GetContent(ContentType.PulseOxyInfoPanel, false) as PulseOxyForm;
			if (panel == null || !(Forced || DockManager.IsShowed(panel)))
				return;
			InfoPanelContentState state = InfoPanelContentState.Blank;
			panel.PrepareParameters(GetActiveSession(), Forced, ref state);
			panel.SetParameters(state);
		}

		/// <summary>Redraws the EEG window with its marks, and with the flags its panels and event tables.</summary>
		public void UpdateTremblingDataWindow(EEGWindow eegwindow, bool updateInfoPanels = false, bool updateDepositoryTables = false)
		{
			if (eegwindow != null)
				eegwindow.ComplexUpdate(PlotViewUpdateMode.UpdateOccurInUpdate, DashboardUpdateMode.UpdateAll, DerivationsUpdateMode.Empty);
			if (updateInfoPanels)
				UpdateInfoPanels(InfoPanelType.All, false);
			if (updateDepositoryTables)
				UpdateSelectors(SelectorScope.Occurrences);
		}

		/// <summary>The review windows read their data anew.</summary>
		public void UpdateReviewData()
		{
			foreach (DocumentWindow window in GetDocumentWindows())
			{
				EEGWindow eegWindow = window as EEGWindow;
				if (eegWindow != null && eegWindow.IsReviewWindow)
					eegWindow.ComplexUpdate(PlotViewUpdateMode.All, DashboardUpdateMode.All, DerivationsUpdateMode.All);
			}
		}

		#endregion

		#region Plot view requests

		public void OnUpdateCommands(object sender, EventArgs e)
		{
			UpdateCommands();
		}

		public void OnReloadData(object sender, EventArgs e)
		{
			UpdateReviewData();
			UpdateInfoPanels(InfoPanelType.All, true);
		}

		public void OnUpdateMeasureOccurrence(object sender, ParametricEventArgs e)
		{
			UpdateMeasureInfoPanels(InfoPanelType.Measure, false);
		}

		/// <summary>The board changed; a right click on it opens its menu (of the trend, the time line or the scroll).</summary>
		public void OnDashBoardChanged(object sender, DashBoardChangedEventArgs e)
		{
			if (e.EventType == DashBoardChangeType.ContextMenu && ContextMan != null)
				ContextMan.ShowDashboardContextMenu(e.session, e.Slot, e.X, e.Y);
			UpdateSelectors(SelectorScope.Chart);
		}

		/// <summary>A plot view asks for its context menu at the clicked place.</summary>
		public void OnExternalContextMenu(object sender, ExternalContextEventArgs e)
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			if (window == null || ContextMan == null)
				return;
			// A new note, or an occurrence to edit, opens the text editor; a lead of the derivation
			// panel its channel menu; else the view's menu.
			if (e.Mode == ExternalContextMode.Note || e.Mode == ExternalContextMode.OccurrenceMenuEdit)
				ContextMan.ShowOccurrenceEditor(window, e.OccIndex, e.X, e.Y);
			else if (e.Mode == ExternalContextMode.General && e.ChannelEnumID > 0)
				ContextMan.ShowChannelParametersEditor(window, e.ChannelEnumID, e.X, e.Y);
			else
				ContextMan.ShowEEGContextMenu(window, e.OccIndex, e.ChannelEnumID, e.CollapsedOffset, e.X, e.Y);
		}

		public void OnICAOperation(object sender, ICAOperationEventArgs e)
		{
			UpdateSelectors(SelectorScope.ComplexProcessing);
			UpdateInfoPanels(InfoPanelType.All, true);
		}

		/// <summary>The device stopped the input on its own: the input is closed.</summary>
		public void OnTerminateInputExternally(object sender, TerminateInputEventArgs e)
		{
			BeginInvoke(new MethodInvoker(delegate { SwitchInputState(false, false, true); }));
		}

		#endregion

		#region Montages

		/// <summary>Montages can be chosen: no scenario leads the examination.</summary>
		public bool MontageSelectEnabled_External
		{
			get { return !ScenarioManagerEnabled; }
		}

		public bool FilterSelectEnabled_External
		{
			get { return !ScenarioManagerEnabled; }
		}

		/// <summary>
		/// Builds the session's views anew from its montage and redraws the windows that show it.
		/// </summary>
		public void AdoptMontage(Session session, bool KeepPreviousMasterGroup, bool Silent, bool UpdateWindows)
		{
			if (session == null)
				return;
			// A session whose data sources are not linked to its binaries (a trend session's cloned
			// input) links them, and takes its length from them, first; a new document's session
			// before its first input has none.
			if (!session.Input.BinariesReconciled && session.Input.DataSources != null && DocumentFile != null)
			{
				DocumentFile.ReconcileBinaries(session, 0);
				// the live trends' session shares the running input and marks it live (Autonomous), which resizes its windows:
				// the sessions shown over that input are laid out anew first, so that their views' transcoders read the new windows
				foreach (Session shared in GetDocumentWindows().OfType<EEGWindow>().Select(w => w.GetBoundSession()).Where(s => s != null && s != session && s.Input == session.Input).Distinct())
					shared.ReallocateDataShell();
				session.ReallocateDataShell();
				session.Input.BinariesReconciled = true;
			}
			session.CreateActiveViews(KeepPreviousMasterGroup);
			session.ProcessAllViewData();
			if (!UpdateWindows)
				return;
			foreach (DocumentWindow window in GetDocumentWindows())
			{
				EEGWindow eegWindow = window as EEGWindow;
				if (eegWindow != null && eegWindow.GetBoundSession() == session)
					eegWindow.ComplexUpdate(PlotViewUpdateMode.SetDerivationList, DashboardUpdateMode.All, DerivationsUpdateMode.All);
			}
			if (!Silent)
				UpdateSelectors(SelectorScope.MontageLibrary);
		}

		/// <summary>A montage made for another recording: its leads are checked against this session first.</summary>
		public void AdoptAlienMontage(Session session, bool KeepPreviousMasterGroup, bool Silent)
		{
			if (session == null || session.View == null)
				return;
			session.View.ValidateLeadGroups((CommutationProfile)null, false);
			AdoptMontage(session, KeepPreviousMasterGroup, Silent, true);
		}

		/// <summary>The session's state before its windows are made: its views exist.</summary>
		public void PrepareSessionBeforeOpen(Session session)
		{
			if (session != null && session.View != null)
				session.View.ValidateLeadGroups((CommutationProfile)null, false);
		}

		/// <summary>Shows the session (the active one when null) in the montage.</summary>
		public void SelectMontage(ViewComposite view, bool Update, Session session)
		{
			if (view == null)
				return;
			if (session == null)
				session = GetActiveSession();
			if (session == null)
				return;
			Program.MontageList.ActiveItem = view;
			session.View = view.Clone() as ViewComposite;
			AdoptMontage(session, false, false, Update);
		}

		/// <summary>Shows the session in the default montage of its device.</summary>
		public void SelectDefaultMontage(bool Update, Session session)
		{
			if (session == null)
				session = GetActiveSession();
			if (session == null)
				return;
			SelectMontage(Program.MontageList.GenerateDeviceDefaultMontage(session.Input), Update, session);
		}

		/// <summary>The default montage of the device, which brings its default referent.</summary>
		public void SelectDefaultMontageAndreferent(bool Update, Session session)
		{
			SelectDefaultMontage(Update, session);
		}

		/// <summary>Moves the active lead one place up (-1) or down (1) in the active session's montage.</summary>
		public void MoveChannel(int Dir)
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			Session session = (window == null) ? null : window.GetBoundSession();
			if (session == null || session.View == null)
				return;
			ViewCompositeChannel active = (session.ActiveView == null) ? null : session.ActiveView.GetChannelByPosition(window.mview.OperationMan.ActiveLeadPositionIndex);
			if (active == null)
				return;
			List<CompositeChannel> channels = session.View.Channels;
			int index = session.View.GetChannelIndexByEnumID(active.EnumerationID);
			int target = index + Dir;
			if (index < 0 || target < 0 || target >= channels.Count)
				return;
			CompositeChannel channel = channels[index];
			channels[index] = channels[target];
			channels[target] = channel;
			AdoptMontage(session, true, false, true);
		}

		#endregion

		#region Options and other commands

		public ExternalApplicationMode ExternalAppMode
		{
			get { return documentOptions.ExternalAppMode; }
		}

		/// <summary>
		/// Opens the options dialog on the page of that type; true when the user applied the
		/// changes.
		/// </summary>
		public bool ShowApplicationOptions(Type PageType, ApplicationOptionsFlags Flags)
		{
			// A dialog of its own for each opening: its navigation shows the pages that the active
			// document calls for as it is made, and Mono makes a shown dialog's handles anew at its
			// next showing, where a page that its former session ended (the montage page's head)
			// would take its grid's leads again before its entry.
			if (applicationOptionsDlg != null && !applicationOptionsDlg.Visible)
				applicationOptionsDlg.Dispose();
			applicationOptionsDlg = new ApplicationOptionsDlg();

			// The session works on copies of the settings and the libraries: OK and Apply take them
			// as the program's (ApplyApplicationOptions), Cancel leaves the program's own.
			ApplOptSessionSharedData data = new ApplOptSessionSharedData();
			data.conf = Config.Data.Clone() as Config;
			data.CommutationsLib = Program.CommProfileList.Clone() as CommutationProfileLibrary;
			data.ResMan = new ResourceManager(null, data.conf.InputDefPar, data.CommutationsLib, false);
			data.UserShortcuts = (Program.KeyManager.SCManager != null) ? Program.KeyManager.SCManager.ExportUserShortcuts() : null;
			data.AudioStimLib = Program.AudioStimProgList.Clone() as AudioStimProgLibrary;
			data.ConclusionTemplateLib = Program.ConclusionTemplateList.Clone() as ConclusionTemplateLibrary;
			data.PlugInLib = Program.PlugInDescriptionList.Clone() as PlugInDescriptionLibrary;
			data.BandSetLib = Program.BandSetList.Clone() as BandSetLibrary;
			data.FirsLib = Program.FirSpecificationList.Clone() as FirSpecificationLibrary;
			data.OccurrenceTemplateLib = Program.OccurrenceTemplateList.Clone() as OccurrenceTemplateLibrary;
			data.FlashStimLib = Program.FlashStimProgList.Clone() as FlashStimProgLibrary;
			data.MontageLib = Program.MontageList.Clone() as MontageLibrary;
			data.PairSetLib = Program.PairSetList.Clone() as PairSetLibrary;
			if (!applicationOptionsDlg.Setup(data, Flags))
				return false;
			// The pages that the settings' input set calls for (the constructor has no settings yet).
			applicationOptionsDlg.InitPageButtons(false);
			applicationOptionsDlg.OKAction = delegate (ApplOptSessionSharedData d) { ApplyApplicationOptions(d); };
			applicationOptionsDlg.ApplyAction = ApplyApplicationOptions;

			bool applied = applicationOptionsDlg.StartSession(this, PageType) == DialogResult.OK;
			if (applied)
				PopulateSelectors(SelectorScope.All);
			return applied;
		}

		/// <summary>
		/// The options taken (OK or Apply): the libraries' items written to their folders, their keys
		/// taken anew, the config written.
		/// </summary>
		private bool ApplyApplicationOptions(ApplOptSessionSharedData data)
		{
			// The program takes copies, so the session's further edits stay its own until taken.
			Config.UpdateConfig(data.conf.Clone() as Config);
			Program.AudioStimProgList = data.AudioStimLib.Clone() as AudioStimProgLibrary;
			Program.ConclusionTemplateList = data.ConclusionTemplateLib.Clone() as ConclusionTemplateLibrary;
			Program.PlugInDescriptionList = data.PlugInLib.Clone() as PlugInDescriptionLibrary;
			Program.BandSetList = data.BandSetLib.Clone() as BandSetLibrary;
			Program.FirSpecificationList = data.FirsLib.Clone() as FirSpecificationLibrary;
			Program.OccurrenceTemplateList = data.OccurrenceTemplateLib.Clone() as OccurrenceTemplateLibrary;
			Program.FlashStimProgList = data.FlashStimLib.Clone() as FlashStimProgLibrary;
			Program.MontageList = data.MontageLib.Clone() as MontageLibrary;
			Program.CommProfileList = data.CommutationsLib.Clone() as CommutationProfileLibrary;
			Program.PairSetList = data.PairSetLib.Clone() as PairSetLibrary;
			Program.SyncAllLibraries(false, true);
			Program.UpdateUserShortCuts();
			Config.Data.Save();
			return true;
		}

		public void ShowHardwareOptions()
		{
			ShowApplicationOptions(typeof(HardwareOptionsPageEx), ApplicationOptionsFlags.Single);
		}

		public void HideApplicationOptionsDlg()
		{
			if (applicationOptionsDlg != null && !applicationOptionsDlg.IsDisposed && applicationOptionsDlg.Visible)
			{
				applicationOptionsDlg.DialogResult = DialogResult.Cancel;
				applicationOptionsDlg.Hide();
			}
		}

		/// <summary>The filter options of the active window.</summary>
		public void EditCurrentFilter()
		{
			ShowApplicationOptions(typeof(FirsOptionsPageEx), ApplicationOptionsFlags.Single);
		}

		/// <summary>The label and probe templates.</summary>
		public void EditOccurrences()
		{
			ShowApplicationOptions(typeof(LabelsOptionsPage), ApplicationOptionsFlags.Single);
		}

		public void TerminateMediaPlayback()
		{
			if (MediaMan != null && MediaMan.BoundSession != null)
				MediaMan.TerminatePlayback();
		}

		public bool IsERPRunning()
		{
			return Program.DeviceController.IsBusy && Program.DeviceController.StimState == StimulationState.On;
		}

		public void ERPPauseResumeCommand(object sender)
		{
			SwitchProgramRunningState(Program.DeviceController.StimState == StimulationState.Pause ? StimulationState.On : StimulationState.Pause);
		}

		/// <summary>
		/// The file name of the conclusion: the document's name with the conclusion extension; a
		/// document not yet kept in a file takes a temporary name, as its record does.
		/// </summary>
		public string GenerateConclusionFileName()
		{
			if (DocumentFile == null)
				return "";
			string fileName = DocumentFile.DocumentFileName;
			if (string.IsNullOrEmpty(fileName))
				fileName = CreateExamManager.GetTemporaryPathGARLARAFileName(".garlara");
			return string.IsNullOrEmpty(fileName) ? "" : Path.ChangeExtension(fileName, ".docx");
		}

		public void SelectConclusionTemplate(ConclusionTemplate template)
		{
			if (template == null)
				return;
			Program.ConclusionTemplateList.ActiveItem = template;
			UpdateSelectors(SelectorScope.UpdateConclusionTemplates);
		}

		/// <summary>The value a plug-in's placeholder stands for: the document's file, or its folders.</summary>
		public string BringOutPlugInParameter(PlugInParameter par, PlugInDescription desc)
		{
			if (DocumentFile == null)
				CommonProc.RaiseEncodedException((uint)EEG9ErrorCode.Action_Cancelled);
			string fileName = DocumentFile.DocumentFileName;
			switch (par.ParamType)
			{
				case PlugInParameterType.ROOT:
					return Path.GetDirectoryName(fileName);
				case PlugInParameterType.DATA:
					return PathParameters.DefaultDataPath;
				case PlugInParameterType.GARLARAFileName:
					return fileName;
				default:
					return string.IsNullOrEmpty(par.FileExtension) ? fileName : Path.ChangeExtension(fileName, par.FileExtension);
			}
		}

		/// <summary>The newly found update is offered in the application menu.</summary>
		public void SetupUpdateControls()
		{
			UpdateCommands();
		}

		/// <summary>The examination on the ambulatory recorder is imported: the patient's file opens in this form.</summary>
		public void AmbExaminationCompleteExecute(PatientInformation patinfo)
		{
			string FileName = CreateExamManager.GetPatientFileName(patinfo);
			if (DocumentFile == null && !string.IsNullOrEmpty(FileName))
				OpenDocument(FileName, documentOptions, true);
		}

		/// <summary>Marks the sleep stage of the key (1 to 9, 0 for the tenth) of the active stage set.</summary>
		public void ManualMarkSleepStage(object sender, CommandID ID)
		{
			SleepStageSet set = ActiveSleepStageSet;
			int index = (ID == CommandID.SelectSleepStage0) ? 9 : ((int)ID - (int)CommandID.SelectSleepStage1) / ((int)CommandID.SelectSleepStage2 - (int)CommandID.SelectSleepStage1);
			if (set == null || index < 0 || index >= set.Entries.Count)
				return;
			MarkSleepStage(set.Entries[index]);
		}

		/// <summary>Marks the sleep stage (a key, or the ribbon's sleep stages gallery).</summary>
		public void MarkSleepStage(SleepStageEntry Stage)
		{
			OccurrenceTemplate template = new OccurrenceTemplate();
			template.GlobalType = GlobalOccurrenceType.SleepStage;
			template.Text = Stage.IdentificationNameShort;
			ProcessOccurrenceTemplate(template, OccurrenceTemplateSource.Menu, LabelInstallMode.Auto);
		}

		/// <summary>The interval between the two markers becomes a mark made from the template.</summary>
		public void ConvertMarkersToIntervalOccurrence(OccurrenceTemplate template)
		{
			Session session = GetActiveSession();
			GraphicOccurrence markers = (session == null) ? null : session.Depository.GetMarkersOccurrence();
			if (markers == null || markers.Tail == null)
				return;
			GraphicOccurrence occurrence = new GraphicOccurrence(template, markers.Tail.ExpandedOffsetStart, markers.Tail.ExpandedOffsetStop, IntervalVisibilityState.ENABLED_VISIBLE);
			session.AddOccurrenceToDepository(occurrence);
			DoDepositoryStateChanged(DepositoryChangeState.OccurrenceAdded, occurrence.GlobalType, occurrence, 0);
		}

		#endregion

		#region Ribbon pages and trends

		/// <summary>Trends can be shown: the form has a trend manager and this is not the viewer.</summary>
		public bool TrendsGlobalAvailable
		{
			get { return TrendMan != null && !Program.IsViewModule; }
		}

		/// <summary>
		/// The ribbon's pages of the document's commands: for each page its text and mode, then for
		/// each group its text and its commands' IDs, each followed by its button's text.
		/// </summary>
		private void CreateDocumentPages()
		{
			AddPage(Strings.Ribbon_TabPageMain_Text, null,
				Strings.Ribbon_GroupTools_Text, new string[] { "INFO", Strings.Menu_Main_ButtonCaseInformation_Text, "DATABASE", Strings.Ribbon_buttonDataBase_Text, "PRINT", Strings.Ribbon_buttonPrintEEG_Text, "COPY", Strings.Ribbon_buttonCopyToClipboard_Text, "COPYTOCONT", Strings.Ribbon_buttonCopyToConclusion_Text });
			AddPage(Strings.Ribbon_TabPageWork_Text, null,
				Strings.Ribbon_GroupInput_Text, new string[] { "MON", Strings.Ribbon_ToggleButtonMonitor_Text, "REC", Strings.Ribbon_ToggleButtonRecord_Text, "STOP", Strings.Ribbon_ButtonStop_Text, "IMP", Strings.Ribbon_ButtonImpedance_Text, "TEST", Strings.Ribbon_Button_Test_Text, "REVIEW", Strings.Ribbon_ToggleButtonReview_Text, "INPUTSET", Strings.Ribbon_ButtonInputSettings_Text },
				Strings.Ribbon_GroupPhotic_Text, new string[] { "FLASHSTART", Strings.Ribbon_ButtonPhoticStart_Tip, "FLASHPAUSE", Strings.Ribbon_ButtonPhoticPause_Tip, "FLASHSTOP", Strings.Ribbon_buttonPhoticStop_Tip, "FLASHPLUS", Strings.Ribbon_ButtonPhoticPlus_Tip, "FLASHMINUS", Strings.Ribbon_ButtonPhoticMinus_Tip },
				Strings.Ribbon_GroupAcoustic_Text, new string[] { "AUDIOSTART", Strings.Ribbon_ButtonAcousticStart_Tip, "AUDIOPAUSE", Strings.Ribbon_ButtonAcousticPause_Tip, "AUDIOSTOP", Strings.Ribbon_ButtonAcousticStop_Tip, "AUDIOPLUS", Strings.Ribbon_ButtonAudioPlus_Tip, "AUDIOMINUS", Strings.Ribbon_ButtonAudioMinus_Tip },
				Strings.Ribbon_GroupViewPanels_Text, new string[] { "P_MSR", Strings.Ribbon_CheckBoxMeasurePanel_Text, "P_SPECTRUM", Strings.Ribbon_CheckBoxSpectrumPanel_Text, "P_MAPS", Strings.MeasureDlg_Topo_Caption, "VID_WND1", string.Format(Strings.Ribbon_Video_WindowTitle, 1), "VID_WND2", string.Format(Strings.Ribbon_Video_WindowTitle, 2) },
				Strings.Ribbon_GroupViewWindows_Text, new string[] { "COMPUTE", Strings.Ribbon_ButtonComputeWizard_Text, "MEASURE", Strings.Ribbon_ButtonEEGMeasure_Text, "SPECTRUM", Strings.Ribbon_ButtonEEGSpectrum_Text, "COHERENCE", Strings.Ribbon_ButtonEEGCoherence_Text, "CORRELATION", Strings.Ribbon_ButtonEEGCorrelation_Text, "INDICES", Strings.Ribbon_ButtonEEGIndice_Text, "MAPPING", Strings.Ribbon_ButtonEEGMapping_Text });
			AddPage(Strings.Ribbon_TabPageView_Text, null,
				Strings.Ribbon_GroupFormatScaling_Text, new string[] { "VSUP", Strings.Ribbon_buttonVerScalePlus_Text, "VSDOWN", Strings.Ribbon_buttonVerScaleMinus_Text, "HSUP", Strings.Ribbon_buttonHorScalePlus_Text, "HSDOWN", Strings.Ribbon_buttonHorScaleMinus_Text },
				Strings.Ribbon_GroupMarkers_Text, new string[] { "MARKERL", Strings.Ribbon_ToggleButtonLeftMarker_Text, "MARKERR", Strings.Ribbon_ToggleButtonRightMarker_Text, "MARKERFIND", Strings.Ribbon_ButtonFindMarkers_Text, "MSRCOMB", Strings.Ribbon_ToggleButtonManual_Text, "MSTSCAN", Strings.Ribbon_ToggleButtonMouse_Text, "MSRINTERVAL", Strings.Ribbon_ToggleButtonZoom_Text },
				Strings.Ribbon_GroupArtifactsMark_Text, new string[] { "ARTMARK", Strings.Ribbon_ButtonMarkAsArtifact_Text, "ARTHIDEALL", Strings.Ribbon_ButtonHideAllArtifact_Text, "ARTSHOWALL", Strings.Ribbon_ButtonShowAllArtifact_Text },
				Strings.Ribbon_GroupEpochs_Text, new string[] { "EPOCHMARK", Strings.Ribbon_ButtonMarkAsEpoch_Text },
				Strings.Ribbon_GroupSpikes_Text, new string[] { "SPIKESDET", Strings.Ribbon_ButtonDetectSpikes_Text });
			AddPage(Strings.Ribbon_TabPageProcessingModes_Text, null,
				Strings.Ribbon_GroupViewMode_Text, new string[] { "CHARTS", Strings.Ribbon_ButtonViewModeCharts_Text, "CHART_DIST", Strings.Ribbon_ButtonViewModeCharts_Dist_Text, "CHART_VERT", Strings.Ribbon_ButtonViewModeCharts_Vert_Text,
					"CHART_UNIF", Strings.Ribbon_ButtonViewModeCharts_Unified_Text, "CHART_HYST", Strings.Ribbon_ButtonViewModeCharts_Hysto_Text, "MAPS", Strings.Ribbon_toggleButtonViewModeMap_Text, "TABLES", Strings.Ribbon_toggleButtonViewModeTable_Text, "LIGAS", Strings.Ribbon_toggleButtonViewModeLigaMap_Text, "ASYMM", Strings.Ribbon_toggleButtonViewModeAsymmetry_Text, "RELAT", Strings.Ribbon_toggleButtonRelation_Text, "ZOOMFIT", Strings.Ribbon_buttonFitToPage_Text, "RECALC", Strings.Ribbon_buttonRecalculate_Text, "COPYTO", Strings.Ribbon_ButtonCopyToWizard_Tip },
				Strings.Ribbon_GroupUnits_Text, new string[] { "VPOWER", Strings.Ribbon_toggleButtonPower_Text, "VAMP", Strings.Ribbon_toggleButtonAmplitude_Text, "VSAMP", Strings.Ribbon_toggleButtonSqrtAmplitude_Text, "VNORM", Strings.Ribbon_toggleButtonPercent_Text },
				Strings.Ribbon_GroupIndModes_Text, new string[] { "ZERO", Strings.Ribbon_toggleButtonIndModeZero_Text, "LOC_EXTR", Strings.Ribbon_toggleButtonIndModeExtr_Text });
			AddPage(Strings.Ribbon_Trends_TabPageMain_Title, RibbonTabPageMode.Trends,
				Strings.Ribbon_Group_Trends_TimeLine, new string[] { "TR_ABSTIME", Strings.Ribbon_Trends_Button_Absolute_Text, "TR_TIMEINFO", Strings.Ribbon_Trends_Button_TimeInfo_Text, "TR_CALCALL", Strings.Ribbon_Trends_Button_RecalculateAll_Text });
			AddPage(Strings.Ribbon_TabPageVideo_Text, null,
				Strings.Ribbon_Video_Group_View, new string[] { "VID_WND1", string.Format(Strings.Ribbon_Video_WindowTitle, 1), "VID_WND2", string.Format(Strings.Ribbon_Video_WindowTitle, 2), "VID_MARKER", Strings.Ribbon_Video_Marker });
			AddPage(Strings.Ribbon_TabPageAmbulatoryControl_Text, null,
				Strings.Ribbon_GroupAmbInput_Text, new string[] { "MON", Strings.Ribbon_ToggleButtonAmbMonitor_Text },
				Strings.Ribbon_GroupAmbComplete_Text, new string[] { "AMB_END", Strings.Ribbon_ToggleButtonAmbComlpete_Text });
			AddPage(Strings.Ribbon_TabPageProcessingAppearance_Text, null,
				Strings.Ribbon_Proc_Appearance_GroupMap, new string[] { "P_MAPS", Strings.MeasureDlg_Topo_Caption, "APP_ELECTRODES", Strings.Ribbon_Proc_Appearance_MapElectrode, "APP_HEAD", Strings.Ribbon_Proc_Appearance_MapHeadCountour,
					"APP_MAPSCALE", Strings.Ribbon_Proc_Appearance_MapVerticalScale, "APP_NORMGLOBAL", Strings.Ribbon_Proc_Appearance_NormGlobal_Text, "APP_NORMLOCAL", Strings.Ribbon_Proc_Appearance_NormLocal_Text });
			CreateReviewGroups();
			CreateAddOnPages();
			CreateBiofeedbackGroups();
			CreateTrendPages();
			CreateConclusionGroups();
			CreateProcessingPages();
			AddStimulationGalleries();
			AddPage(Strings.Ribbon_TabPageVideo_Text, null,
				Strings.Ribbon_Video_Group_Capture, new string[] { "VID_REC1", Strings.Ribbon_Video_Rec + " 1", "VID_REC2", Strings.Ribbon_Video_Rec + " 2" },
				Strings.Ribbon_Video_Group_Playback, new string[] { "VID_PLAY", Strings.Ribbon_Video_Playback, "VID_STEPB", Strings.Ribbon_Video_StepBackward_Tip, "VID_STEPF", Strings.Ribbon_Video_StepForward_Tip,
					"VID_SPEEDDOWN", Strings.Ribbon_Video_SpeedDown_Tip, "VID_SPEED", Strings.Ribbon_Video_SpeedCurrent_Tip, "VID_SPEEDUP", Strings.Ribbon_Video_SpeedUp_Tip },
				Strings.Ribbon_Video_Group_Edit, new string[] { "VID_CUTEPOCHS", Strings.Ribbon_Video_Edit_CutToEpochs, "VID_CUTMARKERS", Strings.Ribbon_Video_Edit_CutToMarkers, "VID_EXPORT", Strings.Ribbon_Video_Export, "VID_OPTIONS", Strings.Ribbon_launcherVideoCustomize_Tip });
		}

		/// <summary>A page of the ribbon (the page of that text again when there is one) with its groups.</summary>
		private void AddPage(string Text, RibbonTabPageMode? Mode, params object[] Groups)
		{
			Elegant.Ui.RibbonTabPage page = null;
			foreach (Elegant.Ui.RibbonTabPage existing in ribbon.TabPages)
				if (existing.Text == Text)
					page = existing;
			if (page == null)
			{
				page = new Elegant.Ui.RibbonTabPage();
				page.Text = Text;
				page.Tag = Mode;
				ribbon.TabPages.Add(page);
			}
			for (int i = 0; i < Groups.Length; i += 2)
			{
				// A group of the same text on the page takes the buttons after its own.
				currentGroup = page.Controls.OfType<Elegant.Ui.RibbonGroup>().FirstOrDefault(g => g.Text == (string)Groups[i]);
				if (currentGroup == null)
				{
					currentGroup = new Elegant.Ui.RibbonGroup();
					currentGroup.Text = (string)Groups[i];
					if (page.Controls.Count > 0)
						currentGroup.Left = page.Controls[page.Controls.Count - 1].Right;
					page.Controls.Add(currentGroup);
				}
				string[] buttons = (string[])Groups[i + 1];
				for (int j = 0; j < buttons.Length; j += 2)
					AddButton(controller[buttons[j]], buttons[j + 1]);
			}
		}

		public void UpdateRibbonTabPagesLayout()
		{
			ribbon.PerformLayout();
		}

		/// <summary>Brings the ribbon's page of that kind to the front.</summary>
		public void CheckRibbonCurrentTabPage(RibbonTabPageMode Mode)
		{
			foreach (Elegant.Ui.RibbonTabPage page in ribbon.TabPages)
			{
				if (page.Tag is RibbonTabPageMode && (RibbonTabPageMode)page.Tag == Mode)
				{
					ribbon.CurrentTabPage = page;
					break;
				}
			}
		}

		/// <summary>Sets the dashboard of the form from the saved dashboard environment.</summary>
		public void LoadDashboardEnvironment(DashboardConfigParameters Pars)
		{
			DashboardConfigParameters saved = dockLayout.dashEnvironment as DashboardConfigParameters;
			if (saved != null)
				Pars.TrendsForSessionAvailable = saved.TrendsForSessionAvailable;
		}

		public void SaveDashboardEnvironmentToDockLayout(DashboardConfigParameters Pars)
		{
			dockLayout.dashEnvironment = Pars;
		}

		private DockPanelLayout dockLayout = new DockPanelLayout();

		/// <summary>
		/// The scale of the active EEG window's trends of the kind: its end GainIndex (0 the upper, 1
		/// the lower) zoomed in (Dir above 0) or out, or with Dir 0 fitted to the trend's values.
		/// </summary>
		public void ChangeTrendScale(TrendKind Kind, int GainIndex, int Dir, bool Single)
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			if (window != null && window.dashboard.TrendSlotList != null)
				foreach (DashScrollerTrend trend in window.dashboard.TrendSlotList)
					if (trend.Layout.Kind.TheSameAs(Kind))
						trend.ChangeScale(GainIndex, Dir, false);
			UpdateTrendDashboards();
		}

		/// <summary>The scale of the trend the request names (the pointed or the selected one), as above.</summary>
		public void ChangeTrendScale(int GainIndex, int Dir, TrendRequestMode Mode, bool Single)
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			DashScrollerTrend trend = (window == null) ? null : window.dashboard.GetTrendLink(Mode) as DashScrollerTrend;
			if (trend != null)
				trend.ChangeScale(GainIndex, Dir, true);
			UpdateTrendDashboards();
		}

		private void UpdateTrendDashboards()
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			if (window != null)
				window.ComplexUpdate(PlotViewUpdateMode.None, DashboardUpdateMode.UpdateAll, DerivationsUpdateMode.Empty);
			if (GetTrendWindow() != null)
				GetTrendWindow().SaveDashboardParameters(true);
		}

		/// <summary>
		/// The time span the trends' time line shows; a span of seconds on the page sets the time
		/// line's window to that share of the record (0: all of it).
		/// </summary>
		public void SetTrendTimeAperture(TrendTimeAperture Aperture, bool Update)
		{
			GetTrendLayout().TimeLinePar.ActiveAperture = Aperture;
			RebuildTrendTimeLine(Update);
		}

		/// <summary>The trends' time line shows the time of day, or the time from the start.</summary>
		public void TrendSwitchAbsoluteTime()
		{
			TimeLineLayoutParameters timeLine = GetTrendLayout().TimeLinePar;
			timeLine.AbsoluteTimeMode = !timeLine.AbsoluteTimeMode;
			RebuildTrendTimeLine(true);
		}

		/// <summary>
		/// The board is built anew with its time line's settings (DashboardBuilder lays the span out
		/// on the new line): the time texts drawn before are of the others.
		/// </summary>
		private void RebuildTrendTimeLine(bool Update)
		{
			EEGWindow window = GetTrendWindow();
			if (window != null)
			{
				window.dashboard.Pars.ClearTimePointDrawDataList();
				RebuildTrendBoard(window);
			}
			else if (Update)
				UpdateTrendDashboards();
			UpdateSelectors(SelectorScope.Chart);
		}

		#endregion
	}
}
