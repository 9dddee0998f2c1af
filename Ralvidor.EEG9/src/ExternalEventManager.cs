/*
 * Keeps a session's external-event occurrence current, either by running full detection or by
 * adding clusters live while the device captures. Launch runs the ExternalEventOccurrenceDetector
 * over the whole session through the window's process manager and refreshes the views when it
 * succeeds. CheckExternalEventsOccurrence decides whether Launch should run. During capture,
 * StartExternalEventCluster and StopExternalEventCluster share static state: the tick threshold
 * set by Reset and the index of the last reported cluster. Until Reset runs with a session, the
 * threshold stays 0.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
	static class ExternalEventManager
	{
		/// <summary>
		/// Start offsets from the latest StartExternalEventCluster call. They are stored even when
		/// that call later returns early.
		/// </summary>
		static long ExpandedOffsetStart = 0;
		static long ExpandedInputOffsetStart = 0;
		/// <summary>
		/// Connection gap in ticks, passed to cluster creation.
		/// </summary>
		static int ConnectionTicksThreshold = 0;
		/// <summary>
		/// Cluster index last reported by StartExternalEventCluster, and the cluster
		/// StopExternalEventCluster writes into; -1 until one is reported.
		/// </summary>
		static int LastClusterIndex = -1;

		public static bool Launch(EEGWindow eegwindow)
		{
			Session session = eegwindow.GetBoundSession();
			ExternalEventOccurrenceDetector grd = new ExternalEventOccurrenceDetector(session, Config.Data.ProcCalcPar.ExtEventPar);
			ProcessTickInterval ivl = session.GetProcessIntervalForEntire(true);
			DataProcessManager procm = eegwindow.ProcessMan;
			// The detector and interval are already built, but nothing runs and false is returned
			// while another process is in progress.
			if (procm.IsRunning)
				return false;
			procm.Title = Strings.Processing_Progress_ExternalEvents_Title;
			const ProgressOptions optmask = ProgressOptions.ProgressRemaining | ScriptExecutor.Optmask;
			procm.Launch(grd, session, ivl, CommonData.IntervalMode.Complete, optmask);
			// Only on success are offsets recalculated, views refreshed and listeners told the
			// occurrence content changed.
			if (procm.ResultErrorCode == EEG9ErrorCode.Success)
			{
				session.RecalculateOffsets();
				const PlotViewUpdateMode plotmask = PlotViewUpdateMode.CoordinatesChanged | PlotViewUpdateMode.SourcesUpdate;
				const DashboardUpdateMode dascmask = DashboardUpdateMode.All;
				eegwindow.ComplexUpdate(plotmask, dascmask);
				GraphicOccurrence occ = session.Depository.ExternalEventsOccurrence;
				if (occ != null)
					FireDepositoryChanged(eegwindow, occ, DepositoryChangeState.ContentChanged);
				return true;
			}
			return false;
		}

		public static void CheckExternalEventsOccurrence(EEGWindow eegwindow, bool Forced)
		{
			if (eegwindow == null)
				return;

			Session session = eegwindow.GetBoundSession();
			if (session == null)
				return;

			GraphicOccurrence occ = session.Depository.ExternalEventsOccurrence;
			if (occ == null)
				occ = session.Depository.GetFirstOccurrence(GlobalOccurrenceType.ExternalEvent, true);

			// Launch goes ahead when there is no occurrence or its status is Success; any other
			// status blocks it unless Forced.
			bool CanLaunch = true;
			if (occ != null && occ.Status != OccurrenceStatus.Success)
				CanLaunch = false;

			if (Forced)
				CanLaunch = true;

			if (CanLaunch)
				Launch(eegwindow);
		}

		public static void Reset(Session session)
		{
			LastClusterIndex = -1;
			ExpandedOffsetStart = 0;
			ExpandedInputOffsetStart = 0;
			ConnectionTicksThreshold = 0;
			// Milliseconds become ticks: 250 Hz and 500 ms give 250 * 500 / 1000 = 125 before
			// CommonProc.FloorDown.
			if (session != null)
				ConnectionTicksThreshold = CommonProc.FloorDown((float)session.Parameters.MasterSamplingFrequency * (float)Config.Data.ProcCalcPar.ExtEventPar.ConnectionMillisecondsThreshold / 1000.0f);
		}

		public static void StartExternalEventCluster(long ExpandedOffsetStart_, long ExpandedInputOffsetStart_, bool ConcatenationEnabled)
		{
			if (!Program.DeviceController.IsBusy)
				return;

			ExpandedOffsetStart = ExpandedOffsetStart_;
			ExpandedInputOffsetStart = ExpandedInputOffsetStart_;

			EEGWindow eegwindow = Program.DeviceController.CaptureEegWindow;
			if (eegwindow == null)
				return;

			Session session = eegwindow.GetBoundSession();
			if (session == null)
				return;

			// Apnoea-test exams get no live clusters.
			if (session.Parameters.ExamMode == CommonData.ExamMode.ApnoeTest)
				return;

			GraphicOccurrence occ = session.Depository.ExternalEventsOccurrence;
			if (occ == null)
				occ = session.Depository.GetFirstOccurrence(GlobalOccurrenceType.ExternalEvent, true);

			// OccurrenceAdded is added to DataChanged only when the occurrence is created here.
			DepositoryChangeState state = DepositoryChangeState.DataChanged;

			if (occ == null)
			{
				occ = ExternalEventOccurrenceDetector.CreateExernalEventOccurrence();
				session.Depository.Occurrences.Add(occ);
				session.Depository.ExternalEventsOccurrence = occ;
				state |= DepositoryChangeState.OccurrenceAdded;
			}
			// The start offsets are passed as both start and stop, so the cluster has no length
			// until StopExternalEventCluster sets its stop offsets.
			int ClusterIndex = ExternalEventOccurrenceDetector.CreateExternalEventCluster(occ, ExpandedOffsetStart, ExpandedOffsetStart, ExpandedInputOffsetStart, ExpandedInputOffsetStart, ConnectionTicksThreshold, ConcatenationEnabled);
			// When the detector returns the same index as before, no notification is sent.
			if (ClusterIndex != LastClusterIndex)
			{
				FireDepositoryChanged(eegwindow, occ, state, ClusterIndex);
				LastClusterIndex = ClusterIndex;
			}
		}
		public static void StopExternalEventCluster(long ExpandedOffsetStop_, long ExpandedInputOffsetStop_)
		{
			if (!Program.DeviceController.IsBusy)
				return;

			EEGWindow eegwindow = Program.DeviceController.CaptureEegWindow;
			if (eegwindow == null)
				return;

			Session session = eegwindow.GetBoundSession();
			if (session == null)
				return;

			if (session.Parameters.ExamMode == CommonData.ExamMode.ApnoeTest)
				return;

			GraphicOccurrence occ = session.Depository.ExternalEventsOccurrence;
			// Only the cached occurrence is used here; there is no fallback lookup as in Start.
			if (occ == null)
				return;

			TailCluster clr = occ.Tail.Clusters.GetItem(LastClusterIndex);
			// When GetItem returns null, nothing changes.
			if (clr != null)
			{
				clr.ExpandedOffsetStop = ExpandedOffsetStop_;
				clr.ExpandedInputOffsetStop = ExpandedInputOffsetStop_;
			}
		}

		static void FireDepositoryChanged(EEGWindow eegwindow, Occurrence occ, DepositoryChangeState state, int ClusterIndex = -1)
		{
			// Without an mview, no notification is sent.
			if (eegwindow.mview != null)
				eegwindow.mview.FireDepositoryStateChanged(state, GlobalOccurrenceType.ExternalEvent, occ, ClusterIndex);
		}

	}
}
