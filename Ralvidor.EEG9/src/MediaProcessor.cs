/*
 * Cuts a session's recorded media segment files down to a set of tick intervals, and settles
 * segment files left on disk as temporary files. The public Split overloads turn occurrence tails
 * into a compacted TickIntervalList. The private Split matches that list against every segment,
 * stores the overlaps in each segment's KeepList, asks the user to confirm, and runs ProcessSplit
 * on a BackgroundTaskLauncherEx. ProcessSplit calls Cut for each piece, which drives the media
 * trimmer; the launcher, trimmer and cancel flag are instance fields shared by these steps. The
 * static validation methods move or repair temporary recordings into their final files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO;

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using MediaLibraryContracts;

using MBoxFlags = Ralvidor.MBoxFlags;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Класс для нарезки файлов с видеосъемкой.
	/// Обрезка всего, что до некоторой точки +
	/// всего, что после некоторой точки.
	/// Вырезание интервалов из файлов.
	/// </summary>
	class MediaProcessor
	{
		#region Перечисления

		/// <summary>
		/// Outcome of a whole split, which GetErrorCode maps to EEG9ErrorCode; TrimmerError has no
		/// case there, so it becomes GeneralError.
		/// </summary>
		private enum MediaProcessResult
		{
			OK = 0,

			SourceIntervalError = 1,
			NoMediaSegments = 2,
			TrimmerError = 3,
			Cancelled = 4
		}

		/// <summary>
		/// Outcome of cutting one piece. ProcessSplit acts only on Ok, Cancelled and Error, so
		/// Collapsed, Absent and ResultTooSmall pieces are skipped silently and produce no new
		/// segment.
		/// </summary>
		private enum MediaSegmentCutResult
		{
			Ok = 0,
			Cancelled = 1,
			Error = 2,

			Collapsed = 3,              // Промежуток схлопнулся в точку
			Absent = 4,                 // Файл съемки отсутствует на диске
			ResultTooSmall = 5
		}

		/// <summary>
		/// How the keep intervals relate to the segments as a whole, chosen in Split from the
		/// counts of kept, partial and untouched overlaps; it selects which confirmation prompt is
		/// shown.
		/// </summary>
		private enum SplitCase
		{
			PartialSplit    = 0,
			PartialKillAndKeep = 1,
			KillAll         = 2,
			KeepAll = 3
		}

		#endregion

		/// <summary>
		/// Instance field read by Cut, so a caller can change it on this object before calling
		/// Split.
		/// </summary>
		public double TimeMinimum = 2000.0;

		#region Операции обрезки видеопотока

		public EEG9ErrorCode Split(Session session, GraphicOccurrence Occ, MediaProcessOperation Operation, Action PreProcessAction)
		{
			// A missing occurrence, or one without a Tail, gives InvalidParameter through
			// SourceIntervalError.
			if(Occ == null) {

				return GetErrorCode(MediaProcessResult.SourceIntervalError);
			}

			if(Occ.Tail == null) {
				return GetErrorCode(MediaProcessResult.SourceIntervalError);
			}

			List<TickInterval> list = new List<TickInterval>();
			// The Tail's expanded start and stop ticks form the single interval; Compact puts it
			// into the list form that the private Split expects.
			list.Add(new TickInterval(Occ.Tail.ExpandedOffsetStart, Occ.Tail.ExpandedOffsetStop));

			TickIntervalList l = new TickIntervalList();
			l.Compact(list);

			return Split(session, l, Operation, PreProcessAction);
		}

		public EEG9ErrorCode Split(Session session, List<Occurrence> OccList,
			MediaProcessOperation Operation,
			Action PreProcessAction)
		{
			if(OccList == null) {

				return GetErrorCode(MediaProcessResult.SourceIntervalError);
			}

			List<TickInterval> list = new List<TickInterval>();

			// The foreach casts each item to GraphicOccurrence and skips items without a Tail, so
			// a list with no usable tails reaches the private Split empty and is rejected there.
			foreach(GraphicOccurrence occ in OccList) {
				if(occ.Tail == null) {
					continue;
				}

				TickInterval ti = new TickInterval(occ.Tail.ExpandedOffsetStart, occ.Tail.ExpandedOffsetStop);
				list.Add(ti);
				Console.WriteLine(ti.ToString());
			}


			// Compact merges the collected intervals into one TickIntervalList before the shared
			// checks run.
			TickIntervalList l = new TickIntervalList();
			l.Compact(list);
			return Split(session, l, Operation, PreProcessAction);
		}


		private EEG9ErrorCode Split(Session session, TickIntervalList _list,
			MediaProcessOperation Operation,
			Action PreProcessAction)
		{
			if(_list == null) {

				return GetErrorCode(MediaProcessResult.SourceIntervalError);
			}

			// Empty lists and a single zero-length interval are rejected before any segment is
			// touched.
			if(_list.Count == 0) {

				return GetErrorCode(MediaProcessResult.SourceIntervalError);
			}

			if((_list.Count == 1) && (_list[0].ExpandedOffsetStart == _list[0].ExpandedOffsetStop)) {

				return GetErrorCode(MediaProcessResult.SourceIntervalError);
			}

			if((session.Depository.MediaInfo == null) || (session.Depository.MediaInfo.Segments == null)
				|| (session.Depository.MediaInfo.Segments.Count == 0)
				) {
				return GetErrorCode(MediaProcessResult.NoMediaSegments);
			}

			// With InvertRange the list is replaced by its complement over the whole recording
			// length, so from here on the list holds the ticks that stay.
			if((Operation & MediaProcessOperation.InvertRange) > 0) {

				_list.Invert(session.Parameters.TotalExpandedSampleCountMax);
			}

			MediaPath MPath = session.GetMediaPath(false, null);
			if(MPath.IsEmpty) {

				return GetErrorCode(MediaProcessResult.SourceIntervalError);
			}

			int allKilled = 0;
			int allKept = 0;
			int partials = 0;

			// Each segment's KeepList is rebuilt from scratch, with every overlap added in list
			// order. The counters tally overlaps, not segments: a segment crossed by two intervals
			// adds 2 to partials, and only a segment with no overlap at all adds to allKilled.
			foreach(MediaSegment seg in session.Depository.MediaInfo.Segments) {

				bool Intersects = false;

				seg.KeepList = null;

				TickInterval seg0 = new TickInterval(seg.ExpandedOffsetStart, seg.ExpandedOffsetStop);

				foreach(TickInterval seg1 in _list) {

					TickInterval interim = null;
					IntervalComposition IC = TickInterval.GetIntervalComposition(seg0, seg1, ref interim);

					if((IC.IsIntersects()) && (interim != null)) {

						if(seg.KeepList == null) {
							seg.KeepList = new List<TickInterval>();
						}

						seg.KeepList.Add(interim);

						// SegmentInsideSourceInterval means the whole segment lies within a keep
						// interval, so it needs no cutting.
						if(IC == IntervalComposition.SegmentInsideSourceInterval) {
							allKept++;
						} else {
							partials++;
						}

						Intersects = true;
					}
				}

				if(!Intersects) {
					allKilled++;
				}
			}

			// Any partial overlap forces PartialSplit. Otherwise allKept 0 with allKilled 3 gives
			// KillAll, allKept 2 with allKilled 0 gives KeepAll, and a mix gives
			// PartialKillAndKeep.
			SplitCase S = SplitCase.PartialSplit;
			if(partials == 0) {

				if((allKept == 0) && (allKilled > 0)) {

					S = SplitCase.KillAll;
				} else if((allKept > 0) && (allKilled == 0)) {

					S = SplitCase.KeepAll;
				} else {
					S = SplitCase.PartialKillAndKeep;
				}

			} else {

				S = SplitCase.PartialSplit;
			}

			switch(S) {
				case SplitCase.PartialSplit:
				case SplitCase.PartialKillAndKeep: {
						if((Operation & MediaProcessOperation.KeepMarkedPeriods) > 0) {

							if(MBox.ShowSplitted(Strings.ErrorMsg_Media_Trimmer_Markers_Ask, SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.BtnSysModal) != DialogResult.Yes) {

								return EEG9ErrorCode.Canceled;
							}
						} else {
							if(MBox.ShowSplitted(Strings.ErrorMsg_Media_Trimmer_Epochs_Ask, SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.BtnSysModal) != DialogResult.Yes) {

								return EEG9ErrorCode.Canceled;
							}
						}

					}
					break;
				case SplitCase.KillAll: {

						// Deleting every segment goes ahead only in KeepMarkedPeriods mode and
						// after the user agrees; in the other mode the user is told and the split
						// stops.
						if((Operation & MediaProcessOperation.KeepMarkedPeriods) > 0) {

							if(MBox.ShowSplitted(Strings.ErrorMsg_Media_Trimmer_Markers_KillAll_Ask, SystemIcons.Warning, MessageBoxButtons.YesNo, MBoxFlags.BtnSysModal) != DialogResult.Yes) {
								return EEG9ErrorCode.Canceled;
							}

						} else {
							MBox.ShowSplitted(Strings.ErrorMsg_Media_Trimmer_Epochs_KillAll_Ask, SystemIcons.Question, MessageBoxButtons.OK, MBoxFlags.BtnSysModal);
							return EEG9ErrorCode.Canceled;
						}

					}
					break;
				case SplitCase.KeepAll: {

						// Nothing would be removed, so the user is informed and Split returns
						// Canceled without touching any file.
						if((Operation & MediaProcessOperation.KeepMarkedPeriods) > 0) {
							MBox.ShowSplitted(Strings.ErrorMsg_Media_Trimmer_Markers_KillNone_Ask, SystemIcons.Information, MessageBoxButtons.OK, MBoxFlags.BtnSysModal);

						} else {
							MBox.ShowSplitted(Strings.ErrorMsg_Media_Trimmer_Epochs_KillNone_Ask, SystemIcons.Question, MessageBoxButtons.OK, MBoxFlags.BtnSysModal);
						}

						return EEG9ErrorCode.Canceled;
					}
			}


			// The trimmer is stored in a field so Cut and OnSplitCancelled can reach it; the
			// finally block clears it once the task ends.
			trimmer = MediaCore.GetMediaTrimmer();
			if(trimmer == null) {

				return GetErrorCode(MediaProcessResult.TrimmerError);
			}

			// Runs only after the user has confirmed and a trimmer was obtained, just before the
			// background work starts.
			if(PreProcessAction != null) {
				PreProcessAction();

			}

			// Stays TrimmerError if the task could not be set, so a failed launch reports
			// GeneralError.
			MediaProcessResult FinalResult = MediaProcessResult.TrimmerError;

			try {

				ProgressOptions Options = ProgressOptions.EnabledCancelButton
					| ProgressOptions.EnabledNumberProgress
					| ProgressOptions.ShowTimeLeft
					| ProgressOptions.ShowOperationElapsedTime;

				launcher = new BackgroundTaskLauncherEx();

				// Reset before the task starts, so a cancel from an earlier split does not stop
				// this one.
				SplitCancelled = false;

				// One step per whole kept segment and per cut piece, plus one for the final
				// clean-up; for example, 2 kept and 3 partial overlaps give 6.
				int MaxProgress = partials + allKept + 1;

				launcher.EventProgressMeterCancelled += OnSplitCancelled;

				launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Reset, MaxProgress);

				//  Полосу с большим значением ставим в режим маркии.
				launcher.LaunchProgressMeterCommand(ProgressMeterCommand.ResetMarquee, 0);


				// FinalResult is captured by the lambda and converted to an error code after
				// EndTask.
				bool TaskSet = launcher.SetTask(()=> {

					launcher.UpdateCulture();
					FinalResult = ProcessSplit(session, MPath);
				});

				if(TaskSet) {

					launcher.BeginTask(Options, Strings.Processing_Progress_MediaSplit_Title);
					launcher.EndTask();
				}

			} finally {

				// Runs even if the task throws, so the cancel handler is detached and the trimmer
				// field cleared.
				launcher.EventProgressMeterCancelled -= OnSplitCancelled;
				trimmer = null;

			}

			return GetErrorCode(FinalResult);

		}

		private bool SplitCancelled;

		/// <summary>
		/// Raised by the launcher's cancel button. The flag is polled by ProcessSplit and Cut, and
		/// OnCancel asks a running trim to stop.
		/// </summary>
		private void OnSplitCancelled(object sender, EventArgs e)
		{
			SplitCancelled = true;
			if(trimmer != null) {

				trimmer.OnCancel();
			}
		}

		BackgroundTaskLauncherEx launcher;
		IMediaTrimer trimmer;

		/// <summary>
		/// Runs on the launcher task. New pieces go into MediaSegItems and their files into
		/// MediaSegmentAppliedNames, while source files to drop go into MediaSegmentTempNames. The
		/// segment list and disk change only at the end: on OK the sources are deleted and the new
		/// list is installed, otherwise the new files are deleted and the sources stay.
		/// </summary>
		private MediaProcessResult ProcessSplit(Session session, MediaPath MPath)
		{
			launcher.LaunchProgressMeterCommand(ProgressMeterCommand.OperationApplied, 0);

			double Freq = session.Parameters.MasterSamplingFrequency;

			List<string> MediaSegmentAppliedNames = new List<string>();
			List<string> MediaSegmentTempNames = new List<string>();

			List<MediaSegment> MediaSegItems = new List<MediaSegment>();

			MediaProcessResult Result = MediaProcessResult.OK;

			foreach(MediaSegment ms in session.Depository.MediaInfo.Segments) {

				// A null KeepList means the segment overlapped nothing, so only its file is queued
				// for deletion.
				if(ms.KeepList != null) {

					bool s = true;

					// A single keep interval equal to the segment's own bounds means the segment
					// survives unchanged and keeps its file.
					if(ms.KeepList.Count == 1) {
						TickInterval kp1 = ms.KeepList[0];
						if((kp1.Start == ms.ExpandedOffsetStart) && (kp1.Stop == ms.ExpandedOffsetStop)) {

							MediaSegItems.Add(ms);
							launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Advance, 0);
							s = false;
						}
					}


					if(s) {

						int spawnedindex = 0;

						// Pieces are cut from the last keep interval to the first. LastStart holds
						// the start of the piece just produced, and each earlier interval is
						// clamped to it so pieces never overlap; for example, if the later piece
						// came back starting at 5000, an interval 4000..5200 becomes 4000..5000.
						long LastStart = Int64.MaxValue;

						//  Files need to store.
						for(int i = ms.KeepList.Count - 1; i >= 0; i--) {
							TickInterval interim = ms.KeepList[i];

							if(interim.Start > LastStart) {
								interim.Start = LastStart;
							}

							if(interim.Stop > LastStart) {
								interim.Stop = LastStart;
							}


							MediaSegment Spawned = null;
							MediaSegmentCutResult CutResult = Cut(MPath, Freq, ms, interim, spawnedindex++, ref Spawned);

							if(CutResult == MediaSegmentCutResult.Ok) {
								MediaSegItems.Add(Spawned);
								MediaSegmentAppliedNames.Add(Spawned.CompactFileName);
								LastStart = Spawned.ExpandedOffsetStart;

							} else if(CutResult == MediaSegmentCutResult.Cancelled) {

								// A piece finished during cancellation is listed only for
								// deletion, so the rollback below removes its file.
								MediaSegmentAppliedNames.Add(Spawned.CompactFileName);

							} else if(CutResult == MediaSegmentCutResult.Error) {
								// One trimmer error stops this segment and, through the check
								// below, the whole loop, which leads to the rollback.
								Result = MediaProcessResult.TrimmerError;
								break;
							}
						}

						if(Result != MediaProcessResult.OK) {

							break;
						}

						// The source file of a cut segment is deleted only if the whole split
						// succeeds.
						MediaSegmentTempNames.Add(ms.CompactFileName);

					} //  Сегмент с ограниченным KeepList
				} else {

					MediaSegmentTempNames.Add(ms.CompactFileName);
				}


				// Cancellation is checked once per segment, after its pieces are done.
				if(SplitCancelled) {
					Result = MediaProcessResult.Cancelled;
					break;
				}
			}  //  foreach(MediaSegment)


			MediaPath MPath2 = MPath;

			// Success path: delete the replaced source files, install the new segment list, then
			// refresh the tracks and session offsets from it.
			if(Result == MediaProcessResult.OK && MediaSegItems != null) {

				launcher.LaunchProgressMeterCommand(ProgressMeterCommand.OperationCleanUp, Strings.Processing_Progress_MediaCleanUp_Title);

				foreach(string fi in MediaSegmentTempNames) {

					MPath2.CompactFileName = fi;
					CommonProc.RemoveFile(MPath2.FullFileName, 1000, true);
				}

				session.Depository.MediaInfo.Segments = MediaSegItems;
				session.Depository.UpdateMediaTracks(false, false);

				session.RecalculateOffsets();

				launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Advance, 0);

			} else {

				// Failure or cancel: only newly written pieces are deleted, and the original
				// segments and files are left as they were.
				foreach(string fi in MediaSegmentAppliedNames) {

					MPath2.CompactFileName = fi;
					CommonProc.RemoveFile(MPath2.FullFileName, 1000, true);
				}
			}

			return Result;
		}

		private EEG9ErrorCode GetErrorCode(MediaProcessResult Result)
		{
			switch(Result) {
				case MediaProcessResult.OK: {
						return EEG9ErrorCode.OK;
					}
				case MediaProcessResult.Cancelled: {

						return EEG9ErrorCode.Canceled;
					}
				case MediaProcessResult.SourceIntervalError: {

						return EEG9ErrorCode.InvalidParameter;
					}
				case MediaProcessResult.NoMediaSegments: {

						return EEG9ErrorCode.FileLoadError;
					}
			}

			return EEG9ErrorCode.GeneralError;
		}

		/// <summary>
		/// Writes one piece of a segment's file to a new file and returns a cloned segment for it
		/// through DestinationSegment. Ticks are converted to seconds relative to the segment
		/// start: start 10000 with interval 12500..20000 at 500 Hz gives ts 5 and tp 20. The
		/// trimmer may move ts and tp, and the ticks are rebuilt from them: FloorDown(5 × 500) +
		/// 10000 = 12500.
		/// </summary>
		private MediaSegmentCutResult Cut(MediaPath Source, double SamplingFrequency,
			MediaSegment SourceSegment, TickInterval Interval, int Index, ref MediaSegment DestinationSegment)
		{
			// Clamping in ProcessSplit can shrink an interval to nothing, which is reported as
			// Collapsed without touching any file.
			if(Interval.Stop <= Interval.Start) {
				return MediaSegmentCutResult.Collapsed;
			}

			Source.CompactFileName = SourceSegment.CompactFileName;
			if(!Source.IsValid) {
				return MediaSegmentCutResult.Error;
			}

			if(!File.Exists(Source.FullFileName)) {
				return MediaSegmentCutResult.Absent;
			}

			MediaPath DestPath = Source.GenerateSpawnedFileName(false);

			if(!DestPath.IsValid) {
				return MediaSegmentCutResult.Error;
			}

			// DestinationSegment is set before trimming, so the caller receives it even for
			// results that are later treated as failures.
			DestinationSegment = SourceSegment.Clone() as MediaSegment;

			DestinationSegment.ExpandedOffsetStart = Interval.Start;
			DestinationSegment.ExpandedOffsetStop = Interval.Stop;
			DestinationSegment.CompactFileName = DestPath.CompactFileName;

			long InitialTickEon0 = SourceSegment.ExpandedOffsetStart;

			double ts = (Interval.Start - InitialTickEon0) / SamplingFrequency;
			double tp = (Interval.Stop - InitialTickEon0) / SamplingFrequency;

			string FileName = string.Format(Strings.Processing_Progress_MediaSplitFile_Title, SourceSegment.CompactFileName);

			launcher.LaunchProgressMeterCommand(ProgressMeterCommand.OperationDetail, FileName);
			int Result2 = trimmer.Trim(Source.FullFileName, DestPath.FullFileName, ref ts, ref tp);

			// A return of -2 is treated as failure: the partial output is deleted and Error stops
			// the split.
			if(Result2 == -2) {

				CommonProc.RemoveFile(DestPath.FullFileName, 1000, true);
				return MediaSegmentCutResult.Error;
			}

			launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Advance, 0);


			// TimeMinimum is in milliseconds, so the default 2000 rejects pieces shorter than 2 s.
			// The file that was already written is removed, not registered as a segment.
			if(tp - ts < TimeMinimum / 1000.0) {

				CommonProc.RemoveFile(DestPath.FullFileName, 1000, true);
				return MediaSegmentCutResult.ResultTooSmall; 
			}

			DestinationSegment.ExpandedOffsetStart = CommonProc.FloorDown(ts * SamplingFrequency) + InitialTickEon0;
			DestinationSegment.ExpandedOffsetStop = CommonProc.FloorDown(tp * SamplingFrequency) + InitialTickEon0;

			// The trimmed output is moved to another name generated from it, and the segment
			// records that name.
			MediaPath TempPath = DestPath.GenerateSpawnedFileName(false);

			CommonProc.MoveFile(DestPath.FullFileName, TempPath.FullFileName, 1000, true);

			DestinationSegment.CompactFileName = TempPath.CompactFileName;

			// On cancel the piece is complete on disk but reported as Cancelled, so ProcessSplit
			// deletes it.
			if(SplitCancelled) {
				return MediaSegmentCutResult.Cancelled;
			}


			return MediaSegmentCutResult.Ok;
		}
		#endregion


		#region Ремонт видеофайлов.
		/// <summary>
		/// Runs the MkvMerge command from SourceFileName into DestinationFileName and returns true
		/// only for exit code 0. The result arrives through the Completed event, so this call
		/// blocks and pumps UI messages until the handler replaces ResultCode's initial value.
		/// </summary>
		public bool Repair(string SourceFileName, string DestinationFileName)
		{
			int ResultCode;

			repairer = MediaCore.GetMediaProcessor();
			if(repairer == null) {
				return false;
			}

			MkvMergeResult MergeResult = null;

			try {

				if(String.IsNullOrWhiteSpace(SourceFileName)) {
					return false;
				}

				if(String.IsNullOrWhiteSpace(DestinationFileName)) {
					return false;
				}

				if(!File.Exists(SourceFileName)) {
					return false;
				}

				repairer.Init(MediaCore.MediaLibraryPath);

				ResultCode = 9999;
				// The handler runs when the merge ends, and the exit code it stores also ends the
				// wait loop below.
				repairer.Completed += (mResult) => {

					MergeResult = mResult as MkvMergeResult;
					ResultCode = MergeResult.ExitCode;
				};

				repairer.Start(MediaProcessorCommand.MkvMerge, SourceFileName, DestinationFileName);

				// DoEvents keeps the UI responsive during the wait; the loop ends only when
				// Completed sets ResultCode.
				while(ResultCode == 9999) {
					Thread.Sleep(1);
					Application.DoEvents();
				}

			} finally {
				repairer = null;
			}

			if(MergeResult != null) {
				return MergeResult.ExitCode == 0;
			}

			return false;
		}


		public bool Repair2(string SourceFileName, string DestinationFileName)
		{
			return true;
		}

		private IMediaProcessor repairer;

		#endregion

		#region Проверка файлов на диске.
		/// <summary>
		/// Settles one segment whose recording may still sit in a temporary file, returning false
		/// when the segment should be dropped. Segments without a temporary name, or not in
		/// Temporary or Absent state, pass unchanged. If a final file of equal length exists, the
		/// temporary file is a duplicate and is deleted; otherwise the temporary file is repaired
		/// or moved into place.
		/// </summary>
		public static bool ValidateMediaSegmentFile(Session session, MediaSegment seg, bool RepairMode, bool KeepNonRepaired, MediaProcessor mp)
		{
			if(String.IsNullOrEmpty(seg.CompactTemporaryFileName__)) {
				return true;
			}

			if(!((seg.RecState == SegmentRecordState.Temporary) || (seg.RecState == SegmentRecordState.Absent))) {
				return true;
			}

			bool Have = true;

			MediaPath TempPath = session.GetMediaPath(false, "nope.tmp");
			MediaPath TempPath2 = TempPath;
			MediaPath FinalPath = TempPath;

			// A temporary name with a root is a full path and is parsed as is; one without is
			// taken as a name inside the session's media path.
			string Drive = Path.GetPathRoot(seg.CompactTemporaryFileName__);

			if(String.IsNullOrEmpty(Drive)) {
				TempPath2.CompactFileName = seg.CompactTemporaryFileName__;

			} else {

				TempPath2 = MediaPath.Parse(seg.CompactTemporaryFileName__);
			}

			FinalPath.CompactFileName = seg.CompactFileName;
			bool Invalid = false;
			bool NeedMove = true;

			// Invalid stays false when the temporary file is missing, so only the temporary fields
			// are cleared below.
			if(TempPath2.IsValid) {
				if(File.Exists(TempPath2.FullFileName)) {

					if(FinalPath.IsValid) {
						if(File.Exists(FinalPath.FullFileName)) {

							FileInfo fi = new FileInfo(TempPath2.FullFileName);
							FileInfo fi2 = new FileInfo(FinalPath.FullFileName);

							if(fi.Length != fi2.Length) {
								Invalid = true;

							} else {
								CommonProc.RemoveFile(TempPath2.FullFileName, 5000, true);
							}

						} else {
							Invalid = true;
						}
					} else {
						Invalid = true;
					}
				}
			}

			if(Invalid) {

				// If the final file exists, or the final path is not valid, a new final name with
				// '.re' before the extension is generated, so an existing file is not overwritten.
				bool AlreadyMovedInStorage = true;
				if(FinalPath.IsValid) {
					if(!File.Exists(FinalPath.FullFileName)) {
						AlreadyMovedInStorage = false;
					}
				}

				if(AlreadyMovedInStorage) {

					FinalPath.GenerateFileName(seg.MediaType.GetPrefix(), seg.TrackID, seg.GetCompactTime(),
						".re" + seg.MediaType.GetExtention(), TempPath2.CompactFileName);

					seg.CompactFileName = FinalPath.CompactFileName;
				}

				bool MoveResult = false;

				// RepairMode rewrites the file through MkvMerge; otherwise it is only moved.
				if(RepairMode && mp != null) {
					MoveResult = mp.Repair(TempPath2.FullFileName, FinalPath.FullFileName);

				} else {
					MoveResult = CommonProc.MoveFile(TempPath2.FullFileName, FinalPath.FullFileName, 10000, false);
				}

				bool Ok = false;

				if(MoveResult && File.Exists(FinalPath.FullFileName)) {

					seg.CompactFileName = FinalPath.CompactFileName;

					long EonComp = session.Parameters.SecondsToTicks(Config.Data.MediaPar.SignificantVideoLengthSeconds);

					//  Коррекция длины сегмента.
					if(seg.ExpandedOffsetLength > session.Parameters.TotalExpandedSampleCountMax) {

						// A stored length beyond the recording's total is replaced by the file's
						// own duration. TimeLength is divided by 1000 before SecondsToTicks, so it
						// is taken as milliseconds, and 1000 ticks is used when it reads 0.
						MediaPlaybackController cntrl = new MediaPlaybackController(null, FinalPath.FullFileName, 0, null);
						cntrl.StartMediaTransmission();
						double Length = cntrl.TimeLength;

						long Len2 = 1000;
						if(Length != 0) {
							Len2 = session.Parameters.SecondsToTicks(Length / 1000.0);
						}
						cntrl.StopMediaTransmission(true);

						seg.ExpandedOffsetLength = Len2;
					}

					// Here Ok marks the segment for removal: a file shorter than
					// SignificantVideoLengthSeconds, like a segment whose start is not before its
					// stop, is deleted and Have becomes false.
					if(seg.ExpandedOffsetLength < EonComp) {


						Ok = true;
					}
				} else if(MoveResult == false) {

					// With KeepNonRepaired, a failed repair or move leaves the temporary file and
					// the segment's temporary fields in place.
					if(KeepNonRepaired) {
						NeedMove = false;
					}
				}

				if(seg.ExpandedOffsetStart >= seg.ExpandedOffsetStop) {
					Ok = true;
				}

				if(Ok) {

					CommonProc.RemoveFile(FinalPath.FullFileName, 5000, true);

					Have = false;
				}
			}

			// In all other cases the temporary file is deleted if it is still present, and the
			// segment stops referring to it.
			if(NeedMove && TempPath2.IsValid) {

				if(File.Exists(TempPath2.FullFileName)) {
					CommonProc.RemoveFile(TempPath2.FullFileName, 5000, true);
				}

				seg.TempMediaPath = MediaPath.Empty;
				seg.CompactTemporaryFileName__ = null;
			}

			return Have;
		}

		/// <summary>
		/// Validates every segment of a session under MediaSegmentLocker, removes the segments that
		/// ValidateMediaSegmentFile rejects, then rewrites all headers.
		/// </summary>
		public static void ValidateMediaSegmentFiles(Session session, bool RepairMode, bool KeepNonRepaired)
		{
			if(session == null) {
				return;
			}

			if(session.Depository == null) {
				return;
			}

			if(session.Depository.MediaInfo == null) {
				return;
			}

			if(!session.Depository.MediaSegmentsPresent) {
				return;
			}

			// Without a master frequency, the lowest data source frequency below 10000 is used, or
			// 125 when there is none; for example, sources at 500 and 250 give 250.
			if(session.Parameters.MasterSamplingFrequency == 0) {

				session.Parameters.MasterSamplingFrequency = 125;

				int MasterFrequency = 10000;

				foreach(DataSource ds in session.Input.DataSources) {
					if(MasterFrequency > ds.SamplingFrequency) {
						MasterFrequency = ds.SamplingFrequency;
					}
				}

				if(MasterFrequency == 10000) {
					MasterFrequency = 125;
				}

				session.Parameters.MasterSamplingFrequency = MasterFrequency;
			}


			List<MediaSegment> _List2 = new List<MediaSegment>();

			// One MediaProcessor serves all Repair calls of this pass.
			MediaProcessor Proc = new MediaProcessor();

			lock(session.Depository.MediaSegmentLocker)
			{

				foreach(MediaSegment seg in session.Depository.MediaInfo.Segments) {

					bool Have = ValidateMediaSegmentFile(session, seg, RepairMode, KeepNonRepaired, Proc);

					if(!Have) {
						_List2.Add(seg);
					}
				}

				// Removal waits until the enumeration above has finished, because removing inside
				// that foreach would change the list being enumerated.
				foreach(MediaSegment seg in _List2) {

					session.Depository.RemoveMediaSegment(seg);
				}

				session.ParentDoc.WriteAllHeaders(true);
			}

		}
		#endregion
	}
}
