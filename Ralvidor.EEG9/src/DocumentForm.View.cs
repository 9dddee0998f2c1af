using System;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The view commands: the leads the active session's montage shows (through the channel menu),
	/// the markers of the active EEG window and the artifacts marked by them, and the scales and
	/// units of the active processing window.
	/// </summary>
	internal partial class DocumentForm
	{
		partial void RegisterViewCommands()
		{
			Command.UpdateHandler ViewOpen = delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null; };
			Command.UpdateHandler MarkersSet = delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null && GetActiveSession().Depository.MarkersIntervalPresent; };

			// The montage's leads, as the channel menu makes them (the lead it was opened for, or all)
			Register("LEADS_HIDE", delegate { ChangeLeads(delegate (Session s) { int id = 0; ContextMan.MenuChannel.MakeHideSingle(s, ref id); }); }, ViewOpen);
			Register("LEADS_HIDEALL", delegate { ChangeLeads(ContextMan.MenuChannel.MakeHideAll); }, ViewOpen);
			Register("LEADS_SHOWALL", delegate { ChangeLeads(ContextMan.MenuChannel.MakeShowAll); }, ViewOpen);
			Register("LEADS_SHOWMASTER", delegate { ChangeLeads(ContextMan.MenuChannel.MakeShowMaster); }, ViewOpen);
			Register("LEADS_ALLTOMASTER", delegate { ChangeLeads(ContextMan.MenuChannel.MakeAllToMaster); }, ViewOpen);

			// The markers: each one shown or hidden, both over the whole record, the view brought to them
			Register("MARKERL", delegate { MarkersOperation(ViewOperationEx.OCCURRENCEMOVE_EXT | ViewOperationEx.LocOccurrenceCaptureHardwareAlignment); },
				delegate (Command cmd) { ViewOpen(cmd); cmd.Checked = cmd.Enabled && GetActiveSession().Depository.LeftMarkerPresent; });
			Register("MARKERR", delegate { MarkersOperation(ViewOperationEx.OCCURRENCEMOVE_EXT | ViewOperationEx.LocOccurrenceCaptureElectricOffset); },
				delegate (Command cmd) { ViewOpen(cmd); cmd.Checked = cmd.Enabled && GetActiveSession().Depository.RightMarkerPresent; });
			Register("SELECTALL", delegate { MarkersOperation(ViewOperationEx.OCCURRENCEMOVE_EXT | ViewOperationEx.LocOccurrenceMarkerFlag); }, ViewOpen);
			Register("MARKERFIND", delegate { MarkersOperation(ViewOperationEx.FANNING | ViewOperationEx.LocOccurrenceMarkerFlag); },
				delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null && (GetActiveSession().Depository.LeftMarkerPresent || GetActiveSession().Depository.RightMarkerPresent); });

			// Artifacts: the interval between the markers marked, all of them hidden or shown
			Register("ARTMARK", delegate { MarkArtifact(); }, MarkersSet);
			Register("ARTHIDEALL", delegate { SetArtifactsState(GlobalIntervalVisibilityState.IntervalHidden); }, ViewOpen);
			Register("ARTSHOWALL", delegate { SetArtifactsState(GlobalIntervalVisibilityState.IntervalVisible); }, ViewOpen);

			// The active processing window: its vertical and horizontal scales, its zoom fitted, its units
			Command.UpdateHandler ProcessingOpen = delegate (Command cmd) { cmd.Enabled = ActiveProcessingContent != null; };
			Register("VSUP", delegate { ((IProcessingDockContent)ActiveProcessingContent).SetAppearanceParameter(AppearanceParameter.Vertical, 1, true); }, ProcessingOpen);
			Register("VSDOWN", delegate { ((IProcessingDockContent)ActiveProcessingContent).SetAppearanceParameter(AppearanceParameter.Vertical, -1, true); }, ProcessingOpen);
			Register("HSUP", delegate { StepHorizontalScale(1); }, ProcessingOpen);
			Register("HSDOWN", delegate { StepHorizontalScale(-1); }, ProcessingOpen);
			Register("ZOOMFIT", delegate { ((IProcessingDockContent)ActiveProcessingContent).SetAppearanceParameter(AppearanceParameter.Zoom, 0, true); }, ProcessingOpen);
			RegisterValueMode("VPOWER", GlobalValueProcessingMode.Power);
			RegisterValueMode("VAMP", GlobalValueProcessingMode.Amp);
			RegisterValueMode("VSAMP", GlobalValueProcessingMode.SqrtAmp);
		}

		/// <summary>The channel menu changes the active session's montage; its views and windows follow.</summary>
		private void ChangeLeads(Action<Session> Change)
		{
			Session session = GetActiveSession();
			Change(session);
			AdoptMontage(session, true, false, true);
		}

		/// <summary>A markers' operation of the active EEG window's plot view.</summary>
		private void MarkersOperation(ViewOperationEx Operation)
		{
			(GetActiveDocumentWindow(true) as EEGWindow).FirePerformViewOperation(ViewOperationEx.LocOccurrence | Operation);
			UpdateCommands();
		}

		/// <summary>The interval between the markers becomes an artifact of the active session, shown in its windows.</summary>
		private void MarkArtifact()
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			GraphicOccurrence artifact = null;
			if (!ArtifactManager.LaunchManualMark(window, ref artifact))
				return;
			window.ComplexUpdate(PlotViewUpdateMode.ReassembleOffsets | PlotViewUpdateMode.Reassemble, DashboardUpdateMode.UpdateAll);
			DoDepositoryStateChanged(DepositoryChangeState.OccurrenceAdded, artifact.GlobalType, artifact, 0);
		}

		/// <summary>All the artifacts of the active session hidden, or shown again.</summary>
		private void SetArtifactsState(GlobalIntervalVisibilityState State)
		{
			Session session = GetActiveSession();
			session.Depository.SetGlobalArtifactState(State);
			UpdateTremblingDataWindow(GetOriginalEegWindow(session), true, true);
		}

		/// <summary>The horizontal scale of the active processing window's plots, a step wider or narrower.</summary>
		private void StepHorizontalScale(int Step)
		{
			ProcessingWindow window = ActiveProcessingContent as ProcessingWindow;
			if (window == null || window.PlotCon == null)
				return;
			window.PlotCon.ChangeVisualFactor(AppearanceParameter.Horizontal, Step);
			window.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.AdjustScrollBars | ProcUpdateMode.UpdateInfoPanel, false);
		}

		/// <summary>The units the active processing window shows its values in (power, amplitude, square root of the amplitude).</summary>
		private void RegisterValueMode(string ID, GlobalValueProcessingMode Mode)
		{
			Register(ID, delegate
			{
				IProcessingDockContent content = (IProcessingDockContent)ActiveProcessingContent;
				content.WindowPar.AlternateValueMode = (content.WindowPar.AlternateValueMode & ~GlobalValueProcessingMode.PoweAmpMask) | Mode;
				content.Complex_Update(ProcUpdateMode.GLOBAL_VALUE_PROCESSING_MODE | ProcUpdateMode.END_PROCESSING_START_CALCULATION);
				UpdateCommands();
			}, delegate (Command cmd)
			{
				cmd.Enabled = ActiveProcessingContent != null;
				cmd.Checked = cmd.Enabled && (((IProcessingDockContent)ActiveProcessingContent).WindowPar.AlternateValueMode & GlobalValueProcessingMode.PoweAmpMask) == Mode;
			});
		}
	}
}
