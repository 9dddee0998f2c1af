using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Elegant.Ui;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Filtering;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The review controls of the ribbon: the navigator and the event list, the view's gains and
	/// speeds, its montage and filters.
	/// </summary>
	internal partial class DocumentForm
	{
		public BindingList<GalleryValue<GainCode>> SensGallerySource { get; } = new BindingList<GalleryValue<GainCode>>();
		public BindingList<GalleryValue<SpeedCode>> SpeedGallerySource { get; } = new BindingList<GalleryValue<SpeedCode>>();
		public BindingList<GalleryValue<ViewComposite>> MontageGallerySource { get; } = new BindingList<GalleryValue<ViewComposite>>();
		public BindingList<GalleryValue<SoftFilter>> HighPassGallerySource { get; } = new BindingList<GalleryValue<SoftFilter>>();
		public BindingList<GalleryValue<SoftFilter>> LowPassGallerySource { get; } = new BindingList<GalleryValue<SoftFilter>>();
		public BindingList<GalleryValue<SoftFilter>> NotchGallerySource { get; } = new BindingList<GalleryValue<SoftFilter>>();
		public BindingList<GalleryValue<FirSpecification>> FirGallerySource { get; } = new BindingList<GalleryValue<FirSpecification>>();

		partial void RegisterReviewCommands()
		{
			Command.UpdateHandler ViewOpen = delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null; };

			// The navigator with all its groups (scenario, input, stimulation, timer, labels, probes) or with the marks' only, and the event list
			Register("NAVIGATOR", delegate { SwitchNavigator(NavigationBarMode.Full); },
				delegate (Command cmd) { cmd.Checked = IsContentShowed(Navigator) && NavigatorMode == NavigationBarMode.Full; });
			Register("OCCURRENCES", delegate { SwitchNavigator(NavigationBarMode.Occurrences); },
				delegate (Command cmd) { cmd.Checked = IsContentShowed(Navigator) && NavigatorMode == NavigationBarMode.Occurrences; });
			Register("EVENTWND", delegate { SwitchContentState(ContentType.EventsWindow); },
				delegate (Command cmd) { ViewOpen(cmd); cmd.Checked = IsContentShowed(DockManager.GetContent(ContentType.EventsWindow, false)); });

			// The montage the record was made with, and the device's default one
			Register("MONT_INPUT", delegate { Session s = GetActiveSession(); s.View = s.ViewOriginal.Clone() as ViewComposite; AdoptMontage(s, false, false, true); },
				delegate (Command cmd) { cmd.Enabled = MontageSelectEnabled_External && GetActiveSession() != null && GetActiveSession().ViewOriginal != null; });
			Register("MONT_DEFAULT", delegate { SelectDefaultMontage(true, null); }, delegate (Command cmd) { cmd.Enabled = MontageSelectEnabled_External && GetActiveSession() != null; });

			// The document forms: one chosen, all stacked, two side by side (compared, then scrolled together) and apart again
			Command.UpdateHandler Documents = delegate (Command cmd) { cmd.Enabled = Program.FormManager.GetVisibleForUserForms(true).Count > 1; };
			Register("WND_ARRANGE", delegate { Program.FormManager.ArrangeAll(); }, Documents);
			Register("WND_SIDEBYSIDE", delegate { Program.FormManager.ViewSideBySide(this); }, delegate (Command cmd) { Documents(cmd); cmd.Checked = FormCompared; });
			Register("WND_SPLIT", delegate { Program.FormManager.ResetArrangement(); }, delegate (Command cmd) { cmd.Enabled = FormCompared; });
			Register("WND_SYNC", delegate
			{
				if (FormComparedSynchronous)
					Program.FormManager.ResetSynchronousScroll();
				else
					Program.FormManager.SetSynchronousScroll();
			}, delegate (Command cmd) { cmd.Enabled = FormCompared; cmd.Checked = FormComparedSynchronous; });

			// The chunks of the active processing window: the first, the one before or after, the last
			Register("CHUNK_FIRST", delegate { RecalculateChunk(0); }, delegate (Command cmd) { cmd.Enabled = ActiveChunking != null && ActiveChunking.ChunkIndex > 0; });
			Register("CHUNK_PREV", delegate { RecalculateChunk(ActiveChunking.ChunkIndex - 1); }, delegate (Command cmd) { cmd.Enabled = ActiveChunking != null && ActiveChunking.ChunkIndex > 0; });
			Register("CHUNK_NEXT", delegate { RecalculateChunk(ActiveChunking.ChunkIndex + 1); }, delegate (Command cmd) { cmd.Enabled = ActiveChunking != null && ActiveChunking.ChunkIndex < ActiveChunking.TotalChunkCount - 1; });
			Register("CHUNK_LAST", delegate { RecalculateChunk(ActiveChunking.TotalChunkCount - 1); }, delegate (Command cmd) { cmd.Enabled = ActiveChunking != null && ActiveChunking.ChunkIndex < ActiveChunking.TotalChunkCount - 1; });

			RegisterMarkingCommands();
		}

		/// <summary>
		/// The navigator in that mode (all its groups, or the marks' only): shown in it, switched to it, or
		/// hidden when it shows in it already.
		/// </summary>
		private void SwitchNavigator(NavigationBarMode Mode)
		{
			bool shown = IsContentShowed(Navigator);
			if (!shown || NavigatorMode == Mode)
				SwitchContentState(ContentType.NavigatorWindow);
			NavigatorMode = Mode;
			if (IsContentShowed(Navigator))
			{
				Navigator.UpdateModeLayout();
				Navigator.UpdateGalleriesLayout();
			}
			UpdateCommands();
		}

		/// <summary>The ribbon's review groups: format (gains, speeds), montage, filters, panels.</summary>
		private void CreateReviewGroups()
		{
			Func<bool> viewOpen = () => GetActiveSession() != null;
			Func<bool> groupOpen = () => ActiveMasterGroup != null;
			AddPage(Strings.Ribbon_TabPageMain_Text, null, Strings.Ribbon_GroupFormat_Text, new string[] { });
			AddGallery("GALLERY_SENSALL", Strings.Ribbon_gallerySensAll_Text, SensGallerySource, gain => SetGain(gain, false), () => ActiveMasterGroup.Gain, groupOpen, 1);
			AddGallery("GALLERY_SENSMAIN", Strings.Ribbon_gallerySensMain_Text, SensGallerySource, gain => SetGain(gain, true), () => ActiveMasterGroup.Gain, groupOpen, 1);
			AddGallery("GALLERY_SPD", Strings.Ribbon_GallerySpd_Tip, SpeedGallerySource, SetSpeed, () => GetActiveSession().Parameters.SpeedCode, viewOpen, 1);
			AddButton(controller["GAININC"], Strings.Ribbon_IncSens_Tip);
			AddButton(controller["GAINDEC"], Strings.Ribbon_DecSens_Tip);
			AddButton(controller["SPEEDINC"], Strings.Ribbon_IncSpeed_Tip);
			AddButton(controller["SPEEDDEC"], Strings.Ribbon_DecSpeed_Tip);

			AddPage(Strings.Ribbon_TabPageMain_Text, null, Strings.Ribbon_GroupMontage_Text, new string[] { "MONT_INPUT", Strings.Ribbon_ButtonReturnToInputMontage_Text, "MONT_DEFAULT", Strings.Ribbon_ButtonSetDefaultMontage_Text });
			AddGallery("GALLERY_MONTAGE", Strings.Ribbon_GalleryMontage_Tip, MontageGallerySource, montage => SelectMontage(montage, true, null),
				() => Program.MontageList.ActiveItem as ViewComposite, () => viewOpen() && MontageSelectEnabled_External);

			AddPage(Strings.Ribbon_TabPageMain_Text, null, Strings.Ribbon_GroupFIRs_Text, new string[] { });
			AddGallery("GALLERY_HP", Strings.Ribbon_GalleryHighPassFilter_Tip, HighPassGallerySource, f => SetFilter(g => g.LowCut = f), () => ActiveMasterGroup.LowCut, () => groupOpen() && FilterSelectEnabled_External, 1);
			AddGallery("GALLERY_LP", Strings.Ribbon_GalleryLowPassFilter_Tip, LowPassGallerySource, f => SetFilter(g => g.HighCut = f), () => ActiveMasterGroup.HighCut, () => groupOpen() && FilterSelectEnabled_External, 1);
			AddGallery("GALLERY_NOTCH", Strings.Ribbon_GalleryNotchFilter_Tip, NotchGallerySource, f => SetFilter(g => g.Notch = f), () => ActiveMasterGroup.Notch, () => groupOpen() && FilterSelectEnabled_External, 1);
			AddGallery("GALLERY_FIR", Strings.Ribbon_GalleryFIRs_Tip, FirGallerySource, SetFir, () => GetActiveSession().Parameters.FirSpec, () => viewOpen() && FilterSelectEnabled_External);

			AddPage(Strings.Ribbon_TabPageMain_Text, null, Strings.Ribbon_GroupViewWindows_Text, new string[] { });
			AddControl(new Elegant.Ui.CheckBox(), controller["NAVIGATOR"], Strings.Ribbon_CheckBoxNavigator_Text);
			AddControl(new Elegant.Ui.CheckBox(), controller["OCCURRENCES"], Strings.Ribbon_CheckBoxOccurrences_Text);
			AddControl(new Elegant.Ui.CheckBox(), controller["EVENTWND"], Strings.Ribbon_CheckBoxEventWindow_Text);
			Elegant.Ui.DropDown switchForms = AddControl(new Elegant.Ui.DropDown(), null, Strings.Ribbon_DropDownSwitchDocForms_Text);
			switchForms.Popup = new Elegant.Ui.PopupMenu();
			switchForms.IsPopupOpenChanging += delegate { DocumentFormManager.ShowRibbonDocumentFormMenu((Elegant.Ui.PopupMenu)switchForms.Popup, this); };
			AddButton(controller["WND_ARRANGE"], Strings.Ribbon_ButtonArrangeAll_Text);
			AddControl(new Elegant.Ui.ToggleButton(), controller["WND_SIDEBYSIDE"], Strings.Ribbon_ButtonViewSideBySide_Text);
			AddButton(controller["WND_SPLIT"], Strings.Ribbon_ButtonSplitDocForms_Text);
			AddControl(new Elegant.Ui.ToggleButton(), controller["WND_SYNC"], Strings.Ribbon_ButtonSynchronousScrolling_Text);

			// The chunks of the active processing window: their length (none: the whole interval at once) where its chunking lets it be switched, the chunk shown and its number
			AddPage(Strings.Ribbon_TabPageProcessingModes_Text, null, Strings.Ribbon_GroupChunks_Text, new string[] { });
			AddGallery("GALLERY_CHUNKS", Strings.Ribbon_GalleryChunks_Tip, ChunkGallerySource, SetChunkLength,
				() => ((ProcessingWindow)ActiveProcessingContent).ProcessManLink.Chunking.ModeList.Seconds, () => ActiveProcessingContent is ProcessingWindow && ((ProcessingWindow)ActiveProcessingContent).ProcessManLink.Chunking != null && ((ProcessingWindow)ActiveProcessingContent).ProcessManLink.Chunking.ModeSwitchEnabled);
			AddButton(controller["CHUNK_FIRST"], Strings.Ribbon_ButtonFirstChunk_Tip);
			AddButton(controller["CHUNK_PREV"], Strings.Ribbon_ButtonPrevChunk_Tip);
			AddButton(controller["CHUNK_NEXT"], Strings.Ribbon_ButtonNextChunk_Tip);
			AddButton(controller["CHUNK_LAST"], Strings.Ribbon_ButtonNextLongChunk_Tip);
			Elegant.Ui.Label chunkNumber = AddControl(new Elegant.Ui.Label { AutoSize = false }, null, "");
			Register("CHUNK_NUMBER", null, delegate (Command cmd)
			{
				chunkNumber.Text = (ActiveChunking == null) ? "" : ActiveChunking.GetDescription();
				if (ActiveProcessingContent is ProcessingWindow && ((ProcessingWindow)ActiveProcessingContent).ProcessManLink.Chunking != null)
					PopulateChunkGallery(((ProcessingWindow)ActiveProcessingContent).ProcessManLink.Chunking.ModeList);
			});

			// The zoom: the speed on a slider (its value the speed's place in the gallery's list) with its steps
			AddPage(Strings.Ribbon_TabPageMain_Text, null, Strings.Ribbon_GroupFormatZooming_Text, new string[] { "SPEEDDEC", Strings.Ribbon_SliderZoom_PreviousButton_Tip, "SPEEDINC", Strings.Ribbon_SliderZoom_NextButton_Tip });
			Elegant.Ui.Slider slider = AddControl(new Elegant.Ui.Slider(), null, Strings.Ribbon_LabelZoomValue_Tip);
			slider.ValueChanged += delegate
			{
				if (!CommandsUpdating && slider.Value < SpeedGallerySource.Count && GetActiveSession() != null)
					SetSpeed(SpeedGallerySource[slider.Value].Value);
			};
			Register("ZOOM_SLIDER", null, delegate (Command cmd)
			{
				CommandsUpdating = true;
				slider.Enabled = GetActiveSession() != null && SpeedGallerySource.Count > 0;
				slider.SetRange(0, Math.Max(0, SpeedGallerySource.Count - 1));
				if (slider.Enabled)
					slider.Value = Math.Max(0, SpeedGallerySource.ToList().FindIndex(v => v.Value == GetActiveSession().Parameters.SpeedCode));
				slider.ThumbScreenTipData.Text = slider.Enabled ? string.Format(Strings.Ribbon_SliderZoom_Thumb_Tip, CommonProc.ShowSpeed(GetActiveSession().Parameters.SpeedCode)) : "";
				CommandsUpdating = false;
			});

			DocumentOpened += delegate { PopulateReviewGalleries(); };
			CreateMarkingGroups();
		}

		/// <summary>The master group of the active session's montage, when it has one.</summary>
		private LeadGroup ActiveMasterGroup
		{
			get
			{
				Session session = GetActiveSession();
				return (session == null || session.View == null || session.View.GroupManager == null) ? null : session.View.GroupManager.GetMasterGroup();
			}
		}

		/// <summary>The review galleries' lists: the gains, the speeds the session may take, the library's montages, the session's filters and the FIR library.</summary>
		private void PopulateReviewGalleries()
		{
			Session session = GetActiveSession();
			if (session == null)
				return;
			SensGallerySource.Populate(() =>
			{
				foreach (GainCode code in LeadGroupParametersEditor.GainCodes)
					SensGallerySource.Add(new GalleryValue<GainCode>(code, CommonProc.ShowGain(code, MeasureUnits.Microvolts)));
			});
			SpeedGallerySource.Populate(() =>
			{
				SpeedModePermissions permissions = session.Parameters.GetSpeedModePermissions();
				foreach (SpeedCode code in SpeedCodeExtentions.GetValuesList(Config.Data.SysPar.GetActiveSpeedModeInterface(permissions), permissions))
					SpeedGallerySource.Add(new GalleryValue<SpeedCode>(code, CommonProc.ShowSpeed(code), code.IsSweep() ? Strings.Ribbon_gallerySpeed_TimeSweep_Text : Strings.Ribbon_gallerySpeed_TimeFactor_Text));
			});
			PopulateMontageGallery();
			FilterContainer filters = ResourceManager.UpdateFilterContainer(session);
			PopulateFilterGallery(HighPassGallerySource, filters.HighPassList, f => f.ShowHighPass(true, false));
			PopulateFilterGallery(LowPassGallerySource, filters.LowPassList, f => f.ShowLowPass(true));
			PopulateFilterGallery(NotchGallerySource, filters.NotchList, f => f.ShowNotch(true));
			FirGallerySource.Populate(() =>
			{
				FirGallerySource.Add(new GalleryValue<FirSpecification>(null, Strings.Ribbon_FIR_Off));
				foreach (FirSpecification fir in Program.FirSpecificationList)
					FirGallerySource.Add(new GalleryValue<FirSpecification>(fir, fir.Parameters.Name));
			});
			UpdateCommands();
		}

		/// <summary>The library's montages.</summary>
		private void PopulateMontageGallery()
		{
			MontageGallerySource.Populate(() =>
			{
				foreach (ViewComposite montage in Program.MontageList)
					MontageGallerySource.Add(new GalleryValue<ViewComposite>(montage, montage.Parameters.Name));
			});
		}

		private static void PopulateFilterGallery(BindingList<GalleryValue<SoftFilter>> source, List<SoftFilter> filters, Func<SoftFilter, string> text)
		{
			source.Populate(() =>
			{
				foreach (SoftFilter filter in filters)
					source.Add(new GalleryValue<SoftFilter>(filter, text(filter)));
			});
		}

		/// <summary>The gain of the active view's master group (Main), or of every group whose sensitivity is not locked.</summary>
		private void SetGain(GainCode Gain, bool Main)
		{
			Session session = GetActiveSession();
			foreach (LeadGroup group in session.View.GroupManager.Groups.Where(g => Main ? g == session.View.GroupManager.GetMasterGroup() : !g.SensitivityLocked))
				group.Gain = Gain;
			GetOriginalEegWindow(session).ComplexUpdate(PlotViewUpdateMode.SetDerivationList, DashboardUpdateMode.None, DerivationsUpdateMode.All);
			UpdateSelectors(SelectorScope.GroupGains);
		}

		/// <summary>The active view's speed, through the plot's own speed change.</summary>
		private void SetSpeed(SpeedCode Speed)
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			window.FirePerformViewOperation(ViewOperationEx.DISPLAYS | ViewOperationEx.SCHOTS_SPEEDROUND, (long)Speed);
			window.ComplexUpdate(PlotViewUpdateMode.LAYOUT, DashboardUpdateMode.All);
			UpdateCommands();
		}

		public BindingList<GalleryValue<float>> ChunkGallerySource { get; } = new BindingList<GalleryValue<float>>();

		/// <summary>The chunking of the active processing window when it processes its interval in chunks, else null.</summary>
		private IntervalChunking ActiveChunking
		{
			get
			{
				ProcessingWindow window = ActiveProcessingContent as ProcessingWindow;
				IntervalChunking chunking = (window == null) ? null : window.ProcessManLink.Chunking;
				return (chunking != null && chunking.Chunking) ? chunking : null;
			}
		}

		/// <summary>The chunk lengths the active processing window offers (0: none).</summary>
		private void PopulateChunkGallery(ChunkingModeList Modes)
		{
			if (ChunkGallerySource.Select(v => v.Value).SequenceEqual(Modes.Items))
				return;
			ChunkGallerySource.Populate(() =>
			{
				foreach (float seconds in Modes.Items)
					ChunkGallerySource.Add(new GalleryValue<float>(seconds, (seconds == 0) ? Strings.Ribbon_galleryChunks_Off : seconds.ToString() + " " + CommonStrings.Sec));
			});
		}

		/// <summary>The active processing window calculates that chunk of its interval and shows it.</summary>
		private void RecalculateChunk(int Index)
		{
			ProcessingWindow window = (ProcessingWindow)ActiveProcessingContent;
			window.ProcessManLink.ChunkIndex = Index;
			RecalculateProcessingWindow(window);
		}

		/// <summary>The active processing window calculates its interval in chunks of that length (0: at once), from the first.</summary>
		private void SetChunkLength(float Seconds)
		{
			ProcessingWindow window = (ProcessingWindow)ActiveProcessingContent;
			window.ProcessManLink.AdoptIntervalChunkingMode(new ChunkingMode { Seconds = Seconds });
			RecalculateChunk(0);
		}

		/// <summary>A filter of the active view's master group, as the channel menu sets one: the view's data is filtered anew.</summary>
		private void SetFilter(Action<LeadGroup> Set)
		{
			Session session = GetActiveSession();
			Set(ActiveMasterGroup);
			session.ProcessViewDataShell(true, true);
			GetOriginalEegWindow(session).ComplexUpdate(PlotViewUpdateMode.SetDerivationList, DashboardUpdateMode.None, DerivationsUpdateMode.All);
			UpdateSelectors(SelectorScope.GroupFiltersAndInvert);
		}

		/// <summary>The FIR filter of the active session (the active one again, or none, turns it off).</summary>
		private void SetFir(FirSpecification Fir)
		{
			Session session = GetActiveSession();
			bool apply = false;
			FirSpecification fir = session.GetResultingFir(Fir, true, ref apply);
			if (!apply)
				return;
			session.Parameters.FirSpec = fir;
			session.Parameters.FirSpecCompactFileName = (fir == null) ? null : fir.Parameters.CompactFileName;
			AdoptMontage(session, true, true, true);
			UpdateSelectors(SelectorScope.GroupFiltersAndInvert);
		}
	}
}
