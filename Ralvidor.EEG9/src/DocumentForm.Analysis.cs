using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The analysis commands: the spike detection, the EEG window's measure modes, the measure
	/// panel and the table mode of the active processing window.
	/// </summary>
	internal partial class DocumentForm
	{
		partial void RegisterAnalysisCommands()
		{
			Command.UpdateHandler ViewOpen = delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null; };
			Register("SPIKESDET", delegate { DetectSpikes(); }, ViewOpen);

			// The EEG window's measure modes: scanning with the mouse, the interval measure, the comb measure.
			Register("MSTSCAN", delegate { SelectMeasureMode(ServiceOccurrenceMode.Cursor); }, delegate (Command cmd) { UpdateMeasureMode(cmd, ServiceOccurrenceMode.Cursor); });
			Register("MSRINTERVAL", delegate { SelectMeasureMode(ServiceOccurrenceMode.Interval); }, delegate (Command cmd) { UpdateMeasureMode(cmd, ServiceOccurrenceMode.Interval); });
			Register("MSRCOMB", delegate { SelectMeasureMode(ServiceOccurrenceMode.Measure); }, delegate (Command cmd) { UpdateMeasureMode(cmd, ServiceOccurrenceMode.Measure); });

			// The information panels: the measures, the spectrum and the map at the markers
			Register("P_MSR", delegate { SwitchContentState(ContentType.MeasureInfoPanel); }, null);
			Register("P_SPECTRUM", delegate { SwitchContentState(ContentType.SpectrumInfoPanel); }, null);
			Register("P_MAPS", delegate { SwitchContentState(ContentType.TopoInfoPanel); }, null);
			RegisterProcessingCommands();

			// The active processing window shows its table.
			Register("TABLES", delegate { SelectProcessingViewMode(GlobalProcessingViewMode.TableOperational); }, delegate (Command cmd)
			{
				IProcessingDockContent content = ActiveProcessingContent as IProcessingDockContent;
				cmd.Enabled = (content != null) && content.WindowPar.TableModeAvailable;
				cmd.Checked = cmd.Enabled && content.WindowPar.ViewMode == GlobalProcessingViewMode.TableOperational;
			});
		}

		/// <summary>
		/// Finds the spikes of the active session's whole record with the settings' spike detection
		/// and puts them in the session as its spike occurrence, in place of the last one (none found: no spike occurrence).
		/// </summary>
		private void DetectSpikes()
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			Session session = window.GetBoundSession();
			SpikeCalculator calculator = new SpikeCalculator(session, Config.Data.ProcCalcPar.SpikeDetect.Clone() as SpikeDetectionParameters);
			DataProcessManager manager = new DataProcessManager();
			manager.Title = Strings.Processing_Progress_Spikes_Title;
			manager.Launch(calculator, session, session.GetProcessIntervalForEntire(true), IntervalMode.None,
				ProgressOptions.ImmediateDisplayWindow | ProgressOptions.ConfirmProcessBreak | ProgressOptions.VisualBreakable | ProgressOptions.PercentVisible | ProgressOptions.VisualProgressAuto);
			if (manager.ResultErrorCode == EEG9ErrorCode.OK)
			{
				// No spike found: the spike occurrence, its clusters cleared for the detection, is deleted as the
				// depository deletes one whose last cluster is removed (else it keeps the interval it was made with, 0 to
				// 1000 ticks, and the exports write it as a Spikes label there).
				if (calculator.ResultOccurrence.Tail.Clusters.Items.Count == 0)
					calculator.ResultOccurrence.Status = OccurrenceStatus.Deleted;
				session.Depository.ReplaceClusteredOccurrence(calculator.ResultOccurrence, true);
				// The view lays the spikes out anew (their clusters' offsets and its sprites), as for the detected artifacts.
				window.ComplexUpdate(PlotViewUpdateMode.ReassembleOffsets | PlotViewUpdateMode.Reassemble, DashboardUpdateMode.UpdateAll);
				UpdateTremblingDataWindow(window, true, true);
			}
			else if (manager.ResultErrorCode != EEG9ErrorCode.Cancelled)
				ErrorManager.ProcessError(manager.ResultErrorCode, manager.ResultErrorMessage);
		}

		/// <summary>The active EEG window measures in that mode: its plot takes the mode's service occurrence.</summary>
		private void SelectMeasureMode(ServiceOccurrenceMode Mode)
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			window.GetBoundSession().Parameters.ServiceOccMode = Mode;
			window.FirePerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.CATALOG);
			UpdateCommands();
		}

		/// <summary>The active processing window shows its results in that view mode, its scroll bars over its new layout.</summary>
		private void SelectProcessingViewMode(GlobalProcessingViewMode Mode)
		{
			IProcessingDockContent content = ActiveProcessingContent as IProcessingDockContent;
			content.WindowPar.ViewMode = Mode;
			content.Complex_Update(ProcUpdateMode.UPDATE_DATA | ProcUpdateMode.UPDATE_SETTINGS | ProcUpdateMode.REDRAW_CONTENTS | ProcUpdateMode.AdjustScrollBars);
			UpdateCommands();
		}

		private void UpdateMeasureMode(Command cmd, ServiceOccurrenceMode Mode)
		{
			Session session = GetActiveSession();
			cmd.Enabled = session != null;
			cmd.Checked = cmd.Enabled && session.Parameters.ServiceOccMode == Mode;
		}
	}
}
