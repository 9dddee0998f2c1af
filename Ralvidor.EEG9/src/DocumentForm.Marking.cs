using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The marking controls of the ribbon: the labels and sleep stages galleries, the artifacts
	/// (marked by hand or detected, the detection's methods, removed), the epochs (marked, removed, all shown or hidden) and
	/// the spikes (the detection's sensitivity, removed).
	/// </summary>
	internal partial class DocumentForm
	{
		public BindingList<GalleryValue<SleepStageEntry>> SleepStageGallerySource { get; } = new BindingList<GalleryValue<SleepStageEntry>>();

		private void RegisterMarkingCommands()
		{
			Command.UpdateHandler ViewOpen = delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null; };
			Command.UpdateHandler MarkersSet = delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null && GetActiveSession().Depository.MarkersIntervalPresent; };
			Command.UpdateHandler LeftMarkerSet = delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null && GetActiveSession().Depository.LeftMarkerPresent; };

			// Artifacts: detected over the whole record (its settings on the options' page), removed at the left marker, between the markers, or all
			Register("ART_AUTO", delegate { DetectArtifacts(); }, ViewOpen);
			Register("ART_AUTOLIST", delegate { ShowApplicationOptions(typeof(ArtifactsOptionsPage), ApplicationOptionsFlags.Single); }, null);
			Register("ART_REMOVE1", delegate { RemoveMarks(GlobalOccurrenceType.Artifact, true); }, LeftMarkerSet);
			Register("ART_REMOVESEL", delegate { RemoveMarks(GlobalOccurrenceType.Artifact, false); }, MarkersSet);
			Register("ART_REMOVEALL", delegate { RemoveMarks(GlobalOccurrenceType.Artifact, null); }, ViewOpen);
			// The detection's methods (the voltage threshold, the slow and the fast waves), each on or off as on the options' page
			RegisterArtifactMethod("ART_AMPLITUDE", MethodType.Amplitude);
			RegisterArtifactMethod("ART_SLOWWAVES", MethodType.SlowWaves);
			RegisterArtifactMethod("ART_FASTWAVES", MethodType.FastWaves);

			// Epochs: the markers' interval marked, removed as the artifacts are, all of them shown or hidden
			Register("EPOCHMARK", delegate { MarkEpoch(); }, MarkersSet);
			Register("EPOCH_REMOVE1", delegate { RemoveMarks(GlobalOccurrenceType.Epoch, true); }, LeftMarkerSet);
			Register("EPOCH_REMOVESEL", delegate { RemoveMarks(GlobalOccurrenceType.Epoch, false); }, MarkersSet);
			Register("EPOCH_REMOVEALL", delegate { RemoveMarks(GlobalOccurrenceType.Epoch, null); }, ViewOpen);
			Register("EPOCH_SWITCHALL", delegate { SwitchEpochs(); }, delegate (Command cmd) { ViewOpen(cmd); cmd.Checked = cmd.Enabled && GetActiveSession().Depository.EpochState == 1; });

			// Spikes: the detection's method (high, medium or low sensitivity), all the detected spikes removed
			RegisterSpikeMethod("SPIKES_HIGH", 0);
			RegisterSpikeMethod("SPIKES_MED", 1);
			RegisterSpikeMethod("SPIKES_LOW", 2);
			Register("SPIKES_REMOVEALL", delegate { RemoveMarks(GlobalOccurrenceType.Spikes, null); }, ViewOpen);
		}

		/// <summary>The marking groups of the Display parameters page.</summary>
		private void CreateMarkingGroups()
		{
			Func<bool> labelsEnabled = () => LabelInstallEnabled_External;
			AddPage(Strings.Ribbon_TabPageView_Text, null, Strings.Ribbon_GroupLabels_Text, new string[] { });
			AddGallery("GALLERY_LABELS", Strings.Ribbon_GalleryLabels_Text, LabelGallerySource,
				template => ProcessOccurrenceTemplate(template, OccurrenceTemplateSource.Menu, LabelInstallMode.Somewhere), () => null, labelsEnabled);
			AddPage(Strings.Ribbon_TabPageWork_Text, null, Strings.Ribbon_GroupInput_Text, new string[] { });
			AddGallery("GALLERY_PROBES", Strings.Ribbon_GalleryProbes_Text, ProbeGallerySource,
				template => ProcessOccurrenceTemplate(template, OccurrenceTemplateSource.Menu, LabelInstallMode.Somewhere), () => null, labelsEnabled);
			AddPage(Strings.Ribbon_TabPageView_Text, null, Strings.Ribbon_GroupSleepStages_Text, new string[] { });
			AddGallery("GALLERY_SLEEP", Strings.Ribbon_GroupSleepStages_Text, SleepStageGallerySource, MarkSleepStage, () => null, labelsEnabled);

			AddPage(Strings.Ribbon_TabPageView_Text, null,
				Strings.Ribbon_SplitButtonAutomaticMark_Text, new string[] { "ART_AUTO", Strings.Ribbon_SplitButtonAutomaticMark_Text, "ART_AUTOLIST", Strings.Ribbon_ButtonAutomaticMarkList_Tip,
					"ART_REMOVE1", Strings.Ribbon_ButtonArtifactRemoveSingle_Text, "ART_REMOVESEL", Strings.Ribbon_ButtonArtifactRemoveSelect_Tip, "ART_REMOVEALL", Strings.Ribbon_ButtonArtifactRemoveAll_Text });
			AddControl(new Elegant.Ui.ToggleButton(), controller["ART_AMPLITUDE"], Strings.Ribbon_ToggleButtonVoltageThreshold_Text);
			AddControl(new Elegant.Ui.ToggleButton(), controller["ART_SLOWWAVES"], Strings.Ribbon_ToggleButtonSlowWaves_Text);
			AddControl(new Elegant.Ui.ToggleButton(), controller["ART_FASTWAVES"], Strings.Ribbon_ToggleButtonFastWaves_Text);
			AddPage(Strings.Ribbon_TabPageView_Text, null, Strings.Ribbon_ButtonEpochRemove_Text, new string[] { "EPOCH_REMOVE1", Strings.Ribbon_ButtonEpochRemoveSingle_Text, "EPOCH_REMOVESEL", Strings.Ribbon_ButtonEpochRemoveSelect_Tip,
					"EPOCH_REMOVEALL", Strings.Ribbon_ButtonEpochRemoveAll_Text });
			AddControl(new Elegant.Ui.ToggleButton(), controller["EPOCH_SWITCHALL"], Strings.Ribbon_ButtonEpochSwitchAll_Text);
			AddPage(Strings.Ribbon_TabPageView_Text, null, Strings.Ribbon_ButtonSpikeSensList_Tip, new string[] { });
			AddControl(new Elegant.Ui.ToggleButton(), controller["SPIKES_HIGH"], Strings.Ribbon_ToggleButtonSpikesHigh_Text);
			AddControl(new Elegant.Ui.ToggleButton(), controller["SPIKES_MED"], Strings.Ribbon_ToggleButtonSpikesMed_Text);
			AddControl(new Elegant.Ui.ToggleButton(), controller["SPIKES_LOW"], Strings.Ribbon_ToggleButtonSpikesLow_Text);
			AddButton(controller["SPIKES_REMOVEALL"], Strings.Ribbon_ButtonSpikesRemoveAll_Text);

			DocumentOpened += delegate { PopulateSelectors(SelectorScope.Occurrences); PopulateSleepStageGallery(); };
		}

		/// <summary>
		/// The sleep stages the active session is marked with: its own set, else the library's active
		/// one, else the library's default set (the age is not known here).
		/// </summary>
		public SleepStageSet ActiveSleepStageSet
		{
			get
			{
				Session session = GetActiveSession();
				return ((session == null) ? null : session.Parameters.SleepStages) ?? (Program.SleepStageSetList.ActiveItem as SleepStageSet) ?? Program.SleepStageSetList.GetSleepStageSet(-1);
			}
		}

		/// <summary>The sleep stages of the active stage set.</summary>
		private void PopulateSleepStageGallery()
		{
			SleepStageGallerySource.Populate(() =>
			{
				SleepStageSet set = ActiveSleepStageSet;
				if (set != null)
					foreach (SleepStageEntry entry in set.Entries)
						SleepStageGallerySource.Add(new GalleryValue<SleepStageEntry>(entry, entry.IdentificationNameShort));
			});
		}

		/// <summary>Artifacts detected over the whole record of the active EEG window, the result told and shown.</summary>
		private void DetectArtifacts()
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			if (!ArtifactManager.LaunchAutoMark(window))
				return;
			ArtifactManager.ProcessErrors(window);
			window.ComplexUpdate(PlotViewUpdateMode.ReassembleOffsets | PlotViewUpdateMode.Reassemble, DashboardUpdateMode.UpdateAll);
			DoDepositoryStateChanged(DepositoryChangeState.OccurrenceGlobalCountChange, GlobalOccurrenceType.Artifact, null, 0);
		}

		/// <summary>
		/// Removes the active session's marks of that type: those at the left marker (AtLeftMarker), those
		/// over the markers' interval (false), or all of them (null). Each mark removed is told as deleted
		/// (the event list drops its rows).
		/// </summary>
		private void RemoveMarks(GlobalOccurrenceType Type, bool? AtLeftMarker)
		{
			Session session = GetActiveSession();
			OccurrenceTail markers = (AtLeftMarker == null) ? null : session.Depository.MarkersOccurrence.Tail;
			List<Occurrence> marks = session.Depository.Occurrences.Where(o => o.GlobalType == Type && o.Status != OccurrenceStatus.Deleted).ToList();
			if (markers == null)
				session.Depository.RemoveManyOccurrences(Type);
			else
				session.Depository.RemoveManyOccurrences(Type, markers.ExpandedOffsetStart, AtLeftMarker.Value ? markers.ExpandedOffsetStart + 1 : markers.ExpandedOffsetStop);
			GetOriginalEegWindow(session).ComplexUpdate(PlotViewUpdateMode.ReassembleOffsets | PlotViewUpdateMode.Reassemble, DashboardUpdateMode.UpdateAll);
			foreach (Occurrence mark in marks.Where(o => o.Status == OccurrenceStatus.Deleted))
				DoDepositoryStateChanged(DepositoryChangeState.OccurrenceDeleted, Type, mark, 0);
		}

		/// <summary>The markers' interval becomes an epoch of the active session (the epoch template's look, the epoch type), shown.</summary>
		private void MarkEpoch()
		{
			Session session = GetActiveSession();
			OccurrenceTail markers = session.Depository.MarkersOccurrence.Tail;
			OccurrenceTemplate template = Program.OccurrenceTemplateList.GetServiceItem(OccurrenceTemplateLibrary.OccurrenceTemplateEpoch, true, true, true);
			GraphicOccurrence epoch = new GraphicOccurrence(template, markers.ExpandedOffsetStart, markers.ExpandedOffsetStop, IntervalVisibilityState.IsFixed | IntervalVisibilityState.IsSpecable);
			epoch.GlobalType = GlobalOccurrenceType.EPOCH;
			// The epochs are shown with the new one (the depository hides them all while its state is 0).
			session.Depository.EpochState = 1;
			session.AddOccurrenceToDepository(epoch);
			GetOriginalEegWindow(session).ComplexUpdate(PlotViewUpdateMode.ReassembleOffsets | PlotViewUpdateMode.Reassemble, DashboardUpdateMode.UpdateAll);
			DoDepositoryStateChanged(DepositoryChangeState.OccurrenceAdded, epoch.GlobalType, epoch, 0);
		}

		/// <summary>All the epochs of the active session hidden, or shown again (the depository's epoch state).</summary>
		private void SwitchEpochs()
		{
			Session session = GetActiveSession();
			session.Depository.EpochState = 1 - session.Depository.EpochState;
			foreach (Occurrence epoch in session.Depository.Occurrences.Where(o => o.GlobalType == GlobalOccurrenceType.Epoch && (o.Status == OccurrenceStatus.Normal || o.Status == OccurrenceStatus.Hidden)))
				epoch.Status = (session.Depository.EpochState == 1) ? OccurrenceStatus.Normal : OccurrenceStatus.Hidden;
			UpdateTremblingDataWindow(GetOriginalEegWindow(session), true, true);
		}

		/// <summary>A method of the automatic artifact detection switched on or off (the detection runs the enabled ones).</summary>
		private void RegisterArtifactMethod(string ID, MethodType Type)
		{
			Register(ID, delegate { ArtifactDetectionMethod method = Config.Data.ProcCalcPar.ArtDetect.GetMethod(Type); method.Enabled = !method.Enabled; UpdateCommands(); },
				delegate (Command cmd) { cmd.Checked = Config.Data.ProcCalcPar.ArtDetect.GetMethod(Type).Enabled; });
		}

		/// <summary>The spike detection's method: its presets stand from high (0) to low (2) sensitivity.</summary>
		private void RegisterSpikeMethod(string ID, int Index)
		{
			Register(ID, delegate { Config.Data.ProcCalcPar.SpikeDetect.MethodIndex = Index; UpdateCommands(); },
				delegate (Command cmd) { cmd.Checked = Config.Data.ProcCalcPar.SpikeDetect.MethodIndex == Index; });
		}
	}
}
