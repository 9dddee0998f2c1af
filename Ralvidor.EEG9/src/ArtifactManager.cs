/*
 * Starts artifact marking, automatic artifact detection and ICA filtering for the session bound to
 * an EEG window, and reports the results. Manual marking adds one artifact occurrence spanning the
 * defined artifact interval. Automatic detection and ICA both run through the window's
 * DataProcessManager and refuse to start while it is already running. ProcessErrors reads the
 * manager's error code and the ArtifactCalculator's counters after automatic detection. LaunchICA
 * applies the computed spatial filter, positions a filter-zone occurrence and scrolls the view.
 */
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
	internal static class ArtifactManager
	{
		/// <summary>
		/// Returns false without touching ArtOcc when there is no window, no bound session or no
		/// defined artifact interval; on success the new occurrence is both added to the depository
		/// and returned through ArtOcc.
		/// </summary>
		internal static bool LaunchManualMark(EEGWindow eegwindow, ref GraphicOccurrence ArtOcc)
		{
			if (eegwindow == null)
			{
				return false;
			}
			Session boundSession = eegwindow.GetBoundSession();
			if (boundSession == null)
			{
				return false;
			}
			ProcessTickInterval processIntervalForMarkers = boundSession.GetProcessIntervalForMarkers();
			if (processIntervalForMarkers.GetIntervalState(IntervalMode.Artifacts) != ProcessIntervalState.Defined)
			{
				return false;
			}
			// Start and stop are read as values further down, relying on the Defined check above.
			long? start = processIntervalForMarkers.GetStart(IntervalMode.Artifacts);
			long? stop = processIntervalForMarkers.GetStop(IntervalMode.Artifacts);
			IntervalVisibilityState intervalVisibilityState = IntervalVisibilityState.IsFixed | IntervalVisibilityState.IsSpecable;
			// The configuration switch adds the Invisible flag to the fixed, specable state.
			if (Config.Data.ProcCalcPar.ArtDetect.Сollapse_Manual)
			{
				intervalVisibilityState |= IntervalVisibilityState.Invisible;
			}
			// Both interval bounds go through GetExpandedOffset of the exclude-interval list
			// before being used as occurrence positions.
			long startOffset = boundSession.Depository.ExcludeIntervalList.GetExpandedOffset(start.Value, false);
			long stopOffset = boundSession.Depository.ExcludeIntervalList.GetExpandedOffset(stop.Value, false);
			OccurrenceTemplate serviceItem = Program.OccurrenceTemplateList.GetServiceItem("art_02", true, true, true);
			serviceItem.Text = "";
			GraphicOccurrence graphicOccurrence = new GraphicOccurrence(serviceItem, startOffset, stopOffset, intervalVisibilityState);
			// Name and Text are both set to the same artifact string, while the template text was
			// cleared just before.
			graphicOccurrence.Text = (graphicOccurrence.Name = CommonStrings.Artifact);
			graphicOccurrence.LinkMode = LabelLinkMode.Left | LabelLinkMode.Right;
			boundSession.AddOccurrenceToDepository(graphicOccurrence);
			ArtOcc = graphicOccurrence;
			return true;
		}

		/// <summary>
		/// Detection covers the whole session interval in Full mode, not the marker interval used
		/// by manual marking.
		/// </summary>
		internal static bool LaunchAutoMark(EEGWindow eegwindow)
		{
			if (eegwindow == null)
			{
				return false;
			}
			Session boundSession = eegwindow.GetBoundSession();
			if (boundSession == null)
			{
				return false;
			}
			ArtifactCalculator artifactCalculator = new ArtifactCalculator(boundSession, Config.Data.ProcCalcPar.ArtDetect);
			artifactCalculator.OccurrenceTemplate = Program.OccurrenceTemplateList.GetServiceItem("art_02", true, true, true);
			ProcessTickInterval processIntervalForEntire = boundSession.GetProcessIntervalForEntire();
			DataProcessManager processMan = eegwindow.ProcessMan;
			// The calculator is built before this check, but nothing is launched if another
			// process is still running.
			if (processMan.IsRunning)
			{
				return false;
			}
			processMan.Title = Strings.Processing_Progress_Artifacts_Title;
			ProgressOptions options = ProgressOptions.AllowPause | ProgressOptions.FromStart | ProgressOptions.StayOnTop | ProgressOptions.WriteMax | ProgressOptions.WriteStage;
			processMan.Launch(artifactCalculator, boundSession, processIntervalForEntire, IntervalMode.Full, options, null);
			return true;
		}

		internal static bool ProcessErrors(EEGWindow eegwindow)
		{
			if (eegwindow == null)
			{
				return false;
			}
			DataProcessManager processMan = eegwindow.ProcessMan;
			if (processMan.IsRunning)
			{
				return false;
			}
			// Detection counters are read from the manager's current processor, so this is meant
			// to follow an automatic detection run.
			ArtifactCalculator artifactCalculator = processMan.Processor as ArtifactCalculator;
			if (processMan.ResultErrorCode != 0)
			{
				// An error code equal to UserExitAccepted still returns false, but without passing
				// anything to ErrorManager.
				if (processMan.ResultErrorCode != EEG9ErrorCode.UserExitAccepted)
				{
					ErrorManager.ProcessError(processMan.ResultErrorCode, processMan.ResultErrorMessage, null);
				}
				return false;
			}
			string details = string.Format(Strings.Processing_Artifacts_Result_Details, artifactCalculator.DetectedCount, artifactCalculator.NewCount, artifactCalculator.CurrentCount, artifactCalculator.RemovedCount);
			string result = null;
			// No new artifacts shows the None message, e.g. DetectedCount 5 with NewCount 0; the
			// OK message is used only when both counts are nonzero.
			result = ((artifactCalculator.DetectedCount != 0) ? ((artifactCalculator.NewCount != 0) ? string.Format(Strings.Processing_Artifacts_Result_OK, artifactCalculator.NewCount) : Strings.Processing_Artifacts_Result_None) : Strings.Processing_Artifacts_Result_None);
			// The title, result line and details are joined with pipes and handed to
			// MBox.ShowSplitted.
			string text = string.Format("|{0}|{1}|{2}", Strings.Processing_Artifacts_Result_Title, result, details);
			MBox.ShowSplitted(text, SystemIcons.Information);
			return true;
		}

		public static bool LaunchICA(EEGWindow eegwindow, ref ICAModeDescription ICADesc)
		{
			ICADesc = null;
			Session boundSession = eegwindow.GetBoundSession();
			if (boundSession == null)
			{
				return false;
			}
			SpacialFilter spacialFilter = null;
			DataProcessManager processMan = eegwindow.ProcessMan;
			ProcessTickInterval processIntervalForMarkers = boundSession.GetProcessIntervalForMarkers();
			IcaParameters icaCalc = Config.Data.ProcCalcPar.IcaCalc;
			IcaCalculator icaCalculator = new IcaCalculator(boundSession, icaCalc);
			if (processMan.IsRunning)
			{
				return false;
			}
			processMan.Title = Strings.Processing_Progress_ICA_Title;
			ProgressOptions options = ProgressOptions.AllowPause | ProgressOptions.StayOnTop | ProgressOptions.UseFixedCancel;
			processMan.Launch(icaCalculator, boundSession, processIntervalForMarkers, IntervalMode.Full, options, null);
			spacialFilter = icaCalculator.Filter;
			// A filter that fails validation against the input channel count is dropped and
			// replaced by an error code, which makes every later success block skip.
			if (spacialFilter != null && !spacialFilter.Validate(boundSession.Input.Channels.Count))
			{
				processMan.ResultErrorCode = EEG9ErrorCode.CannotIncorrectICAMatrix;
				spacialFilter = null;
			}
			if (processMan.ResultErrorCode == 0)
			{
				GraphicOccurrence graphicOccurrence = null;
				// The first occurrence whose GlobalType equals 16384 is reused; only if none
				// exists is a new one made from the filterzone template.
				foreach (Occurrence occurrence in boundSession.Depository.Occurrences)
				{
					if ((int)occurrence.GlobalType == 16384)
					{
						graphicOccurrence = (occurrence as GraphicOccurrence);
						break;
					}
				}
				if (graphicOccurrence == null)
				{
					OccurrenceTemplate serviceItem = Program.OccurrenceTemplateList.GetServiceItem("filterzone", true, true, true);
					graphicOccurrence = new GraphicOccurrence(serviceItem);
					boundSession.AddOccurrenceToDepository(graphicOccurrence);
				}
				long? start = processIntervalForMarkers.GetStart(IntervalMode.Full);
				long? stop = processIntervalForMarkers.GetStop(IntervalMode.Full);
				// The label is expanded and given a tail only when both bounds of the marker
				// interval exist.
				if (start.HasValue && stop.HasValue)
				{
					graphicOccurrence.Status = OccurrenceStatus.LabelExpanded;
					graphicOccurrence.ExpandedOffset = start.Value;
					graphicOccurrence.LinkMode = LabelLinkMode.Left;
					graphicOccurrence.Tail = new OccurrenceTail(start.Value, stop.Value);
				}
				if (graphicOccurrence != null)
				{
					// The view is scrolled to the collapsed form of the occurrence's expanded
					// offset.
					long collapsedOffset = boundSession.Depository.ExcludeIntervalList.GetCollapsedOffset(graphicOccurrence.ExpandedOffset);
					ViewOperationEx operation = ViewOperationEx.ResetRange | ViewOperationEx.AlignScreenLeft | ViewOperationEx.PosXLockFlag;
					eegwindow.FirePerformViewOperation(operation, 0L, collapsedOffset);
				}
			}
			if (processMan.ResultErrorCode == 0)
			{
				boundSession.Depository.Spacial = spacialFilter;
				ICAModeDescription iCAModeDescription = new ICAModeDescription(ICAMode.Filtering);
				// A nonzero session ICA mode replaces the default Filtering mode.
				if (boundSession.Parameters.IcaMode != 0)
				{
					iCAModeDescription.Mode = boundSession.Parameters.IcaMode;
				}
				ICADesc = iCAModeDescription;
			}
			// Any error, including a failed filter validation, returns false and leaves ICADesc
			// null.
			if (processMan.ResultErrorCode != 0)
			{
				if (processMan.ResultErrorCode != EEG9ErrorCode.UserExitAccepted)
				{
					ErrorManager.ProcessError(processMan.ResultErrorCode, processMan.ResultErrorMessage, null);
				}
				return false;
			}
			return true;
		}
	}
}
