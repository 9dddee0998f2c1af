/*
 * Holds lookup tables for scale fitting, an ID-indexed sleep-stage list built from the session
 * parameters, placement of the external context menu, and the tool tip text for each tool tip
 * mode. ShowContextMenu picks a point from the captured edit object or from the pointer, then
 * clears that capture. It maps the point's Y to a sample sequence and channel and its X to a
 * clamped tick cursor, then raises the external menu event. UpdateToolTip writes into etip, so
 * CreateToolTip has to run before it and DestroyToolTip only after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor.Depository;
using static Ralvidor.ObsaNor.Session;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView
{
	public partial class PlotView : UserControl
	{
		/// <summary>
		/// Nine step sizes in seconds, ascending from one second to one hour (3600).
		/// </summary>
		private static double[] SecondsFitFactor =
			{
				1.0,
				5.0,
				10.0,
				30.0,
				60.0, //1 minute
				5 * 60.0,
				10 * 60.0,
				30 * 60.0,
				60 * 60.0 //1 hour
			};

		/// <summary>
		/// Wraps a single horizontal view position; ToString gives text such as "viewx = 120".
		/// </summary>
		private struct ScrollPos
		{
			public long ViewX;

			public ScrollPos(long ViewX)
			{
				this.ViewX = ViewX;
			}

			public override string ToString()
			{
				return "viewx = " + ViewX.ToString();
			}
		}

		/// <summary>
		/// Four rows of descending integer factors, each ending in 1; the third row holds the
		/// powers of two from 64 down to 1.
		/// </summary>
		private static int[][] ClearScaleFitFactor =
			{
				new int[] {50, 25, 20, 10, 5, 4, 2, 1},
				new int[] {50, 25, 10, 5, 2, 1},
				new int[] {64, 32, 16, 8, 4, 2, 1},
				new int[] {50, 25, 5, 1}
			};

		/// <summary>
		/// Pairs a data event code with a color packed into a uint and a height factor.
		/// </summary>
		private struct DataEventStyle
		{
			public uint Color;
			public float HeightFactor;
			public DataEvent EventCode;
			public DataEventStyle(DataEvent EventCode, uint Color, float HeightFactor)
			{
				this.EventCode = EventCode;
				this.Color = Color;
				this.HeightFactor = HeightFactor;
			}
		}

		#region SleepStages

		/// <summary>
		/// The list position equals the stage ID, so the ID indexes it directly; null comes back
		/// when the list was never built or the ID is outside it.
		/// </summary>
		internal SleepStageEntry GetSleepStageEntry(int ID)
		{
			if (IndexedSleepStageList == null)
				return null;
			if (ID >= 0 && ID < IndexedSleepStageList.Count)
				return IndexedSleepStageList[ID];
			else
				return null;
		}

		/// <summary>
		/// Rebuilds the list so that position i holds the entry whose ID is i; the list stays null
		/// when there are no entries.
		/// </summary>
		public void UpdateSleepStageIndices()
		{
			IndexedSleepStageList = null;
			if (Compound.SessionLink.Parameters.SleepStages != null && Compound.SessionLink.Parameters.SleepStages.Entries != null
				 && Compound.SessionLink.Parameters.SleepStages.Entries.Count > 0)
			{
				SleepStageEntry en;
				IndexedSleepStageList = new List<SleepStageEntry>();
				// Starting at 0 means the list always gets at least one slot, and negative IDs
				// never raise the maximum.
				int MaxID = 0;
				foreach (SleepStageEntry st in Compound.SessionLink.Parameters.SleepStages.Entries)
					if (st.ID > MaxID)
						MaxID = st.ID;
				// IDs above SleepStagesColorsMax are cut off and never get a slot.
				if (MaxID > SleepStagesColorsMax)
					MaxID = SleepStagesColorsMax;
				for (int i = 0; i < MaxID + 1; i++)
				{
					en = null;
					// When several entries share an ID, the first one in Entries wins.
					foreach (SleepStageEntry st in Compound.SessionLink.Parameters.SleepStages.Entries)
						if (st.ID == i)
						{
							en = st;
							break;
						}
					// Gaps get a black placeholder. For example, IDs 0, 2 and 5 (cap at least 5)
					// give six slots, with placeholders at 1, 3 and 4.
					if (en == null)
						en = new SleepStageEntry(0, 0, Color.Black, "", "", "");
					IndexedSleepStageList.Add(en);
				}
			}

		}

		#endregion

		/// <summary>
		/// Occurrence modes take the passed X and Y unless both are non-positive; other modes read
		/// the current pointer position. A captured occurrence supplies its index and may anchor
		/// the point to its rectangle.
		/// </summary>
		internal void ShowContextMenu(ExternalContextMode Mode, int X, int Y)
		{
			int OccurrenceIndex = -1;
			Point MousePos = Point.Empty;
			if (Mode == ExternalContextMode.OccurrenceMenu
				 || Mode == ExternalContextMode.OccurrenceMenuEdit)
			{
				Rectangle OccRect = Rectangle.Empty;
				if (OperationMan.ObjCaptureForEdit != null)
				{
					OccurrenceIndex = OperationMan.ObjCaptureForEdit.Occurrence_Link.Index;
					OccRect = OperationMan.ObjCaptureForEdit.Resource.Rect;
				}
				// A non-positive X and Y means no real pointer position was supplied. The menu is
				// then placed from the captured object's rectangle when ObjCaptureForEdit is
				// non-null; otherwise the given X and Y are used.
				if (X <= 0 && Y <= 0 && OperationMan.ObjCaptureForEdit != null)
				{
					// Markers drawn as horizontal text are anchored at their rectangle's
					// bottom-left. Other markers use the rectangle's right edge, keeping the given
					// Y.
					if (OperationMan.ObjCaptureForEdit.Occurrence_Link.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.Marker)
					{
						if(OperationMan.ObjCaptureForEdit.Occurrence_Link.DispStyle == (OccurrenceDisplayStyle.Horz | OccurrenceDisplayStyle.Text))
						{
							MousePos = new Point(OccRect.Left, OccRect.Bottom);
						}
						else
						{
							MousePos = new Point(OccRect.Right, Y);
						}
					}
					else
					{
						MousePos = new Point(X, Y);
					}
				}
				else
				{
					MousePos = new Point(X, Y);
				}
			}
			else
			{
				// Even outside the occurrence modes, a captured object still supplies the
				// occurrence index and the marker anchoring. The pointer is converted from screen
				// to client coordinates.
				if (OperationMan.ObjCaptureForEdit != null)
				{ //capture for edit just to recognize context graphic object
					Rectangle OccRect = OperationMan.ObjCaptureForEdit.Resource.Rect;
					OccurrenceIndex = OperationMan.ObjCaptureForEdit.Occurrence_Link.Index;
					if (OperationMan.ObjCaptureForEdit.Occurrence_Link.GlobalType == GlobalOccurrenceType.Marker)
					{
						if (OperationMan.ObjCaptureForEdit.Occurrence_Link.DispStyle == (OccurrenceDisplayStyle.Horz | OccurrenceDisplayStyle.Text))
						{
							MousePos = new Point(OccRect.Left, OccRect.Bottom);
						}
						else
						{
							MousePos = this.PointToClient(MousePosition);
							MousePos = new Point(OccRect.Right, MousePos.Y);
						}
					}
					else
					{
						MousePos = this.PointToClient(MousePosition);
					}
				}
				else
				{
					MousePos = this.PointToClient(MousePosition);
				}
			}
			
			// The capture is cleared before the event fires, so it no longer exists once the menu
			// is shown.
			OperationMan.ObjCaptureForEdit = null;
			// Y selects the sample sequence under the point; Chan stays -1 when there is none or
			// it has no composite channel.
			SampleSequence Seq = OperationMan.GetSampleSequence(MousePos.Y, false);
			int Chan = -1;
			if (Seq != null && Seq.CompositeChannelLink != null)
				Chan = Seq.CompositeChannelLink.PositionIndex;

			SampleSequenceRace Scale = Compound.PrimaryDataView.ScaleRace;
			int viewX = MousePos.X;
			// view_X must have a value here, since t.Value is read next. For example, X 100 with
			// view_X 400 gives t 501; with TimeStretch 2 the cast truncates 250.5 to cursor 250.
			int? t = (view_X.HasValue ? new int?(viewX + view_X.GetValueOrDefault() + 1) : (int?)null);
			long Cursor = (long)(t.Value / Scale.TimeStretch);
			// Keeps the cursor within 0 and TotalCollapsedSampleCountMax.
			CommonProc.Ensure(ref Cursor, 0, Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax);

			FireExternalContextMenu(Mode, OccurrenceIndex, Chan, Cursor, MousePos.X, MousePos.Y);
		}

		public EnhancedToolTip etip { get; private set; }
		private void CreateToolTip()
		{
			etip = new EnhancedToolTip(this);
		}
		private void DestroyToolTip()
		{
			if (etip != null)
			{
				etip.Destroy();
				etip = null;
			}
		}

		/// <summary>
		/// A handled mode activates the tip and returns. Those modes also return without hiding
		/// when their occurrence is missing, which leaves the current tip as it was.
		/// </summary>
		internal void UpdateToolTip( ToolTipMode Mode, bool State )
		{
			if (State)
			{
				switch (Mode)
				{
					case ToolTipMode.MarkersTail:
						GraphicOccurrence Marker = Compound.SessionLink.Depository.MarkersOccurrence;
						if (Marker == null)
							return;

						// Each flag is tested bitwise. A missing start or stop stays null and is
						// passed to ShowTimeInterval that way.
						bool HasStart = (Marker.Tail.IntervalState & IntervalState.HaveStart) > 0;
						bool HasStop = (Marker.Tail.IntervalState & IntervalState.HaveStop) > 0;
						
						double? TipStart = null, TipStop = null;

						if (HasStart)
						{
							TipStart = Compound.SessionLink.Parameters.TicksToSeconds(Marker.Tail.ExpandedOffsetStart);

						}
						if (HasStop)
						{
							TipStop = Compound.SessionLink.Parameters.TicksToSeconds(Marker.Tail.ExpandedOffsetStop);
						}
						ShowTimeOptions tip3Debug = ShowTimeOptions.HMS | ShowTimeOptions.Minus | ShowTimeOptions.Plus;
						string TipStr = CommonProc.ShowTimeInterval(TipStart, TipStop, true, true, ref tip3Debug);
						
						// Test mode appends absolute date-times. The stop goes on the start's line
						// after " - " when a start exists, otherwise on a new line.
						if (TestModeEnabled)
						{
							if (HasStart)
							{
								long StartX = Marker.Tail.ExpandedOffsetStart;
								// The tail offset is first mapped through the exclude interval
								// list before the probe and absolute time are looked up.
								long StartE = Compound.SessionLink.Depository.ExcludeIntervalList.GetExpandedOffset(StartX);
								Occurrence StartProbe = Compound.SessionLink.Depository.GetCurrentProbeForExpanded(StartE);
								DateTime StartDT = Compound.SessionLink.GetAbsoluteDateTime(StartProbe, StartE, TimeRetrieveCalculationMode.Physical, TimeRetrieveTicksMode.EntranceTicksOnly);
								TipStr += Environment.NewLine + StartDT.ToDetailedTimeString(false);
							}
							if (HasStop)
							{
								long StopX = Marker.Tail.ExpandedOffsetStop;
								long StopE = Compound.SessionLink.Depository.ExcludeIntervalList.GetExpandedOffset(StopX);
								Occurrence StopProbe = Compound.SessionLink.Depository.GetCurrentProbeForExpanded(StopE);
								DateTime StopDT = Compound.SessionLink.GetAbsoluteDateTime(StopProbe, StopE, TimeRetrieveCalculationMode.Physical, TimeRetrieveTicksMode.EntranceTicksOnly);
								if (HasStart)
									TipStr += " - " + StopDT.ToDetailedTimeString(false);
								else
									TipStr += Environment.NewLine + StopDT.ToDetailedTimeString(false);
							}
						}
						etip.Activate(TipStr , CommonStrings.ToolTipMarkers, TipControlMode.Absolute);
						return;
					case ToolTipMode.MediaMarker:
						// The overlay marker's left pixel offset is added to view_X, converted to
						// ticks, then mapped through the exclude intervals before conversion to
						// seconds.
						long viewX = ViewXToTic(view_X.Value + this.OverlayMarkerLeft);

						long viewE = Compound.SessionLink.Depository.ExcludeIntervalList.GetExpandedOffset(viewX);
						double? Sec = Compound.SessionLink.Parameters.TicksToSeconds(viewE);
						ShowTimeOptions MediaTipDebug = ShowTimeOptions.HMS | ShowTimeOptions.Minus | ShowTimeOptions.Plus;
						string pTipStr = CommonProc.ShowTimeInterval(Sec, null, true, true, ref MediaTipDebug);
						Occurrence markerTimeProbe = Compound.SessionLink.Depository.GetCurrentProbeForExpanded(viewE);
						DateTime markerDT = Compound.SessionLink.GetAbsoluteDateTime(markerTimeProbe, viewE, TimeRetrieveCalculationMode.Physical, TimeRetrieveTicksMode.EntranceTicksOnly);

						bool IsDebugMarker = false;
						if (TestModeEnabled)
						{
							IsDebugMarker = true;
						}

						if (IsDebugMarker)
						{
							// Milliseconds from the sampling rate: viewE 5000 at 250 Hz gives
							// 20000.
							double Ts = (1000.0 * viewE / Compound.SessionLink.Parameters.MasterSamplingFrequency);
							pTipStr += Environment.NewLine + " (" + viewE.ToString() + ") MS: " + Ts;
							pTipStr += Environment.NewLine + " (" + viewX.ToString() + ") MS: " + (1000.0 * viewX / Compound.SessionLink.Parameters.MasterSamplingFrequency);

							// Computes the same instant in NotORT mode; the difference from the
							// physical time is shown in milliseconds after "ERROR:".
							DateTime type16DT = Compound.SessionLink.GetAbsoluteDateTime(markerTimeProbe, viewE, TimeRetrieveCalculationMode.NotORT, TimeRetrieveTicksMode.EntranceTicksOnly);
							TimeSpan IntervalDebug = markerDT - type16DT;
							pTipStr += Environment.NewLine + "L: " + markerDT.ToDetailedTimeString(false);
							pTipStr += Environment.NewLine + "N: " + type16DT.ToDetailedTimeString(false);
							pTipStr += Environment.NewLine + "ERROR: " + IntervalDebug.TotalMilliseconds;
						}
						else
						{
							// Outside test mode only the long time of the physical date-time is
							// appended.
							pTipStr += Environment.NewLine + markerDT.ToLongTimeString();
						}
						
						etip.Activate(pTipStr, CommonStrings.ToolTipMarkers, TipControlMode.Absolute);
						return;
					case ToolTipMode.EpochTail:
					case ToolTipMode.ArtifactTail:
						GraphicOccurrence capty = OperationMan.OccurrenceCapture;
						if (capty == null)
							return;
						if (capty.Tail == null)
							return;

						// Reuses the HasStart and HasStop locals declared in the marker case,
						// since all switch sections share one scope. The tail is read from the
						// captured occurrence instead.
						HasStart = (capty.Tail.IntervalState & IntervalState.HaveStart) > 0;
						HasStop = (capty.Tail.IntervalState & IntervalState.HaveStop) > 0;

						double? TipStart2 = null, TipStop2 = null;
						
						if (HasStart)
						{
							TipStart2 = Compound.SessionLink.Parameters.TicksToSeconds(capty.Tail.ExpandedOffsetStart);
						}
						if (HasStop)
						{
							TipStop2 = Compound.SessionLink.Parameters.TicksToSeconds(capty.Tail.ExpandedOffsetStop);
						}
						ShowTimeOptions tip3Debug2 = ShowTimeOptions.HMS | ShowTimeOptions.Minus | ShowTimeOptions.Plus;
						string TipStr2 = CommonProc.ShowTimeInterval(TipStart2, TipStop2, true, true, ref tip3Debug2);
						etip.Activate(TipStr2, CommonStrings.ToolTipMarkers, TipControlMode.Absolute);
						return;
					case ToolTipMode.Comb:
						GraphicOccurrence combRef = OperationMan.OccurrenceCapture;
						if (combRef == null)
							return;
						// The tip text is the captured occurrence's own ToString; the measure case
						// below does the same with a different title.
						etip.Activate(combRef.ToString(), CommonStrings.ToolTipCombH, TipControlMode.Absolute);
						return;
					case ToolTipMode.MeasureInterval:
						GraphicOccurrence measureRef = OperationMan.OccurrenceCapture;
						if (measureRef == null)
							return;
						etip.Activate(measureRef.ToString(), CommonStrings.ToolTipMeasure, TipControlMode.Absolute);
						return;
					case ToolTipMode.Scan:
						string ScanDescription = WaveDetector.GetDescription();
						string ToolTipTitle = null;
						string ToolTipStr = null;
						// An empty or null description shows the "none" string with an empty
						// title.
						if (!string.IsNullOrEmpty(ScanDescription))
						{
							ToolTipTitle = CommonStrings.ToolTipScan;
							ToolTipStr = ScanDescription;
						}
						else
						{
							ToolTipTitle = "";
							ToolTipStr = CommonStrings.ToolTipScan_None;
						}
						etip.Activate(ToolTipStr, ToolTipTitle, TipControlMode.Absolute);
						return;
				}
			}
			// Reached when State is false or the mode matches no case.
			etip.Hide();
		}

		/// <summary>
		/// Line styles for frame lines; None is the zero default value.
		/// </summary>
		private enum FrameLineDrawStyle
		{
			None = 0,
			Solid = 1,
			Dashed = 2
		}
	}
}
