/*
 * Builds and shows the context menus of the dashboard (trend scrollers, big scroll, time line,
 * master scroll) and of processing windows, and sends their clicks on to trend operations.
 * InitDashboardContextMenu and the first call of ShowProcessingContextMenu bind menu buttons to
 * named commands in Owner.controller. The Show methods choose a menu, then set its labels,
 * visibility and enabled state from the session, slot or window parameters before opening it as a
 * standard popup. While the dashboard menu is being filled, MenuUpdating is true, and
 * toggleButtonDerMode_PressedChanged returns early in that state, so changes made in code are not
 * taken as user actions. Click handlers pass Owner, an operation flag set and a request mode to
 * TrendProcessingManager.ExecuteTrendOperation.
 */
namespace Ralvidor.EEG9
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Ralvidor.GARLARAView;
	using Ralvidor.GARLARAView.Dashboard;
	using Ralvidor.EEG9.Managers;
	using Ralvidor.ObsaNor;
	using Ralvidor.CommonData;
	using Ralvidor.Parameters;
	using Elegant.Ui;

	internal partial class ContextMenuManager : System.Windows.Forms.UserControl
	{


		/// <summary>
		/// Handles the toggles that pick the derivation panel info value mode; each toggle's Tag
		/// must hold a DerivationPanelInfoValueMode, because the Tag is cast to that type.
		/// </summary>
		private void toggleButtonDerMode_PressedChanged(object sender, EventArgs e)
		{
			// Leaves at once while menus are being filled in code, so setting Pressed there does
			// not switch the session's mode.
			if (MenuUpdating)
				return;
			Elegant.Ui.ToggleButton button = sender as Elegant.Ui.ToggleButton;
			if (button != null)
			{
				DerivationPanelInfoValueMode newMode = (DerivationPanelInfoValueMode)button.Tag;
				if (ContextPar != null)
				{
					Session session = ContextPar.eegwindow.GetBoundSession();
					bool changed = false;
					if (session != null)
					{
						// SwitchDerPanelInfoMode reports whether the mode really changed; only
						// then are info value detection reset and the values rescanned.
						changed = session.SwitchDerPanelInfoMode(newMode);
						if (changed)
						{
							session.ResetInfoValuesDetect();
							session.RescanInfoValues(false);
						}
						// Copied whether or not anything changed, so the dashboard's parameters
						// always end up with the session's current mode.
						ContextPar.eegwindow.dashboard.Pars.Common_DerPanelInfoMode = session.Parameters.Common_DerPanelInfoMode;
						if (changed)
						{
							// The device pipeline's display statistics are rebuilt only while the
							// controller is busy and has an assembly line; otherwise this step is
							// skipped.
							if (Program.DeviceController != null && Program.DeviceController.IsBusy && Program.DeviceController.AssemblyLine != null)
							{
								Program.DeviceController.AssemblyLine.ReinitDispStats();
							}
							// Runs in this order: buttons are updated first, then the dashboard
							// parameters are saved, then one combined refresh redraws the plots,
							// the lower derivation panel and all derivation panels.
							ContextPar.eegwindow.dashboard.UpdateAllButtons(false);
							ContextPar.eegwindow.SaveDashboardParameters(true);
							ContextPar.eegwindow.ComplexUpdate(PlotViewUpdateMode.All, DashboardUpdateMode.DerPanel_Lower, DerivationsUpdateMode.AllPanels);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each Add binds an array of buttons to one named command, so the matching buttons in the
		/// general (G), time line (T) and master (M) menus, such as the three board switches under
		/// TR_SW, act as one command.
		/// </summary>
		public void InitDashboardContextMenu()
		{
			Owner.controller["TR_SW"].CommandInstances.Add(
				new object[] { buttonTrendsG_BoardSwitch, buttonTrendsT_BoardSwitch, buttonTrendsM_BoardSwitch });
			Owner.controller["TR_TIME"].CommandInstances.Add(
				new object[] { buttonTrendsG_TimeSwitch, buttonTrendsT_TimeSwitch, buttonTrendsM_TimeSwitch });
			Owner.controller["TR_CALCALL"].CommandInstances.Add(
				new object[] { menuButtonTrendRecalculateAll, });
			Owner.controller["TR_ABSTIME"].CommandInstances.Add(
				new object[] { buttonTrendT_AbsoluteTime, });
			Owner.controller["TR_TIMEINFO"].CommandInstances.Add(
				new object[] { buttonTrendT_TimeInfo, });

			// Time mode items are added to the time line menu only when both the trend manager and
			// that menu exist.
			if (Owner.TrendMan!=null && menuDashboardTimeLine!=null)
			{
				Owner.TrendMan.AddTimeModesToMenu(menuDashboardTimeLine.Items, 1);
			}
		}

		/// <summary>
		/// Picks the menu from the slot: MASTERSCROLL and TIMELINE slots go to their own menus and
		/// return, BIG gives BigScroll mode, and a DashScrollerTrend gives TrendScroll mode; any
		/// other slot, or a null slot, stays Common.
		/// </summary>
		public void ShowDashboardContextMenu(Session session, DashSlot slot, int X, int Y)
		{

			DashboardContextMode mode = DashboardContextMode.Common;
			bool valid = false;
			bool hasSession = false;
			// Data counts as valid only for a session that is not a components session; it is
			// always valid when not inputting, and while inputting it is valid only if visible
			// data is present.
			if (session != null)
			{
				if (!session.IsComponents)
				{
					hasSession = true;
					valid = (session.Parameters.Inputing == false) ? true : session.Parameters.IsVisibleDataPresent;
				}
			}
			DashboardConfigParameters Pars = null;
			if (slot != null)
			{
				Pars = slot.Board.Pars;
				if (slot.Name == "MASTERSCROLL")
				{
					if (slot.ActiveFeature == DashSlotBase.ActiveFeature_MasterScrollInternal)
						mode = DashboardContextMode.MasterScrollInternalArea;
					else
						mode = DashboardContextMode.MasterScroll;
					ShowDashboardMasterContextMenu(session, X, Y);
					return;
				}
				else if (slot.Name == "BIG")
					mode = DashboardContextMode.BigScroll;
				else if (slot.Name == "TIMELINE")
				{
					ShowDashboardTimeLineContextMenu(session, Pars, X, Y);
					return;
				}
			}
			DashScrollerTrend trend = null;
			ITrendLink TrendProps = null;
			// Only slots not matched by name are tested as trend scrollers; the trend is also used
			// as the ITrendLink that turns the single-trend items on.
			if (mode == DashboardContextMode.Common)
			{
				trend = slot as DashScrollerTrend;
				if (trend != null)
				{
					TrendProps = trend;
					mode = DashboardContextMode.TrendScroll;
				}
			}
			try
			{
				// Set inside the try, so the finally clears it even if filling the menu throws.
				MenuUpdating = true;

				//trend single jump items
				bool TrendScroll = TrendProps != null;
				menuButtonTrendRecalculateSingle.Visible = separatorTrendTitle.Visible = TrendScroll;
				separatorTrendRecalc.Visible = TrendScroll;
				menuButtonTrendClone.Visible = TrendScroll;
				menuButtonTrendRemove.Visible = TrendScroll;
				separatorTrendRemove.Visible = TrendScroll;
				menuButtonTrendsScaleReset.Visible = TrendScroll;
				separatorScaleReset.Visible = TrendScroll;
				menuButtonTrendExport.Visible = TrendScroll;
				separatorTrendExport.Visible = TrendScroll;
				menuButtonTrendCopyToConclusionSingle.Visible = menuButtonTrendCopyToClipboardSingle.Visible = TrendScroll;

				// These items are shown only for a trend scroller while Program.TestModeEnabled is
				// true.
				menuButtonTrendMoveUp.Visible = menuButtonTrendMoveDown.Visible = separatorTrendMove.Visible = 
				menuButtonTrendRemoveOthers.Visible = menuButtonRemoveOccurrence.Visible = 
				menuButtonTrendCalcProperties.Visible = TrendScroll && Program.TestModeEnabled;
				menuButtonTrendRebuildSingle.Visible = TrendScroll && Program.TestModeEnabled;

				// Recalculate-all and the time line switch are offered on a trend scroller or on
				// the big scroll, but not in Common mode.
				menuButtonTrendRecalculateAll.Visible = mode == DashboardContextMode.TrendScroll || mode == DashboardContextMode.BigScroll;
				separatorDashboardRecalculateAll.Visible = false;
				buttonTrendsG_TimeSwitch.Visible = mode == DashboardContextMode.TrendScroll || mode == DashboardContextMode.BigScroll;

				// The copy-all items are always hidden here, though their enabled state is still
				// set further down.
				menuButtonTrendCopyToClipboardAll.Visible = menuButtonTrendCopyToConclusionAll.Visible = separatorTrendsCopyToClipboardAll.Visible = false;
				if (mode == DashboardContextMode.TrendScroll)
				{
					separatorTrendTitle.Text = string.Format(Strings.Menu_Trends_separatorTrend_Title, trend.Layout.GetContextMenuTitle());
					// Recalculate and rebuild need valid data; recalculate is also disabled while
					// the session is inputting.
					if (valid)
					{
						menuButtonTrendRecalculateSingle.Enabled = trend.Layout.KindPars.RecalculateAvailable && !session.Parameters.Inputing;
						menuButtonTrendRebuildSingle.Enabled = trend.Layout.KindPars.RecalculateAvailable;
					}
					else
					{
						menuButtonTrendRecalculateSingle.Enabled = false;
						menuButtonTrendRebuildSingle.Enabled = false;
					}
					// Scale reset needs the ResetScale bit in the kind's CommandAvail flags and a
					// valid layout.
					menuButtonTrendsScaleReset.Enabled = (trend.Layout.KindPars.CommandAvail & TrendCommandAvailability.ResetScale) > 0 && trend.Layout.Valid;
					menuButtonTrendExport.Enabled = trend.Layout.Valid && !session.Parameters.Inputing;
					menuButtonTrendClone.Enabled = !trend.Layout.KindPars.Singular;
					// Move up is disabled at position 0 and move down at the last position; with
					// TotalPositionCount 3, index 2 allows only move up.
					menuButtonTrendMoveUp.Enabled = trend.Layout.PositionIndex_ > 0;
					menuButtonTrendMoveDown.Enabled = trend.Layout.PositionIndex_ < Pars.TotalPositionCount - 1;
					menuButtonTrendRemove.Enabled = true;
					menuButtonTrendRemoveOthers.Enabled = Pars.TotalPositionCount > 1;
					// Removing an occurrence needs valid data and a kind that can be recalculated
					// and is occurrence based.
					menuButtonRemoveOccurrence.Enabled = valid && trend.Layout.KindPars.RecalculateAvailable && trend.Layout.KindPars.OccurrenceBased;

					menuButtonTrendCopyToClipboardSingle.Enabled = trend.Layout.Valid;
					menuButtonTrendCopyToConclusionSingle.Enabled = trend.Layout.Valid;
				}
				else
				{
					menuButtonTrendRecalculateSingle.Enabled = false;
					menuButtonTrendRebuildSingle.Enabled = false;
					menuButtonTrendsScaleReset.Enabled = false;
					menuButtonTrendExport.Enabled = false;
					menuButtonTrendClone.Enabled = false;
					menuButtonTrendMoveUp.Enabled = false;
					menuButtonTrendMoveDown.Enabled = false;
					menuButtonTrendRemove.Enabled = false;
					menuButtonTrendRemoveOthers.Enabled = false;
					menuButtonTrendCopyToClipboardSingle.Enabled = menuButtonTrendCopyToConclusionSingle.Enabled = false;
				}

				// Enabled when mode shares any flag bit with DashboardContextMode.CopyToX.
				menuButtonTrendCopyToClipboardAll.Enabled = menuButtonTrendCopyToConclusionAll.Enabled = (mode & DashboardContextMode.CopyToX) > 0;
			}
			finally
			{
				MenuUpdating = false;
			}

			// Labels are reloaded from Strings every time the menu is shown.
			menuButtonTrendMoveUp.Text = Strings.Menu_Trends_button_MoveUp;
			menuButtonTrendMoveDown.Text = Strings.Menu_Trends_button_MoveDown;
			menuButtonTrendRemove.Text = Strings.Menu_Trends_button_Remove;
			menuButtonTrendRemoveOthers.Text = Strings.Menu_Trends_button_RemoveOthers;
			menuButtonTrendClone.Text = Strings.Menu_Trends_button_Clone;
			menuButtonTrendRecalculateSingle.Text = Strings.Menu_Trends_button_Recalculate;
			menuButtonTrendRecalculateAll.Text = Strings.Menu_Trends_button_RecalculateAll;
			menuButtonTrendCopyToClipboardSingle.Text = Strings.Menu_Button_CommonCopyToClip;
			menuButtonTrendCopyToConclusionSingle.Text = Strings.Menu_Button_CommonCopyToConclusion;
			menuButtonTrendExport.Text = Strings.Menu_Trends_button_ExportDataToFile;
			menuButtonTrendsScaleReset.Text = Strings.Menu_Trends_button_ResetScale;
			separatorDashboardTitle.Text = Strings.Menu_Trends_separatorCommon_Title;
			separatorTrendsG_PanelsTitle.Text = Strings.Menu_Trends_separatorPanels;
			buttonTrendsG_BoardSwitch.Text = Strings.Menu_Trends_TrendPanel;
			buttonTrendsG_TimeSwitch.Text = Strings.Menu_Trends_TimeLinePanel;

			ShowStandardPopupMenu(Owner.DockManager.DockPanel, menuDashboardTrends, Int32.MinValue, Int32.MinValue);
		}

		/// <summary>
		/// Sets the time line menu labels, then lets the trend manager update its time mode items
		/// for this session and board parameters before the menu opens.
		/// </summary>
		public void ShowDashboardTimeLineContextMenu(Session session, DashboardConfigParameters Pars, int X, int Y)
		{
			separatorTimeLineTitle.Text = Strings.Menu_Trends_separatorTimeLime_Title;
			separatorTrendTimeLineParameters.Text = Strings.Menu_Trends_separatorParameters_Title;
			buttonTrendT_AbsoluteTime.Text = Strings.Menu_Timeline_Mode_AbsoluteTime;
			buttonTrendT_TimeInfo.Text = Strings.Ribbon_Trends_Button_TimeInfo_Text;
			buttonTrendsT_TimeSwitch.Text = Strings.Menu_Trends_TimeLinePanel;
			separatorTrendsT_PanelsTitle.Text = Strings.Menu_Trends_separatorPanels;
			buttonTrendsT_BoardSwitch.Text = Strings.Menu_Trends_TrendPanel;
			buttonTrendsT_TimeSwitch.Text = Strings.Menu_Trends_TimeLinePanel;
			var items = menuDashboardTimeLine.Items;
			Owner.TrendMan.UpdateTimeModeMenu(session, items, Pars);

			ShowStandardPopupMenu(Owner.DockManager.DockPanel, menuDashboardTimeLine, Int32.MinValue, Int32.MinValue);
		}

		/// <summary>
		/// The master menu title and the move-here entry are hidden each time this menu is shown.
		/// </summary>
		public void ShowDashboardMasterContextMenu(Session session, int X, int Y)
		{
			separatorTrendMasterTitle.Visible = false;
			buttonMoveHere.Visible = false;
			separatorTrendsM_PanelsTitle.Text = Strings.Menu_Trends_separatorPanels;
			buttonTrendsM_BoardSwitch.Text = Strings.Menu_Trends_TrendPanel;
			buttonTrendsM_TimeSwitch.Text = Strings.Menu_Trends_TimeLinePanel;

			ShowStandardPopupMenu(Owner.DockManager.DockPanel, menuDashboardMaster, Int32.MinValue, Int32.MinValue);
		}

		/// <summary>
		/// Each click handler passes Owner with an operation and a request mode: Single for the one
		/// trend, Others for remove-others and All for the copy-all items.
		/// </summary>
		private void menuButtonTrendRecalculateSingle_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.Recalculate, TrendRequestMode.Single, null);
		}

		private void menuButtonTrendRebuildSingle_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.Rebuild, TrendRequestMode.Single, null);
		}

		/// <summary>
		/// Clear asks for both Recalculate and Rebuild in one flag set.
		/// </summary>
		private void menuButtonTrendClearSingle_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.Recalculate|TrendOperation.Rebuild, TrendRequestMode.Single, null);
		}

		private void menuButtonTrendsScaleReset_Click(object sender, EventArgs e)
		{
			// Goes through Owner.ChangeTrendScale instead of TrendProcessingManager, with zero
			// values, Single mode and true.
			Owner.ChangeTrendScale(0, 0, TrendRequestMode.Single, true);
		}

		private void menuButtonTrendClone_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.Add, TrendRequestMode.Single, null);
		}

		private void menuButtonTrendRemove_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.Remove, TrendRequestMode.Single, null);
		}

		private void menuButtonTrendRemoveOthers_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.Remove, TrendRequestMode.Others, null);
		}

		private void menuButtonTrendMoveUp_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.MoveUp, TrendRequestMode.Single, null);
		}

		private void menuButtonTrendMoveDown_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.MoveDown, TrendRequestMode.Single, null);
		}

		private void menuButtonTrendCopyToClipboardSingle_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.CopyToClipboard, TrendRequestMode.Single, null);
		}

		private void menuButtonTrendCopyToConclusionSingle_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.CopyToConclusion, TrendRequestMode.Single, null);
		}

		private void menuButtonTrendCopyToClipboardAll_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.CopyToClipboard, TrendRequestMode.All, null);
		}

		private void menuButtonTrendCopyToConclusionAll_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.CopyToConclusion, TrendRequestMode.All, null);
		}

		private void menuButtonTrendExport_Click(object sender, EventArgs e)
		{
			// Export combines the CopyToClipboard and ExportFile flags.
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.CopyToClipboard|TrendOperation.ExportFile, TrendRequestMode.Single, null);
		}

		private void menuButtonRemoveOccurrence_Click(object sender, EventArgs e)
		{
			// Sends the same flag set as menuButtonTrendClearSingle_Click.
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.Recalculate | TrendOperation.Rebuild, TrendRequestMode.Single, null);
		}

		private void buttonProperties_Click(object sender, EventArgs e)
		{
			TrendProcessingManager.ExecuteTrendOperation(Owner, TrendOperation.Properties, TrendRequestMode.Single, null);
		}


		/// <summary>
		/// Does nothing in the input module or for a null window; otherwise it binds the toggles to
		/// commands once, sets labels, updates visibility and opens the menu.
		/// </summary>
		public void ShowProcessingContextMenu(ProcessingWindow procWindow)
		{
			if (Program.IsInputModule)
				return;
			if (procWindow == null)
				return;
			// ProcessingContextInitialized makes the commands get their buttons only on the first
			// call, so showing the menu again does not add the same buttons twice.
			if (!ProcessingContextInitialized)
			{
				Owner.controller["COPY"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcCopyToClipboard });
				Owner.controller["COPYTOCONT"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcCopyToConclusion });
				Owner.controller["CHARTS"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcViewCharts });
				Owner.controller["MAPS"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcViewMaps });
				Owner.controller["TABLES"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcViewTables });
				Owner.controller["LIGAS"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcViewLigaMaps });
				Owner.controller["VPOWER"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcPower });
				Owner.controller["VAMP"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcAmp});
				Owner.controller["VSAMP"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcSqrtAmp});
				Owner.controller["VNORM"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcNormalize});
				Owner.controller["ZERO"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcIndZero});
				Owner.controller["LOC_EXTR"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcIndExtr});
				Owner.controller["ASYMM"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcAsymmetry});
				Owner.controller["RELAT"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcRelation});
				Owner.controller["ZOOMFIT"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcFitToPage});
				Owner.controller["RECALC"].CommandInstances.Add(
					new object[] { toggleButtonMenuProcRecalculate});
				ProcessingContextInitialized = true;
			}
			// The window's layout parameters decide which toggles are shown and which are pressed.
			WindowLayoutParameters WindowPar = procWindow.WindowPar;

			toggleButtonMenuProcViewTables.Text = Strings.Ribbon_toggleButtonViewModeTable_Text;
			toggleButtonMenuProcViewMaps.Text = Strings.Ribbon_toggleButtonViewModeMap_Text;
			toggleButtonMenuProcViewLigaMaps.Text = Strings.Ribbon_toggleButtonViewModeLigaMap_Text;
			toggleButtonMenuProcAsymmetry.Text = Strings.Ribbon_toggleButtonViewModeAsymmetry_Text;
			toggleButtonMenuProcRelation.Text = Strings.Ribbon_toggleButtonRelation_Text;
			toggleButtonMenuProcPower.Text = Strings.Ribbon_toggleButtonPower_Text;
			toggleButtonMenuProcAmp.Text = Strings.Ribbon_toggleButtonAmplitude_Text;
			toggleButtonMenuProcSqrtAmp.Text = Strings.Ribbon_toggleButtonSqrtAmplitude_Text;
			toggleButtonMenuProcNormalize.Text = Strings.Ribbon_toggleButtonPercent_Text;
			toggleButtonMenuProcIndZero.Text = Strings.Ribbon_toggleButtonIndModeZero_Text;
			toggleButtonMenuProcIndExtr.Text = Strings.Ribbon_toggleButtonIndModeExtr_Text;
			toggleButtonMenuProcViewTables.Text = Strings.Ribbon_toggleButtonViewModeTable_Text;
			toggleButtonMenuProcViewMaps.Text = Strings.Ribbon_toggleButtonViewModeMap_Text;
			toggleButtonMenuProcViewLigaMaps.Text = Strings.Ribbon_toggleButtonViewModeLigaMap_Text;
			toggleButtonMenuProcAsymmetry.Text = Strings.Ribbon_toggleButtonViewModeAsymmetry_Text;
			toggleButtonMenuProcRelation.Text = Strings.Ribbon_toggleButtonRelation_Text;
			toggleButtonMenuProcViewCharts.Text = Strings.Ribbon_ButtonViewModeCharts_Text;
			toggleButtonMenuProcCopyToConclusion.Text = Strings.Menu_Button_CommonCopyToConclusion;
			toggleButtonMenuProcCopyToClipboard.Text = Strings.Menu_Button_CommonCopyToClip;
			toggleButtonMenuProcFitToPage.Text = Strings.Ribbon_buttonFitToPage_Text;
			toggleButtonMenuProcRecalculate.Text = Strings.Ribbon_buttonRecalculate_Text;
			// Visibility is set after the labels and before the popup opens.
			UpdateProcessContextMenu(WindowPar);

			ShowStandardPopupMenu(Owner.DockManager.DockPanel, menuProcessing, Int32.MinValue, Int32.MinValue);
		}

		/// <summary>
		/// Shows or hides the processing menu items from the window's layout parameters; the charts
		/// toggle is pressed only in LineGraph view.
		/// </summary>
		public void UpdateProcessContextMenu(WindowLayoutParameters WindowPar)
		{
			toggleButtonMenuProcViewCharts.Visible = WindowPar.ChartMode_Available;
			toggleButtonMenuProcViewCharts.Pressed = WindowPar.ViewMode == GlobalProcessingViewMode.LineGraph;
			toggleButtonMenuProcViewMaps.Visible = WindowPar.MapsModeAvailable;
			toggleButtonMenuProcViewTables.Visible = WindowPar.TableModeAvailable;
			toggleButtonMenuProcViewLigaMaps.Visible = WindowPar.LigatureModeAvailable;
			// The view mode separator is always shown, whatever modes are available.
			separatorProcViewModes.Visible = true;

			// Power, amplitude, square root amplitude and normalize, with their separator, appear
			// only for Amplitude processing.
			toggleButtonMenuProcPower.Visible = WindowPar.ProcType == ProcessingType.Amplitude;
			toggleButtonMenuProcAmp.Visible = WindowPar.ProcType == ProcessingType.Amplitude;
			toggleButtonMenuProcSqrtAmp.Visible = WindowPar.ProcType == ProcessingType.Amplitude;
			toggleButtonMenuProcNormalize.Visible = WindowPar.ProcType == ProcessingType.Amplitude;
			separatorPAModes.Visible = WindowPar.ProcType == ProcessingType.Amplitude;

			// The normalize separator is shown for Amplitude and Individual processing.
			separatorNormalize.Visible = WindowPar.ProcType == ProcessingType.Amplitude || WindowPar.ProcType == ProcessingType.Individual;

			// The zero and extremum indicator toggles appear only for Individual processing.
			toggleButtonMenuProcIndZero.Visible = WindowPar.ProcType == ProcessingType.Individual;
			toggleButtonMenuProcIndExtr.Visible = WindowPar.ProcType == ProcessingType.Individual;
			// The relation separator is shown for Amplitude, SourceLocation and Individual
			// processing, while asymmetry and relation follow their own availability flags.
			separatorRelation.Visible = WindowPar.ProcType == ProcessingType.Amplitude || WindowPar.ProcType == ProcessingType.SourceLocation || WindowPar.ProcType == ProcessingType.Individual;
			toggleButtonMenuProcAsymmetry.Visible = WindowPar.AsymmetryAvailable;
			toggleButtonMenuProcRelation.Visible = WindowPar.RelationBandAvailable;
		}

	}
}
