using System.Collections.Generic;
using System.Linq;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The Video page's commands: recording a window's camera with the EEG, playing the document's video
	/// tracks beside the EEG (step, speed), cutting the tracks to the epochs or to the markers, the video
	/// export, and the video options; VID_REC1/2 and VID_PLAY1/2 are the ones the video window's menu names.
	/// </summary>
	internal partial class DocumentForm
	{
		partial void RegisterVideoCommands()
		{
			for (int i = 0; i < MediaManager.TrackCount; i++)
			{
				int index = i;
				Register("VID_REC" + (index + 1), delegate { MediaMan.SwitchUserRecordModeCommand(index); UpdateCommands(); },
					delegate (Command cmd) { cmd.Enabled = IsVideoWindowIn(index, MediaWindowTransmissionMode.Capture); cmd.Checked = Config.Data.MediaPar.GetRecordSyncMode(index); });
				Register("VID_PLAY" + (index + 1), delegate { MediaMan.TogglePlaybackCommand(index + 1); },
					delegate (Command cmd) { cmd.Enabled = IsVideoWindowIn(index, MediaWindowTransmissionMode.Playback); cmd.Checked = cmd.Enabled && MediaMan.Playing; });
			}
			Command.UpdateHandler playback = delegate (Command cmd) { cmd.Enabled = IsVideoWindowIn(0, MediaWindowTransmissionMode.Playback) || IsVideoWindowIn(1, MediaWindowTransmissionMode.Playback); };
			Register("VID_PLAY", delegate { MediaMan.TogglePlaybackCommand(-1); }, delegate (Command cmd) { playback(cmd); cmd.Checked = cmd.Enabled && MediaMan.Playing; });
			Register("VID_STEPF", delegate { MediaMan.MoveDelta(1); }, playback);
			Register("VID_STEPB", delegate { MediaMan.MoveDelta(-1); }, playback);
			Register("VID_SPEEDUP", delegate { MediaMan.ChangeSpeedBoost(1); UpdateCommands(); }, playback);
			Register("VID_SPEEDDOWN", delegate { MediaMan.ChangeSpeedBoost(-1); UpdateCommands(); }, playback);
			// The current speed, shown on its button; a click plays at the recorded speed again.
			Register("VID_SPEED", delegate { MediaMan.ChangeSpeedBoost(0); UpdateCommands(); },
				delegate (Command cmd) { playback(cmd); foreach (Elegant.Ui.Button button in cmd.CommandInstances) button.Text = "x" + Config.Data.MediaPar.SpeedFactor; });

			Command.UpdateHandler tracks = delegate (Command cmd) { cmd.Enabled = (MediaMan.BoundSession != null) && MediaMan.BoundSession.Depository.MediaSegmentsPresent && !MediaMan.BoundSession.Parameters.Inputing; };
			Register("VID_CUTEPOCHS", delegate { CutVideo(MediaMan.BoundSession.Depository.Occurrences.Where(o => o.GlobalType == GlobalOccurrenceType.Epoch).ToList(), MediaProcessOperation.None); }, tracks);
			Register("VID_CUTMARKERS", delegate
			{
				GraphicOccurrence markers = MediaMan.BoundSession.Depository.GetMarkersOccurrence();
				CutVideo(new List<Occurrence> { markers }, MediaProcessOperation.KeepMarkedPeriods);
			}, delegate (Command cmd) { tracks(cmd); cmd.Enabled = cmd.Enabled && (MediaMan.BoundSession.Depository.GetMarkersOccurrence() != null) && (MediaMan.BoundSession.Depository.GetMarkersOccurrence().Tail != null); });
			Register("VID_EXPORT", delegate { ExportDialog(); }, delegate (Command cmd) { cmd.Enabled = DocumentFile != null; });
			Register("VID_OPTIONS", delegate { ShowApplicationOptions(typeof(VideoOptionsPage), ApplicationOptionsFlags.Single); }, null);

			// A segment that still names its temporary file was left by a recording that did not end: as the
			// document opens, it is merged (mkvmerge) into its own file.
			DocumentOpened += delegate
			{
				Session session;
				for (int i = 0; (session = DocumentFile.GetSession(i)) != null; i++)
				{
					if (session.Depository.MediaSegmentsPresent)
						foreach (MediaSegment segment in session.Depository.MediaInfo.Segments.Where(s => s.CompactTemporaryFileName__ != null))
							segment.RecState = SegmentRecordState.Temporary;
					MediaProcessor.ValidateMediaSegmentFiles(session, true, true);
				}
				// The tracks' intervals take their collapsed offsets with the session's, as after a cut.
				MediaMan.UpdateTracks(false, true);
				if (MediaMan.BoundSession != null)
					MediaMan.BoundSession.RecalculateOffsets();
			};
		}

		/// <summary>The video window of that index is shown and shows its camera (Capture) or the tracks (Playback).</summary>
		private bool IsVideoWindowIn(int MediaIndex, MediaWindowTransmissionMode Mode)
		{
			VideoContainer container = MediaMan.GetRegisteredVideoContainer(MediaIndex);
			return (container != null) && (container.TransmissionMode == Mode);
		}

		/// <summary>
		/// Cuts the session's video tracks to the intervals of the occurrences: the players let the files go
		/// first; the tracks and the document's headers take the cut segments, and the windows play them.
		/// </summary>
		private void CutVideo(List<Occurrence> Occurrences, MediaProcessOperation Operation)
		{
			Session session = MediaMan.BoundSession;
			MediaMan.TerminatePlayback();
			EEG9ErrorCode result = new MediaProcessor().Split(session, Occurrences, Operation, delegate
			{
				for (int i = 0; i < MediaManager.TrackCount; i++)
					if (MediaMan.GetRegisteredVideoContainer(i) != null)
						MediaMan.GetRegisteredVideoContainer(i).TerminateTransmissions(false);
			});
			if (result == EEG9ErrorCode.OK)
				DocumentFile.WriteAllHeaders(true);
			else if (result != EEG9ErrorCode.Canceled)
				ErrorManager.ProcessError(result);
			MediaMan.ReinitAll(true, true);
			MediaMan.SyncMediaTimeController(AsyncMode.Off, true);
			UpdateCommands();
		}
	}
}
