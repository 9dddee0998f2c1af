using System;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Labels, probes and other marks of the document's sessions: set from templates, removed,
	/// split, and the listeners told of each change.
	/// </summary>
	internal partial class DocumentForm
	{
		/// <summary>Labels may be set: a session is open in the active EEG window.</summary>
		public bool LabelInstallEnabled_External
		{
			get { return GetActiveSession() != null; }
		}

		/// <summary>Probes may be set: the active session is being recorded.</summary>
		public bool ProbeInstallEnabled_External
		{
			get
			{
				Session session = GetActiveSession();
				return session != null && session.Parameters.Inputing;
			}
		}

		private Session GetActiveSession()
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			return (window == null) ? null : window.GetBoundSession();
		}

		/// <summary>
		/// Sets a mark made from the template in the active session: at its end while it is
		/// recorded (at the record's end and the input's, as the view's own marks of the current
		/// record place are set: a monitored stretch before the record is not in it), else at the
		/// start of the shown part.
		/// </summary>
		public void ProcessOccurrenceTemplate(OccurrenceTemplate template, OccurrenceTemplateSource Source = OccurrenceTemplateSource.Menu, LabelInstallMode InstallMode = LabelInstallMode.Auto)
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			Session session = (window == null) ? null : window.GetBoundSession();
			if (template == null || session == null)
				return;
			if (template.GlobalType == GlobalOccurrenceType.Probe && !ProbeInstallEnabled_External)
				return;

			long offset = session.Parameters.Inputing ? session.Parameters.LockedTotalExpandedSampleCountMax + session.Parameters.TotalRecordedConservedSampleCount : session.Depository.ExcludeIntervalList.GetExpandedOffset(window.mview.ViewXToTic(window.mview.GetViewX() ?? 0), false);
			GraphicOccurrence occurrence = new GraphicOccurrence(template, offset, offset, IntervalVisibilityState.ENABLED_VISIBLE);
			if (session.Parameters.Inputing)
				occurrence.ExpandedInputOffset = session.Parameters.FreeConserveSampleStop;
			session.AddOccurrenceToDepository(occurrence);
			DoDepositoryStateChanged(DepositoryChangeState.OccurrenceAdded, occurrence.GlobalType, occurrence, 0);
		}

		/// <summary>Removes the mark from the session's depository.</summary>
		public void RemoveOccurrence(Session session, Occurrence occurrence)
		{
			if (session == null || occurrence == null)
				return;
			if (session.Depository.Occurrences.Remove(occurrence))
			{
				session.RecalculateOffsets();
				DoDepositoryStateChanged(DepositoryChangeState.OccurrenceRemoved, occurrence.GlobalType, occurrence, 0);
			}
		}

		/// <summary>Removes the mark's active cluster, or the whole mark when it has none.</summary>
		public void RemoveClusterOrWholeOccurrence(EEGWindow eegw, Occurrence occurrence)
		{
			Session session = eegw.GetBoundSession();
			if (session == null)
				return;
			if (occurrence.Tail != null && occurrence.Tail.Clustered && occurrence.Tail.Clusters.ActiveCluster != null)
			{
				if (session.Depository.RemoveCluster(occurrence, occurrence.Tail.Clusters.ActiveCluster, true))
					DoDepositoryStateChanged(DepositoryChangeState.OccurrenceChangedClusters, occurrence.GlobalType, occurrence, 0);
			}
			else
				RemoveOccurrence(session, occurrence);
		}

		/// <summary>Splits the mark's active cluster, or the whole mark, at the clicked place.</summary>
		public void SplitClusterOrWholeOccurrence(EEGWindow eegw, GraphicOccurrence occurrence, int ViewX)
		{
			Session session = eegw.GetBoundSession();
			if (session == null)
				return;
			long offset = eegw.mview.ViewXToTic(ViewX);
			bool split;
			if (occurrence.Tail != null && occurrence.Tail.Clustered && occurrence.Tail.Clusters.ActiveCluster != null)
				split = session.Depository.SplitCluster(occurrence, occurrence.Tail.Clusters.ActiveCluster, offset);
			else
				split = session.Depository.SplitOccurrence(occurrence, offset);
			if (split)
				DoDepositoryStateChanged(DepositoryChangeState.OccurrenceGlobalCountChange, occurrence.GlobalType, occurrence, 0);
		}

		/// <summary>Marks the error in the session being recorded, named after its code.</summary>
		public void SetErrorOccurrence(EEG9ErrorCode ErrorCode, int DeviceIndex)
		{
			EEGWindow window = Program.DeviceController.CaptureEegWindow;
			Session session = (window == null) ? null : window.GetBoundSession();
			if (session == null || !session.Parameters.Inputing)
				return;
			long offset = Math.Max(0, session.Input.GetDataRelatedDataSource().TotalExpandedSampleCount - 1);
			GraphicOccurrence occurrence = new GraphicOccurrence(GlobalOccurrenceType.Error, offset, offset, IntervalVisibilityState.ENABLED_VISIBLE);
			occurrence.Text = (DeviceIndex >= 0) ? ErrorManager.FormatErrorCode(ErrorCode) + " [" + DeviceIndex + "]" : ErrorManager.FormatErrorCode(ErrorCode);
			session.AddOccurrenceToDepository(occurrence);
			DoDepositoryStateChanged(DepositoryChangeState.OccurrenceAdded, occurrence.GlobalType, occurrence, 0);
		}

		/// <summary>Tells the form's windows and listeners that the marks of a session changed.</summary>
		public void DoDepositoryStateChanged(DepositoryChangeState State, GlobalOccurrenceType GlobaType, Occurrence TargetOccurrence, int Tag)
		{
			foreach (DocumentWindow window in GetDocumentWindows())
			{
				EEGWindow eegWindow = window as EEGWindow;
				if (eegWindow != null)
					eegWindow.ComplexUpdate(PlotViewUpdateMode.UpdateOccurInUpdate, DashboardUpdateMode.UpdateAll, DerivationsUpdateMode.Empty);
			}
			if (DepositoryStateChanged != null)
				DepositoryStateChanged(State, GlobaType, TargetOccurrence, Tag);
			UpdateSelectors(SelectorScope.Occurrences);
		}

		/// <summary>A plot view changed the marks of its session.</summary>
		public void OnDepositoryStateChanged(object sender, DeposistoryStateChangedEventArgs e)
		{
			if (DepositoryStateChanged != null)
				DepositoryStateChanged(e.State, e.GlobaType, e.TargetOccurrence, e.Tag);
			UpdateSelectors(SelectorScope.Occurrences);
		}

		/// <summary>A plot view asks for a mark of its session to be removed, by index.</summary>
		public void OnOccurrenceRemove(object sender, OccurrenceOperationEventArgs e)
		{
			PlotView view = sender as PlotView;
			Session session = (view == null) ? null : view.BoundSession;
			if (session == null || e.Code != OccurrenceOperationCode.Remove)
				return;
			if (e.OccIndex >= 0 && e.OccIndex < session.Depository.Occurrences.Count)
				RemoveOccurrence(session, session.Depository.Occurrences[e.OccIndex]);
		}
	}
}
