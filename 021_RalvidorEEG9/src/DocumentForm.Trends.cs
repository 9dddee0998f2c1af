using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Managers;
using Ralvidor.GARLARAView;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The trend commands: the active EEG window's trend board and its time line shown or hidden,
	/// all its trends calculated; and the active processing window calculated anew.
	/// </summary>
	internal partial class DocumentForm
	{
		partial void RegisterTrendCommands()
		{
			Register("TR_SW", delegate { SwitchTrendBoard(); }, delegate (Command cmd) { EEGWindow window = GetTrendWindow(); cmd.Enabled = window != null; cmd.Checked = cmd.Enabled && window.TrendsActive; });
			Register("TR_TIME", delegate { SwitchTrendLayout(delegate (DashboardLayout layout) { layout.TimeLineEnabled = !layout.TimeLineEnabled; }); },
				delegate (Command cmd) { EEGWindow window = GetTrendWindow(); cmd.Enabled = window != null && window.TrendsActive; cmd.Checked = cmd.Enabled && window.dashboard.Pars.Layout.TimeLineEnabled; });
			Register("TR_TIMEINFO", delegate { SwitchTrendLayout(delegate (DashboardLayout layout) { layout.TimeMarksEnabled = !layout.TimeMarksEnabled; }); },
				delegate (Command cmd) { EEGWindow window = GetTrendWindow(); cmd.Enabled = window != null && window.TrendsActive && window.dashboard.Pars.Layout.TimeLineEnabled; cmd.Checked = cmd.Enabled && window.dashboard.Pars.Layout.TimeMarksEnabled; });
			Register("TR_CALCALL", delegate { TrendProcessingManager.ExecuteTrendOperation(this, TrendOperation.Calculate, TrendRequestMode.All); },
				delegate (Command cmd) { EEGWindow window = GetTrendWindow(); cmd.Enabled = window != null && window.TrendsAvailableAndActive; });
			Register("RECALC", delegate { RecalculateProcessingWindow((ProcessingWindow)ActiveDocumentWindow); },
				delegate (Command cmd) { cmd.Enabled = ActiveDocumentWindow is ProcessingWindow; });
		}

		/// <summary>The active EEG window when it may show trends, else null.</summary>
		private EEGWindow GetTrendWindow()
		{
			EEGWindow window = ActiveDocumentWindow as EEGWindow;
			return (TrendsGlobalAvailable && window != null && window.TrendsAvailable) ? window : null;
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
			RebuildTrendBoard(window);
		}

		/// <summary>Changes the layout of the active EEG window's trend board.</summary>
		private void SwitchTrendLayout(System.Action<DashboardLayout> Change)
		{
			EEGWindow window = GetTrendWindow();
			Change(window.dashboard.Pars.Layout);
			RebuildTrendBoard(window);
		}

		private void RebuildTrendBoard(EEGWindow window)
		{
			window.RebuildEntireDashboard(false);
			window.SaveDashboardParameters(true);
			window.ComplexUpdate(PlotViewUpdateMode.None, DashboardUpdateMode.RegenerateEntirely, DerivationsUpdateMode.All | DerivationsUpdateMode.Populate);
			UpdateCommands();
		}
	}
}
