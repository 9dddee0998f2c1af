using System.ComponentModel;
using System.Reflection;

using Elegant.Ui;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Interface;
using Ralvidor.EEG9.Managers;
using Ralvidor.GARLARAView;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The trend commands: the active EEG window's trend board and its time line shown or hidden,
	/// trends added from the library, calculated, cloned, moved, removed, scaled and sized, their
	/// channel and bands chosen, the board's layouts kept in the library; and the active processing
	/// window calculated anew.
	/// </summary>
	internal partial class DocumentForm
	{
		/// <summary>The trend library's entries (of a kind), which the ribbon's gallery adds to the board.</summary>
		public BindingList<GalleryValue<TrendDescription>> TrendGallerySource { get; } = new BindingList<GalleryValue<TrendDescription>>();
		/// <summary>The band sets (those with bands) a trend of bands takes.</summary>
		public BindingList<GalleryValue<BandSet>> TrendBandGallerySource { get; } = new BindingList<GalleryValue<BandSet>>();
		/// <summary>The board's layouts of the library.</summary>
		public BindingList<GalleryValue<DashboardConfigParametersBase>> DashLayoutGallerySource { get; } = new BindingList<GalleryValue<DashboardConfigParametersBase>>();

		partial void RegisterTrendCommands()
		{
			Command.UpdateHandler BoardShown = delegate (Command cmd) { EEGWindow window = GetTrendWindow(); cmd.Enabled = window != null && window.TrendsActive; };
			Command.UpdateHandler TrendSelected = delegate (Command cmd) { cmd.Enabled = GetSelectedTrend() != null; };
			Command.UpdateHandler GradientTrendSelected = delegate (Command cmd) { DashScrollerTrend trend = GetSelectedTrend(); cmd.Enabled = trend != null && trend.Layout.KindPars.RequiresGradientScaleAdjust; };

			Register("TR_SW", delegate { SwitchTrendBoard(); }, delegate (Command cmd) { EEGWindow window = GetTrendWindow(); cmd.Enabled = window != null; cmd.Checked = cmd.Enabled && window.TrendsActive; });
			Register("TR_TIME", delegate { SwitchTrendLayout(delegate (DashboardLayout layout) { layout.TimeLineEnabled = !layout.TimeLineEnabled; }); },
				delegate (Command cmd) { BoardShown(cmd); cmd.Checked = cmd.Enabled && GetTrendLayout().TimeLineEnabled; });
			Register("TR_TIMEINFO", delegate { SwitchTrendLayout(delegate (DashboardLayout layout) { layout.TimeMarksEnabled = !layout.TimeMarksEnabled; }); },
				delegate (Command cmd) { BoardShown(cmd); cmd.Enabled = cmd.Enabled && GetTrendLayout().TimeLineEnabled; cmd.Checked = cmd.Enabled && GetTrendLayout().TimeMarksEnabled; });
			Register("TR_TIMELINE", delegate (Command cmd) { ContextMan.ShowDashboardTimeLineContextMenu(GetActiveSession(), GetTrendWindow().dashboard.Pars, 0, 0); }, BoardShown);
			Register("TR_INFOAREA", delegate { SwitchTrendLayout(delegate (DashboardLayout layout) { layout.InfoAreaEnabled = !layout.InfoAreaEnabled; }); },
				delegate (Command cmd) { BoardShown(cmd); cmd.Checked = cmd.Enabled && GetTrendLayout().InfoAreaEnabled; });
			Register("TR_CALCALL", delegate { TrendProcessingManager.ExecuteTrendOperation(this, TrendOperation.Calculate, TrendRequestMode.All); },
				delegate (Command cmd) { EEGWindow window = GetTrendWindow(); cmd.Enabled = window != null && window.TrendsAvailableAndActive; });
			Register("RECALC", delegate { RecalculateProcessingWindow((ProcessingWindow)ActiveDocumentWindow); },
				delegate (Command cmd) { cmd.Enabled = ActiveDocumentWindow is ProcessingWindow; });

			// The library's trends, added after the selected one; the selected trend's own operations
			Register("TR_ADD", delegate (Command cmd) { GalleryValue<TrendDescription> value = ((Gallery)cmd.Sender).SelectedItem as GalleryValue<TrendDescription>; if (value != null) TrendProcessingManager.AddTrend(this, value.Value, TrendRequestMode.GetSelected); }, BoardShown);
			Register("TR_CALC", delegate { TrendProcessingManager.ExecuteTrendOperation(this, TrendOperation.Recalculate, TrendRequestMode.GetSelected); },
				delegate (Command cmd) { DashScrollerTrend trend = GetSelectedTrend(); cmd.Enabled = trend != null && trend.Layout.KindPars.RecalculateAvailable && !GetActiveSession().Parameters.Inputing; });
			Register("TR_CLONE", delegate { TrendProcessingManager.ExecuteTrendOperation(this, TrendOperation.Add, TrendRequestMode.GetSelected); },
				delegate (Command cmd) { DashScrollerTrend trend = GetSelectedTrend(); cmd.Enabled = trend != null && !trend.Layout.KindPars.Singular; });
			Register("TR_MOVEUP", delegate { TrendProcessingManager.ExecuteTrendOperation(this, TrendOperation.MoveUp, TrendRequestMode.GetSelected); }, TrendSelected);
			Register("TR_MOVEDOWN", delegate { TrendProcessingManager.ExecuteTrendOperation(this, TrendOperation.MoveDown, TrendRequestMode.GetSelected); }, TrendSelected);
			Register("TR_REMOVE", delegate { TrendProcessingManager.ExecuteTrendOperation(this, TrendOperation.Remove, TrendRequestMode.GetSelected); }, TrendSelected);
			Register("TR_REMOVEOTHERS", delegate { TrendProcessingManager.ExecuteTrendOperation(this, TrendOperation.Remove, TrendRequestMode.KeyboardAlt); }, TrendSelected);
			Register("TR_REMOVEALL", delegate { TrendProcessingManager.ExecuteTrendOperation(this, TrendOperation.Remove, TrendRequestMode.All); }, BoardShown);

			// The selected trend's scales (its upper and lower ends, the fit to its values, its gradient) and height
			Register("TR_SCALE1UP", delegate { ChangeTrendScale(0, 1, TrendRequestMode.GetSelected, true); }, TrendSelected);
			Register("TR_SCALE1DOWN", delegate { ChangeTrendScale(0, -1, TrendRequestMode.GetSelected, true); }, TrendSelected);
			Register("TR_SCALE2UP", delegate { ChangeTrendScale(1, 1, TrendRequestMode.GetSelected, true); }, TrendSelected);
			Register("TR_SCALE2DOWN", delegate { ChangeTrendScale(1, -1, TrendRequestMode.GetSelected, true); }, TrendSelected);
			Register("TR_SCALERESET", delegate { ChangeTrendScale(0, 0, TrendRequestMode.GetSelected, true); }, TrendSelected);
			Register("TR_NORM", delegate { ChangeSelectedTrend(delegate (DashScrollerTrend trend) { trend.ChangeNormalization(1); }); }, GradientTrendSelected);
			Register("TR_NORMRESET", delegate { ChangeSelectedTrend(delegate (DashScrollerTrend trend) { trend.ChangeNormalization(0); }); }, GradientTrendSelected);
			Register("TR_WIDEUP", delegate { ChangeTrendWideness(TrendWidenessStep); }, TrendSelected);
			Register("TR_WIDEDOWN", delegate { ChangeTrendWideness(-TrendWidenessStep); }, delegate (Command cmd) { DashScrollerTrend trend = GetSelectedTrend(); cmd.Enabled = trend != null && trend.Layout.Wideness > TrendWidenessStep; });

			// The selected trend's channel and bands
			Register("TR_CHANNEL", delegate (Command cmd) { ShowTrendChannelSelector(cmd.Sender as System.Windows.Forms.Control); },
				delegate (Command cmd) { DashScrollerTrend trend = GetSelectedTrend(); cmd.Enabled = trend != null && trend.Layout.KindPars.RequiresChannel; });
			Register("TR_BAND", delegate (Command cmd) { GalleryValue<BandSet> value = ((Gallery)cmd.Sender).SelectedItem as GalleryValue<BandSet>; if (value != null) ChangeSelectedTrend(delegate (DashScrollerTrend trend) { trend.Layout.BandsCompactFileName = value.Value.Parameters.CompactFileName; trend.Layout.KindPars.RecentBandsCompactFileName = trend.Layout.BandsCompactFileName; }); },
				delegate (Command cmd) { DashScrollerTrend trend = GetSelectedTrend(); cmd.Enabled = trend != null && trend.Layout.KindPars.RequiresBands; });

			// The board's layouts: one of the library taken, the board's own kept in it or removed
			Register("TR_LAYOUT", delegate (Command cmd) { GalleryValue<DashboardConfigParametersBase> value = ((Gallery)cmd.Sender).SelectedItem as GalleryValue<DashboardConfigParametersBase>; if (value != null) { Program.DashboardsList.ActiveItem = value.Value; TakeTrendLayout(value.Value); } }, BoardShown);
			Register("TR_DASHSAVE", delegate { SaveTrendLayout(); }, BoardShown);
			Register("TR_DASHREMOVE", delegate { Program.DashboardsList.Remove((DashboardConfigParametersBase)Program.DashboardsList.ActiveItem); Program.DashboardsList.Sync(false, true); PopulateSelectors(SelectorScope.Chart); },
				delegate (Command cmd) { BoardShown(cmd); cmd.Enabled = cmd.Enabled && Program.DashboardsList.ActiveItem != null && !Program.DashboardsList.ActiveItem.IsService; });
			Register("TR_RESET", delegate { TakeTrendLayout(Program.DashboardsList.GenerateServiceItem(DashboardEnvironmentLibrary.DashboardLayoutEmpty)); }, BoardShown);
			Register("TR_CLOSE", delegate { SwitchTrendBoard(); }, BoardShown);
		}

		/// <summary>The step (pixels) by which a trend, and the board with it, grows or shrinks.</summary>
		private const int TrendWidenessStep = 20;

		/// <summary>
		/// The trend pages: on the main one the board, its time line, the library's trends to add and
		/// the board's layouts; the selected trend's settings and appearance on the others.
		/// </summary>
		private void CreateTrendPages()
		{
			AddPage(Strings.Ribbon_Trends_TabPageMain_Title, RibbonTabPageMode.Trends,
				Strings.Ribbon_Trends_Group_Contents, new string[] { "TR_SW", Strings.Ribbon_ButtonEEGTrends_Text, "TR_TIME", Strings.Menu_Trends_TimeLinePanel, "TR_TIMELINE", Strings.Ribbon_Trends_Button_TimeLine_Tip });
			AddGallery(controller["TR_ADD"], TrendGallerySource, 5);
			AddPage(Strings.Ribbon_Trends_TabPageMain_Title, RibbonTabPageMode.Trends,
				Strings.Ribbon_Trends_Group_DashLayouts, new string[] { "TR_DASHSAVE", Strings.Ribbon_Trends_Button_DashSave_Text, "TR_DASHREMOVE", Strings.Ribbon_Trends_Button_DashRemove_Text, "TR_RESET", Strings.Ribbon_Trends_Button_Reset_Text });
			AddGallery(controller["TR_LAYOUT"], DashLayoutGallerySource, 1);
			AddPage(Strings.Ribbon_Trends_TabPageSettings_Title, null,
				Strings.Ribbon_Trends_Group_Processing, new string[] { "TR_CALC", Strings.Ribbon_Trends_Button_Recalculate_Text, "TR_CALCALL", Strings.Ribbon_Trends_Button_RecalculateAll_Text, "TR_CLONE", Strings.Ribbon_Trends_Button_Clone_Text,
					"TR_MOVEUP", Strings.Ribbon_Trends_Button_MoveUp_Tip, "TR_MOVEDOWN", Strings.Ribbon_Trends_Button_MoveDown_Tip, "TR_REMOVE", Strings.Ribbon_Trends_Button_RemoveSelected_Text,
					"TR_REMOVEOTHERS", Strings.Ribbon_Trends_Button_RemoveOther_Text, "TR_REMOVEALL", Strings.Ribbon_Trends_Button_RemoveAll_Text },
				Strings.Ribbon_Trends_Group_Channel, new string[] { "TR_CHANNEL", Strings.Ribbon_Trends_GalleryChannel_Tip },
				Strings.Ribbon_Trends_Group_Bands, new string[] { });
			AddGallery(controller["TR_BAND"], TrendBandGallerySource, 2);
			AddPage(Strings.Ribbon_Trends_TabPageAppearance_Title, null,
				Strings.Ribbon_Trends_Group_GraphicScale, new string[] { "TR_SCALE1UP", Strings.Ribbon_Trends_Button_Scale1Up_Tip, "TR_SCALE1DOWN", Strings.Ribbon_Trends_Button_Scale1Down_Tip, "TR_SCALERESET", Strings.Ribbon_Trends_Button_ScaleReset_Tip,
					"TR_SCALE2UP", Strings.Ribbon_Trends_Button_Scale2Up_Tip, "TR_SCALE2DOWN", Strings.Ribbon_Trends_Button_Scale2Down_Tip, "TR_NORM", Strings.Ribbon_Trends_Button_Norm_Tip, "TR_NORMRESET", Strings.Ribbon_Trends_Button_NormReset_Tip },
				Strings.Ribbon_Trends_Group_Wideness, new string[] { "TR_WIDEUP", Strings.Ribbon_Trends_Button_WideUp_Tip, "TR_WIDEDOWN", Strings.Ribbon_Trends_Button_WideDown_Tip },
				Strings.Ribbon_Trends_Group_Close, new string[] { "TR_INFOAREA", Strings.Ribbon_Trends_Button_InfoArea_Text, "TR_CLOSE", Strings.Ribbon_Trends_Button_Close_Text });
			PopulateTrendGalleries();
		}

		/// <summary>
		/// The trend galleries' lists anew from the libraries, which hold (made where missing) the
		/// service entries they name.
		/// </summary>
		private void PopulateTrendGalleries()
		{
			AddServiceItems(Program.TrendDescList);
			AddServiceItems(Program.BandSetList);
			AddServiceItems(Program.DashboardsList);
			TrendGallerySource.Populate(() =>
			{
				foreach (TrendDescription description in Program.TrendDescList)
					if (description.Kind.BaseType != default(TrendBaseDataType))
						TrendGallerySource.Add(new GalleryValue<TrendDescription>(description, description.Parameters.Name));
			});
			TrendBandGallerySource.Populate(() =>
			{
				foreach (BandSet bands in Program.BandSetList)
					if (bands.Entries.Count > 0)
						TrendBandGallerySource.Add(new GalleryValue<BandSet>(bands, bands.Parameters.Name));
			});
			DashLayoutGallerySource.Populate(() =>
			{
				foreach (DashboardConfigParametersBase layout in Program.DashboardsList)
					DashLayoutGallerySource.Add(new GalleryValue<DashboardConfigParametersBase>(layout, layout.Parameters.Name));
			});
		}

		/// <summary>
		/// The library's service entries, by the service IDs it names (its string constants), made
		/// where missing: those the library builds (an ID it builds none for gives an entry with no
		/// name, which is left out).
		/// </summary>
		private static void AddServiceItems<T>(LibraryBase<T> Library) where T : LibraryItem, new()
		{
			foreach (FieldInfo field in Library.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
				if (field.IsLiteral && field.FieldType == typeof(string) && Library.GenerateServiceItem((string)field.GetValue(null)).Parameters.Name != null)
					Library.GetServiceItem((string)field.GetValue(null), true, false);
		}

		/// <summary>The active EEG window when it may show trends, else null.</summary>
		private EEGWindow GetTrendWindow()
		{
			EEGWindow window = ActiveDocumentWindow as EEGWindow;
			return (TrendsGlobalAvailable && window != null && window.TrendsAvailable) ? window : null;
		}

		/// <summary>The trend selected on the shown board of the active EEG window, else null.</summary>
		private DashScrollerTrend GetSelectedTrend()
		{
			EEGWindow window = GetTrendWindow();
			return (window != null && window.TrendsActive) ? window.dashboard.GetTrendLink(TrendRequestMode.GetSelected) as DashScrollerTrend : null;
		}

		/// <summary>The layout of the trend board the active EEG window shows; else the settings' one.</summary>
		private DashboardLayout GetTrendLayout()
		{
			EEGWindow window = GetTrendWindow();
			return (window != null) ? window.dashboard.Pars.Layout : Config.Data.DashboardPar.Layout;
		}

		/// <summary>Shows the active EEG window's trend board under its plot, or hides it.</summary>
		private void SwitchTrendBoard()
		{
			EEGWindow window = GetTrendWindow();
			window.dashboard.Pars.AdvancedModeActive = !window.TrendsActive;
			// the window sizes the board while it is shown (CheckDashboardSize): hidden, it takes no height
			if (!window.TrendsActive)
				window.dashboard.UpdateHeight(0, window.Height);
			// while the input runs, the live calculation starts with the board shown and stops with it hidden
			TrendMan.CheckInstantTrendManagementState(window);
			RebuildTrendBoard(window);
		}

		/// <summary>Changes the layout of the active EEG window's trend board.</summary>
		private void SwitchTrendLayout(System.Action<DashboardLayout> Change)
		{
			EEGWindow window = GetTrendWindow();
			Change(window.dashboard.Pars.Layout);
			RebuildTrendBoard(window);
		}

		/// <summary>Changes the selected trend's layout; the board is built anew with it.</summary>
		private void ChangeSelectedTrend(System.Action<DashScrollerTrend> Change)
		{
			Change(GetSelectedTrend());
			RebuildTrendBoard(GetTrendWindow());
		}

		/// <summary>The selected trend is made taller (Step above 0) or lower, the board by as much.</summary>
		private void ChangeTrendWideness(int Step)
		{
			GetTrendLayout().UserAdvancedModeWideness += Step;
			ChangeSelectedTrend(delegate (DashScrollerTrend trend) { trend.Layout.Wideness += Step; });
		}

		private void RebuildTrendBoard(EEGWindow window)
		{
			window.RebuildEntireDashboard(false);
			window.SaveDashboardParameters(true);
			// The board's height leaves the view its own: the traces are laid out with the names (as ComplexResize does).
			window.ComplexUpdate(PlotViewUpdateMode.LeadScales, DashboardUpdateMode.RegenerateEntirely, DerivationsUpdateMode.All | DerivationsUpdateMode.Populate);
			UpdateCommands();
		}

		/// <summary>The active EEG window's board takes the layout (and the trend kinds' settings) of a library's entry.</summary>
		private void TakeTrendLayout(DashboardConfigParametersBase Environment)
		{
			EEGWindow window = GetTrendWindow();
			window.dashboard.Pars.Implant(Environment, true);
			RebuildTrendBoard(window);
		}

		/// <summary>The board's layout is kept in the library (and its folder) under a new name, and becomes its active entry.</summary>
		private void SaveTrendLayout()
		{
			DashboardConfigParametersBase item = new DashboardConfigParametersBase();
			item.Layout = (DashboardLayout)GetTrendLayout().Clone();
			item.Parameters.Name = string.Format("{0} {1}", Strings.Ribbon_Trends_LayoutCustom, Program.DashboardsList.Count + 1);
			Program.DashboardsList.Add(item);
			Program.DashboardsList.ActiveItem = item;
			Program.DashboardsList.Sync(false, true);
			PopulateSelectors(SelectorScope.Chart);
		}

		/// <summary>The channel selector of the selected trend, under the control that asked for it.</summary>
		private void ShowTrendChannelSelector(System.Windows.Forms.Control Owner)
		{
			if (TrendMan.UIDSelectorMenu.Setup(GetActiveSession(), GetSelectedTrend(), UIDSelectorOptions.ViewSectionEnabled | UIDSelectorOptions.MainSectionVisible | UIDSelectorOptions.MatrixSectionEnabled))
			{
				TrendMan.ChannelPopup.Owner = Owner;
				TrendMan.ChannelPopup.PlacementMode = PopupPlacementMode.Bottom;
				TrendMan.ChannelPopup.Show();
			}
		}

		/// <summary>The channel chosen in the selector becomes the selected trend's.</summary>
		public void OnTrendChannel_UIDDataChange(object sender, UIDSelectorChangeEventArgs e)
		{
			ChangeSelectedTrend(delegate (DashScrollerTrend trend)
			{
				TrendSlotLayout layout = trend.Layout;
				layout.ChannelConfigMode = (e.Selection.ChannelMatrix == null) ? TrendChannelConfigurationMode.Common : TrendChannelConfigurationMode.Matrix;
				layout.UserPrimaryUID = e.Selection.uid;
				layout.UserSecondaryUID = e.Selection.ref_uid;
				layout.MatrixCompactFileName = e.Selection.ChannelMatrix;
				GetTrendWindow().dashboard.SetIntialChannel(layout);
			});
			TrendMan.ChannelPopup.Close();
		}
	}
}
