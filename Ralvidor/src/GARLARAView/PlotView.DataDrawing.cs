/*
 * Draws the plot's lead data and its graphic occurrences. DrawData and DrawSecondaryData lock
 * compoundlocker, pick the sequences whose display type, data index and position are valid, and
 * pass each one through DrawSequence. DrawSequence sends it to the wave, numeric or event drawer.
 * The numeric and event drawers read a cyclic data matrix, where each tick owns Rows consecutive
 * cells, and walk it forward or backward according to DrawDirection, wrapping the cell index at
 * the buffer size. Event cells share EventID_, through ClearEventColors and ChangeEventhColor, so
 * a brush or pen is only reset when the event kind changes. DrawGraphicOccurrences pastes the
 * sprites of one layer and, when printing, brackets its work with a clip and a release and
 * recapture of graphic context 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Render;
using DisplayStyle = Ralvidor.CommonData.OccurrenceDisplayStyle;

namespace Ralvidor.GARLARAView
{
	public partial class PlotView : UserControl
	{
		/// <summary>
		/// Compared with the GlobalType of the captured occurrence; on a match, trigger cells are
		/// painted in a dissolved color instead of their style color.
		/// </summary>
		private const int RealTimeOccurrenceType = 0x600000;

		// Draws the numbers from stimuli sequence
		private void DrawNumericSequence(SampleSequence seq, uint color)
		{
			// FirstBackX..LastBackX is the visible column range of the back area; when it is empty
			// there is nothing to label.
			int back_x1 = FirstBackX;
			if (back_x1 > LastBackX)
			{
				return;
			}

			// The baseline is the zero line inside the back area, replaced by the drag position
			// while this lead is dragged and raised by GShift scaled by YStretch. Example: Top 10,
			// ZeroLine 40, GShift 2, YStretch 5 gives y = 50 - 10 = 40.
			int y = Renderer.BackArea.Top + seq.ZeroLine;
			if (seq.CompositeChannelLink.PositionIndex == OperationMan.DragLeadPositionIndex &&
				OperationMan.DragLeadY != null)
				y = OperationMan.DragLeadY.Value;
			if (seq.CompositeChannelLink.GShift != 0.0) y = (int)(y - seq.CompositeChannelLink.GShift * seq.YStretch);

			if (seq.Race.DataSourceLink.DataType != Ralvidor.ObsaNor.MatrixDataType.CyclicFloat)
				return;
			var matrix = (Ralvidor.ObsaNor.CyclicDataMatrix<float>)seq.Race.DataSourceLink.AccessMatrix();
			if (matrix == null)
				return;
			int size = (int)(matrix.Cols * matrix.Rows);
			if (size == 0)
				return;

			// Converts the page's left pixel (PageX plus SmartX) into a tick by dividing by pixels
			// per tick; a negative result is clamped to tick 0.
			double cpos = (PageX.Value + Compound.PrimaryDataView.ScaleRace.SmartX) /
					Compound.PrimaryDataView.ScaleRace.TimeStretch;
			if (cpos < 0)
				cpos = 0;

			// The label step starts at SamplingFrequency ticks and grows to 5, 10, 30 and then 60
			// times that, stopping at the first step whose pixel spacing exceeds three symbol
			// widths, so labels don't overlap. Example: frequency 100, TimeStretch 0.05, thrs 24:
			// 100 ticks give 5 px, 500 ticks give 25 px, so the step is 500.
			int decimate = seq.Race.DataSourceLink.SamplingFrequency;
			int increment = decimate;
			int incr_id = 5;
			var stamp = Renderer.Stamp[2];
			int thrs = CommonProc.FloorDown((stamp.SymbolWidth * 3));
			while (true)
			{
				if (CommonProc.FloorDown(seq.Race.TimeStretch * increment) > thrs)
					break;
				increment = decimate * incr_id;
				if (incr_id == 5)
					incr_id = 10;
				else if (incr_id == 10)
					incr_id = 30;
				else
					if (incr_id == 30)
					incr_id = 60;
				else
					break;
			}
			double vpage_left;
			double vpage_right;
			vpage_left = cpos;
			vpage_right = cpos;

			int screen_X_raw = PageX.Value;
			int screen_X = 0;

			int place_dx = 5;

			int text_y = y - stamp.SymbolHeight / 2;
			int spare_width = stamp.SymbolWidth * 3;


			// On the accelerated renderer, the top byte of the color is replaced with 0xdf.
			if (Renderer.IsAccelerated())
			{
				color &= 0x00ffffff;
				color |= 0xdf000000;
			}

			// Forward pass: starts at the largest multiple of the step not above cpos and walks
			// right until a label would start past LastBackX. Labels that end left of back_x1 are
			// skipped, but the index still advances.
			if (DrawDirection >= 0)
			{
				double tic = CommonProc.FloorDown(vpage_left / increment) * increment;

				// Each tick owns a column of Rows cells, so the start of its column is (tick mod
				// Cols) * Rows, and DataIndex picks the channel row. Example: Cols 1000, Rows 4,
				// tick 2500 gives column 500 and datidx 2000.
				int datidx = (int)((long)tic % matrix.Cols) * matrix.Rows;
				double ticpos = tic;
				while (true)
				{
					// place_dx puts the label 5 px to the right of its tick.
					screen_X = CommonProc.FloorDown(ticpos * Compound.PrimaryDataView.ScaleRace.TimeStretch + place_dx) - screen_X_raw;
					if (screen_X > LastBackX)
					{
						break;
					}
					int tx2 = screen_X + spare_width;
					bool ExistDraw = true;
					if (tx2 < back_x1)
					{
						ExistDraw = false;
					}

					if (ExistDraw)
					{
						int Level;
						// With non-autonomous input, a tick outside the matrix's safe window is
						// first loaded by ReadNewData, so that the indexed cell holds that tick's
						// data.
						if (!Compound.SessionLink.Input.Autonomous)
						{
							int itic = (int)ticpos;
							if (itic < matrix.SafeBoundTickStart || itic >= matrix.SafeBoundTickStop)
								matrix.ReadNewData(itic, ReadModeGuide);
						}
						Level = (int)matrix.data[datidx + (int)seq.CompositeChannelLink.DataIndex];
						// Zero and negative values produce no label.
						if (Level > 0)
						{
							string t = Level.ToString();
							DrawNumericText(t, back_x1, screen_X, text_y,
								spare_width, stamp, color);
						}
					}
					// Stepping by increment ticks moves Rows * increment cells; a single
					// subtraction of size brings the index back into the buffer.
					datidx += matrix.Rows * increment;
					if (datidx >= size) datidx -= size;
					ticpos += increment;
				}
			}
			else
			{
				// Backward pass: mirrors the forward one from the same start tick and walks left
				// until a label's right edge falls before the first visible column.
				double tic = CommonProc.FloorDown(vpage_right / increment) * increment;
				if (tic < 0)
					return;
				int datidx = (int)((long)tic % matrix.Cols) * matrix.Rows;
				double ticpos = tic;
				while (true)
				{
					screen_X = CommonProc.FloorDown(ticpos * Compound.PrimaryDataView.ScaleRace.TimeStretch + place_dx) -
						screen_X_raw;
					if (screen_X + spare_width < back_x1)
						break;

					bool ExistDraw = true;
					if (screen_X > LastBackX)
					{
						ExistDraw = false;
					}
					if (ExistDraw)
					{
						int Level;
						if (!Compound.SessionLink.Input.Autonomous)
						{
							int itic = (int)ticpos;
							if (itic < matrix.SafeBoundTickStart || itic >= matrix.SafeBoundTickStop)
								matrix.ReadNewData(itic, ReadModeGuide);
						}
						Level = (int)matrix.data[datidx + (int)seq.CompositeChannelLink.DataIndex];
						if (Level > 0)
						{
							string t = Level.ToString();
							DrawNumericText(t, FirstBackX, screen_X, text_y,
								spare_width, stamp, color);
						}
					}
					// Moving back by increment ticks; a negative index wraps by adding the buffer
					// size.
					datidx -= matrix.Rows * increment;
					if (datidx < 0) datidx += size;
					ticpos -= increment;

				}
			}
		}

		/// <summary>
		/// Draws one event cell per tick of the bit-field lead. Each cell spans TimeStretch pixels
		/// and reaches from the back area's bottom upwards.
		/// </summary>
		private void DrawEventSequence(SampleSequence seq)
		{
			int startloc_x = Renderer.BackArea.Left;

			int bottom_y = Renderer.BackArea.Top + Renderer.BackArea.Height;

			//draw red box when field is in time updated
			int y1;
			// While input is running, the record fill stops just above the fill top. If that is at
			// or above row 0, 2% of the back-area height is used instead, e.g. 6 px for a 300 px
			// area. Without input, the fill top is 0.
			if (Compound.SessionLink.Parameters.Inputing)
			{
				y1 = GetFillTop() - 1;
				//треугольник полный
				if (y1 <= 0)
				{
					y1 = CommonProc.FloorDown(Renderer.BackArea.Height * 2 / 100);
				}
			}
			else
			{
				y1 = 0;
			}

			// Only cyclic integer matrices carry event bits; other data types leave the lead
			// undrawn.
			if (seq.Race.DataSourceLink.DataType != MatrixDataType.CyclicInteger)
				return;
			var matrix = (CyclicDataMatrix<int>)seq.Race.DataSourceLink.AccessMatrix();
			if (matrix == null)
				return;
			int size = (int)(matrix.Cols * matrix.Rows);
			if (size == 0)
				return;

			double vpage_left0 = seq.Race.SmartX_Reserved;

			if (DrawDirection >= 0)
			{
				// The tick range is RenderTicStart plus RenderTicCount, clipped to the collapsed
				// sample count; an empty range draws nothing.
				long tic1 = seq.Race.RenderTicStart;
				long tic2 = seq.Race.RenderTicStart + seq.Race.RenderTicCount;
				if (tic2 > seq.Race.DataSourceLink.TotalCollapsedSampleCount)
					tic2 = seq.Race.DataSourceLink.TotalCollapsedSampleCount;

				if (tic1 >= tic2)
					return;

				// Ticks before RenderTicOffset are skipped, and x advances by the same number of
				// cells. Example: offset 105, start 100, stretch 2 skips 5 ticks and moves x by 10
				// px.
				long tic_count = seq.Race.RenderTicOffset - tic1;
				// "Standard" gap beetween main data and events. We should connect them to prevent zero columns.
				// It was open if pageshift is no zero
				if (tic_count > 0)
				{
					vpage_left0 += seq.Race.TimeStretch * tic_count;
					tic1 += tic_count;
				}

				// Forgets the cached style so that the first drawn cell always sets its brush or
				// pen.
				ClearEventColors();
				int datidx = (int)(tic1 % matrix.Cols) * matrix.Rows;
				for (long tic = tic1; tic < tic2; ++tic)
				{
					if (!Compound.SessionLink.Input.Autonomous)
					{
						if (tic < matrix.SafeBoundTickStart || tic >= matrix.SafeBoundTickStop)
							matrix.ReadNewData(tic, ReadModeGuide);
					}
					// The right edge is floor of the next cell's left edge plus one, so
					// neighbouring cells overlap by a pixel and leave no gap when TimeStretch is
					// fractional.
					int x1_0 = startloc_x + CommonProc.FloorDown(vpage_left0);
					int x2_0 = startloc_x + CommonProc.FloorDown(vpage_left0 + seq.Race.TimeStretch) + 1;
					var Event = matrix.data[datidx + (int)seq.CompositeChannelLink.DataIndex];
					// Only bits inside EventMask are drawn; a cell with none of them is skipped
					// but still advances x and the index.
					if ((Event & (int)EventMask) != 0)
						DrawEventCell_(Event, x1_0, x2_0, bottom_y, y1);
					datidx += matrix.Rows;
					if (datidx >= size) datidx -= size;
					vpage_left0 += seq.Race.TimeStretch;
				}
			}
			else	// We draw data on backward direction
			{
				// Backward: ticks run from RenderTicStart down to, but excluding, RenderTicStart -
				// RenderTicCount (clamped at 0), and x moves left by TimeStretch per tick.
				long n1 = seq.Race.RenderTicStart;
				long n2 = seq.Race.RenderTicStart - seq.Race.RenderTicCount;
				if (n2 < 0)
					n2 = 0;
				if (n1 <= n2)
					return;
				long nc = seq.Race.RenderTicOffset - n1;
				// "Standard" gap beetween main data and events. We should connect them to prevent zero columns.
				if (nc > 0)
				{
					vpage_left0 += seq.Race.TimeStretch * nc;
					n1 += nc;
				}

				ClearEventColors();
				int datidx = (int)(n1 % matrix.Cols) * matrix.Rows;
				for (long n = n1; n > n2; n--)
				{
					if (!Compound.SessionLink.Input.Autonomous)
					{
						if (n < matrix.SafeBoundTickStart || n >= matrix.SafeBoundTickStop)
							matrix.ReadNewData(n, ReadModeGuide);
					}
					int x1n = Renderer.BackArea.Left + CommonProc.FloorDown(vpage_left0);
					int x2n = Renderer.BackArea.Left + CommonProc.FloorDown(vpage_left0 + seq.Race.TimeStretch) + 1;
					var Event = matrix.data[datidx + (int)seq.CompositeChannelLink.DataIndex];
					if ((Event & (int)EventMask) != 0)
						DrawEventCell_(Event, x1n, x2n, bottom_y, y1);
					datidx -= matrix.Rows;
					if (datidx < 0) datidx += size;
					vpage_left0 -= seq.Race.TimeStretch;
				}
			}
		}

		/// <summary>
		/// Lead types other than Wave, Numeric and BitField draw nothing; event leads ignore the
		/// passed color.
		/// </summary>
		private void DrawSequence(SampleSequence seq, uint color)
		{
			switch (seq.CompositeChannelLink.DisplayType)
			{
				case LeadDisplayType.Wave:
					DrawWaveSequence(seq, color);
					break;
				case LeadDisplayType.Numeric:
					DrawNumericSequence(seq, color);
					break;
				case LeadDisplayType.BitField:
					DrawEventSequence(seq);
					break;
			}
		}

		/// <summary>
		/// Resets the style cache that ChangeEventhColor compares against; -1 never equals a key it
		/// is given in this file.
		/// </summary>
		private void ClearEventColors()
		{
			EventID_ = -1;
		}

		/// <summary>
		/// Returns true only when ID differs from the last one and stores it. Callers then set the
		/// brush or pen, so a run of equal cells sets it once.
		/// </summary>
		private bool ChangeEventhColor(int ID)
		{
			if (EventID_ != ID)
			{
				EventID_ = ID;
				return true;
			}
			return false;
		}
	
		/// <summary>
		/// Draws every event kind present in one tick cell between X1 and X2. Y1 is the bottom row;
		/// TopY2 is the lower limit of the record fill that starts at row 0. Each kind has its own
		/// style key, so the color cache switches between them as they occur.
		/// </summary>
		private void DrawEventCell_(int Event_, int X1, int X2, int Y1, int TopY2)
		{
			if ((Event_ & CommonEventMask) > 0)
			{
				var eve = (DataEvent)Event_;
				var blcm = ColorCombinationMode.Uniform;

				//I would like to setup brush color only once
				if ((eve & DataEvent.Trigger) != 0)
				{
					// Computed once per cell and applied to every trigger style the cell matches.
					bool paint_as_occurrence = OperationMan.OccurrenceCapture != null &&
						(int)OperationMan.OccurrenceCapture.GlobalType == RealTimeOccurrenceType;
					// Each style whose code bit is set draws a bar from topy - 3 to topy, with
					// topy = Y1 - HeightFactor, so several triggers stack at their own heights.
					// Example: Y1 200, HeightFactor 20 fills rows 177 to 180.
					for (int i = 0; i < eventStyle.Length; i++)
					{
						if ((eve & eventStyle[i].EventCode) != 0)
						{
							if (ChangeEventhColor((int)eventStyle[i].EventCode))
							{
								if (paint_as_occurrence)
								{
									// Mixes the style color with 0xff000000 at factor 75 to mark
									// trigger cells during a matching capture.
									uint rcol =
										GraphicUtility.GetDissolveColor(eventStyle[i].Color, (uint)0xff << 24, 75, false);
									Renderer.SetBrush(rcol, blcm);
								}
								else
									Renderer.SetBrush(eventStyle[i].Color, blcm);
							}
							int topy = (int)(Y1 - eventStyle[i].HeightFactor);
							Renderer.Fill(X1, topy - 3, X2, topy);
						}
					}
				}

				// A stimulus draws a vertical tick EventBaseHeight tall at the cell's left edge.
				if ((eve & DataEvent.Stimulus) != 0)
				{
					if (ChangeEventhColor(1))
					{
						uint StimulusCol = PlotPar.Style.Element[15].Col.ToUint();
						Renderer.SetPen(StimulusCol, ColorCombinationMode.Uniform, PenLineStyle.Solid);
					}
					int YBase = EventBaseHeight;
					Renderer.LineV(X1, Y1, Y1 - YBase);
				}

				// Audio stimuli: on-gate draws a vertical tick, off-gate draws a horizontal line
				// at the tick's top, and single draws a horizontal line lowered by a tenth of the
				// footer height.
				if ((eve & AudioStimEventMask) != 0)
				{
					if (ChangeEventhColor(0x100))
					{
						var stcol = PlotPar.Style.Element[16].Col.ToUint();
						Renderer.SetPen(stcol, ColorCombinationMode.Uniform, PenLineStyle.Solid);
					}
					int YBase = EventBaseHeight;
					if ((eve & DataEvent.StimOnGate) != 0)
					{
						Renderer.LineV(X1, Y1, Y1 - YBase);
					}
					if ((eve & DataEvent.StimOfGate) != 0)
					{
						Renderer.LineH(X1, X2, Y1 - YBase);
					}
					if ((eve & DataEvent.StimSingle) != 0)
					{
						Renderer.LineH(X1, X2, Y1 - YBase + BackAreaFooterHeight / 10);
					}
				}
				// The three acknowledgement bands stack upwards from the bottom. With
				// EventBaseHeight 20, EventBaseHeightHalf 10 and Y1 200: missed is 190..199, set
				// is 180..190, ready is 170..180.
				if ((eve & DataEvent.AckReady) != 0)
				{
					if (ChangeEventhColor(0x80))
					{
						uint col = PlotPar.Style.Element[34].Col.ToUint();
						Renderer.SetBrush(col, ColorCombinationMode.Uniform);
					}

					Renderer.Fill(X1, Y1 - EventBaseHeightHalf * 3, X2, Y1 - EventBaseHeight);
				}
				if ((eve & DataEvent.AckSet) != 0)
				{
					if (ChangeEventhColor(0x4000))
					{
						uint col = PlotPar.Style.Element[35].Col.ToUint();
						Renderer.SetBrush(col, ColorCombinationMode.Uniform);
					}
					Renderer.Fill(X1, Y1 - EventBaseHeight, X2, Y1 - EventBaseHeightHalf);
				}
				if ((eve & DataEvent.AckMissed) != 0)
				{
					if (ChangeEventhColor(0x8000))
					{
						uint col = PlotPar.Style.Element[36].Col.ToUint();
						Renderer.SetBrush(col, ColorCombinationMode.Uniform);
					}
					Renderer.Fill(X1, Y1 - EventBaseHeightHalf, X2, Y1 - 1);
				}
			}

			// Рисование "запаски" в событиях "Missing Record" и "Film Changed"

			if (Compound.SessionLink.Parameters.Inputing)
			{
				if ((Event_ & (int)DataEvent.WaterMark) > 0)
				{
					if (X1 < X2 && ((Compound.SessionLink.Parameters.WaterMarkMode & (WaterMarkDrawMode.Odd |
						WaterMarkDrawMode.ForEachRecord)) > 0))
					{
						DrawWaterMark(X1, X2, Renderer.WaterMarkGraphicResourceIndex);
					}
				}
				else
				{
					if ((Event_ & ResolutionMax) > 0)
					{
						// Columns already filled up to VacantRecord_BackX are not repainted,
						// because a cell's left edge is moved to that mark. The mark then moves to
						// X2.
						if (VacantRecord_BackX != null && X1 < VacantRecord_BackX)
							X1 = VacantRecord_BackX.Value;
						if (X1 < X2)
						{
							if (ChangeEventhColor(ResolutionMax))
							{
								Renderer.SetPen(RecColor, ColorCombinationMode.SemiTransparent, PenLineStyle.Solid);
							}
							// Fills the cell with one vertical line per column, from row 0 down to
							// TopY2, using a semi-transparent pen.
							for (int x = X1; x < X2; x++)
							{
								Renderer.LineV(x, 0, TopY2);
							}
							VacantRecord_BackX = X2;
							if ((Compound.SessionLink.Parameters.WaterMarkMode &
								(WaterMarkDrawMode.OddFrame | WaterMarkDrawMode.ForEachRecord)) > 0)
							{
								DrawWaterMark(X1, X2, Renderer.WaterMarkGraphicResourceIndex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Stimulus leads use style element 10 as their reserve color and other leads use 11. For
		/// grayscale printing, numeric leads get a fixed gray and the others the plain style color.
		/// Otherwise GetColorWithReserve combines the lead color with that style color. On Battery
		/// or Low power, the result is replaced by a fixed color dissolved toward element 0 with
		/// factor 20 or 10.
		/// </summary>
		internal uint GetLeadColor(SampleSequence lead)
		{
			uint Color = lead.CompositeChannelLink.Color;
			int coord = 10;
			if (Ralvidor.Essentials.UIDDefaultsEx.GetType(lead.CompositeChannelLink.UID) != Ralvidor.Essentials.UTID.Stimulus)
				coord = 11;

			if (Renderer.PlatformType == RendererType.Print && PrintPar.GrayScale)
			{
				if (lead.CompositeChannelLink.DisplayType == LeadDisplayType.Numeric)
					return 0xff999999;
				else
					return PlotPar.Style.Element[coord].Col.ToUint();
			}

			Color = Ralvidor.CommonData.GraphicUtility.GetColorWithReserve(lead.CompositeChannelLink.Color,
				PlotPar.Style.Element[coord].Col.ToUint());

			PowerSupplyMode pm = PowerMode.Condition();
			if (pm == PowerSupplyMode.Battery || pm == PowerSupplyMode.Low)
			{
				int perc = 20;
				if (pm == PowerSupplyMode.Low)
					perc = 10;
				Color = Ralvidor.CommonData.GraphicUtility.GetDissolveColor(0xff0000ff, PlotPar.Style.Element[0].Col.ToUint(), perc, false);
			}
			return Color;
		}

		/// <summary>
		/// Рисует совокупность данных из сессионной связки
		/// </summary>
		private void DrawData(Ralvidor.Essentials.LeadDisplayType DisplayTypeMask_, int EventMask = 0)
		{
			if (Compound.SessionLink.Parameters.EmitterChannelCount == 0)
			{
				return;
			}

			lock (compoundlocker)
			{
				// DisplayTypeMask==65536
				if ((DisplayTypeMask_ & Ralvidor.Essentials.LeadDisplayType.BitField) > 0)
				{
					for (int k = 0; k < Compound.PrimaryDataView.Sequences.Count; k++)
					{
						var seq = Compound.PrimaryDataView.Sequences[k];
						// Bit-field leads are drawn only when DataIndex lies within the source's
						// line count.
						if (seq.CompositeChannelLink.DisplayType == LeadDisplayType.BitField &&
							seq.CompositeChannelLink.DataIndex >= 0 && seq.CompositeChannelLink.DataIndex < seq.Race.DataSourceLink.Lines)
						{
							DrawSequence(seq, 0);
						}
					}
				}
				else
				{
					//DisplayTypeMask==15
					if ((DisplayTypeMask_ & Ralvidor.Essentials.LeadDisplayType.Any) > 0)
					{
						// The active and dragged leads are held back and drawn after the rest, the
						// dragged one last, so they end up on top. If several sequences match, the
						// last one found is used.
						SampleSequence seqForeColor = null;
						SampleSequence seqDragColor = null;
						for (int k = 0; k < Compound.PrimaryDataView.Sequences.Count; k++)
						{
							var seq = Compound.PrimaryDataView.Sequences[k];
							if ((seq.CompositeChannelLink.DisplayType & DisplayTypeMask_) != 0 &&
								seq.CompositeChannelLink.DataIndex >= 0 && seq.CompositeChannelLink.DataIndex < seq.Race.DataSourceLink.Lines &&
								seq.CompositeChannelLink.PositionIndex != -1)
							{
								if (seq.CompositeChannelLink.PositionIndex == OperationMan.ActiveLeadPositionIndex)
									seqForeColor = seq;
								else if (seq.CompositeChannelLink.PositionIndex == OperationMan.DragLeadPositionIndex)
									seqDragColor = seq;
								else if (!OperationMan.ActiveLeadZoomed)
								{
									uint color = GetLeadColor(seq);
									if (OperationMan.ActiveLeadPositionIndex != -1)
										// PositionIndex, i.e. first post intensified feature
										color = Ralvidor.CommonData.GraphicUtility.GetDissolveColor(color, PlotPar.Style.Element[0].Col.ToUint(), PlotPar.FadeFactor, false);
									DrawSequence(seq, color);
								}
							}
						}
						if (seqForeColor != null)
						{
							uint col = GetLeadColor(seqForeColor);
							DrawSequence(seqForeColor, col);
						}
						if (seqDragColor != null)
						{
							uint col = GetLeadColor(seqDragColor);
							DrawSequence(seqDragColor, col);
						}
					}
				}
			}
		}
		/// <summary>
		/// Рисует совокупность заимствованных данных из первичной связки
		/// </summary>
		private void DrawSecondaryData(Ralvidor.Essentials.LeadDisplayType DisplayType, int EventMask = 0)
		{
			if (Compound.SessionLink.Parameters.EmitterChannelCount == 0)
			{
				return;
			}

			lock (compoundlocker)
			{
				if (Compound.View_List.Count < 2) return;

				for (int j = 1; j < Compound.View_List.Count; j++)
				{
					var view = Compound.View_List[j];
					for (int k = 0; k < view.Sequences.Count; k++)
					{
						var seq = view.Sequences[k];
						if (seq.CompositeChannelLink.DisplayType == LeadDisplayType.Wave &&
							seq.CompositeChannelLink.DataIndex >= 0 && seq.CompositeChannelLink.DataIndex < seq.Race.DataSourceLink.Lines &&
							seq.CompositeChannelLink.PositionIndex != -1)
						{
							int an = 14;

							uint color = PlotPar.Style.Element[an].Col.ToUint();
							if (OperationMan.ActiveLeadZoomed == false ||
								seq.CompositeChannelLink.PositionIndex == OperationMan.ActiveLeadPositionIndex)
							{
								DrawSequence(seq, color);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Occurrences can be drawn only when at least one emitter channel exists.
		/// </summary>
		public bool CanDrawOccurrences()
		{
			if (Compound.SessionLink.Parameters.EmitterChannelCount == 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Orders the two edges and widens each side by 7 px whenever DrawDirection is nonzero.
		/// Example: 100 and 20 become 13 and 107; with direction 0 they stay 20 and 100.
		/// </summary>
		private void SetOccurrenceDrawEdges(ref int LeftEdge, ref int RightEdge)
		{
			if (LeftEdge > RightEdge)
			{
				int swap_value = LeftEdge;
				LeftEdge = RightEdge;
				RightEdge = swap_value;
			}
			if (DrawDirection > 0)
			{
				LeftEdge -= 7;
				RightEdge += 7;
			}
			else
				if (DrawDirection < 0)
			{
				RightEdge += 7;
				LeftEdge -= 7;
			}
		}

		/// <summary>
		/// Layer 1 uses BackDrawList and any other layer uses ForeDrawList. When printing, graphic
		/// context 0 is released and the override graphics are clipped to the back area. Both are
		/// undone at the end, so the two blocks must stay paired.
		/// </summary>
		private void DrawGraphicOccurrences(int Layer)
		{
			if (Renderer.PlatformType == RendererType.Print)
			{
				Renderer.ReleaseGraphicContext(0);
				using (var clip = new Region(Renderer.BackArea))
					Renderer.GraphicsOverride.Clip = clip;
			}

			List<Render.Sprite> dlist = null;
			if (Layer == 1)
				dlist = BackDrawList;
			else
				dlist = ForeDrawList;

			//Draw Graphic Occurrences
			int fillTop = GetFillTop();
			int fillBottom = GetFillBottom();

			int firstX = FirstBackX;
			int lastX = LastBackX;
			// The clip bounds for clipped sprites, already ordered and widened.
			SetOccurrenceDrawEdges(ref firstX, ref lastX);

			if (Renderer.PlatformType != RendererType.Print)
			{
				foreach (Render.Sprite ds in dlist)
				{
					if (ds.Occurrence_Link.Layer == Layer)
					{
						if (Compound.SessionLink.Parameters.Inputing &&
							PlotPar.InputScrollMode == DataPlotInputScrollMode.WaveTrace)
						{
							if (ds.Occurrence_Link.DispStyle == DisplayStyle.Smear)
							{
								//stretched image can be longer than BackArea and it's width attribute in this service will has
								//real width
								Renderer.PasteGraphicResourceSmear(ds.Resource, Renderer.BackArea.Left + ds.Resource.Left,
										fillTop, fillBottom);
							}
							else if (ds.Occurrence_Link.DispStyle == DisplayStyle.Clipped)
							{
								// Order is important, so variable names begin with 'x' are meant to simplify this task.
								int x1 = 0;
								// x12 and x22 are the destination edges, and x1 is how much is cut
								// from the sprite's left. Example: Left 10, Width 50, firstX 20,
								// lastX 40 gives source (10, 0, 20, H) pasted at BackArea.Left +
								// 20. A width of zero or less skips the sprite.
								int x12 = ds.Resource.Left;
								int x22 = ds.Resource.Left + ds.Resource.Width;
								// During wave-trace input, the right edge is not clipped for
								// sprites whose expanded input offset is within the oblivion area.
								if (x22 > lastX && !WithinOblivionArea(ds.Occurrence_Link.ExpandedInputOffset))
									x22 = lastX;
								if (x12 < firstX)
								{
									x1 = firstX - x12;
									x12 += x1;
								}
								int x2 = x22 - x12;
								if (x2 <= 0)
									continue;

								var view_region = new Rectangle(x1, 0, x2, ds.Resource.Height);
								Renderer.PasteGraphicResource(ds.Resource, Renderer.BackArea.Left + x12, ds.Resource.Top, view_region);
							}
							else
							{
								Renderer.PasteGraphicResource(ds.Resource, Renderer.BackArea.Left + ds.Resource.Left,
									ds.Resource.Top);
							}
						}
						else
						{
							if (ds.Occurrence_Link.DispStyle == DisplayStyle.Smear)
							{
								Renderer.PasteGraphicResourceSmear(ds.Resource, Renderer.BackArea.Left + ds.Resource.Left,
									fillTop, fillBottom);
							}
							else if (ds.Occurrence_Link.DispStyle == DisplayStyle.Clipped)
							{
								// Order is important, so variable names begin with 'x' are meant to simplify this task.
								int x1 = 0;
								int x12 = ds.Resource.Left;
								int x22 = ds.Resource.Left + ds.Resource.Width;
								if (x22 > lastX)
									x22 = lastX;
								if (x12 < firstX)
								{
									x1 = firstX - x12;
									x12 += x1;
								}
								int x2 = x22 - x12;
								if (x2 <= 0)
									continue;

								var view_region = new Rectangle(x1, 0, x2, ds.Resource.Height);
								Renderer.PasteGraphicResource(ds.Resource, Renderer.BackArea.Left + x12, ds.Resource.Top, view_region);
							}
							else
							{
								Renderer.PasteGraphicResource(ds.Resource, Renderer.BackArea.Left + ds.Resource.Left,
									ds.Resource.Top);
							}
						}
					}
					// Back-layer collapsible occurrences with a tail get a collapse icon, or an
					// expand icon when the tail is collapsed, 2 px inside their left edge. It is
					// skipped when the index is -1 or the resource isn't deployed.
					if (Layer == 0 && Compound.SessionLink.Depository.IgnoreUserCollapsedState == false &&
						ds.Occurrence_Link.Collapsible && ds.Occurrence_Link.Tail != null &&
						Compound.SessionLink.Possibilities.IsFeatureVisible(InteractiveFeature.SynthesisFeatureObject))
					{
						int serind = Renderer.CollapseGraphicResourceIndex;
						if (ds.Occurrence_Link.Tail.IsCollapsed())
							serind = Renderer.ExpandGraphicResourceIndex;
						if (serind != -1)
						{
							var gr = Renderer.GetServiceGraphicResource(serind);
							if (gr.Deployed)
								Renderer.PasteGraphicResource(gr, Renderer.BackArea.Left + ds.Resource.Left + 2, 1);
						}
					}
				}
			}
			else
			{
				//Print smar-occurrences

				//10% its a smaller scale
				double scaled = 18 * Renderer.ScaleFactor;
				// Sizes derive from 18 * ScaleFactor. At factor 1: box 14, margin 1, offsets 4 and
				// 8, bar thickness 1, bar length 9.
				int ypos = (int)CommonProc.FloorDown(scaled * 0.8);
				int blankdy = (int)CommonProc.FloorDown(scaled * 0.1);
				int resminus1 = (int)CommonProc.FloorDown(scaled * 0.25);
				int resminus2 = (int)CommonProc.FloorDown(scaled * 0.45);
				int alllength = (int)CommonProc.FloorDown(scaled * 0.10);
				int iwdth = (int)CommonProc.FloorDown(scaled * 0.5);

				foreach (Render.Sprite ds in dlist)
				{
					if (ds.Occurrence_Link.Layer == Layer)
					{
						// Printed occurrences go through RenderOccurrence on the override
						// graphics, not through resource pasting.
						RenderOccurrence(Renderer.GraphicsOverride, new Rectangle(Renderer.BackArea.Left + ds.Resource.Left,
							ds.Resource.Top, ds.Resource.Width, ds.Resource.Height), ds);
					}
					//draws clickable collapsed segments of back layer.
					if (Layer == 0 && Compound.SessionLink.Depository.IgnoreUserCollapsedState == false &&
						ds.Occurrence_Link.Collapsible && ds.Occurrence_Link.Tail != null && Compound.SessionLink.Possibilities.IsFeatureVisible(InteractiveFeature.SynthesisFeatureObject))
					{
						// Prints a gray box with a black border and a horizontal bar. A vertical
						// bar is added when the tail is collapsed, turning the minus into a plus.
						using (var graybr = new SolidBrush(Color.LightGray))
						{
							var r = new Rectangle(Renderer.BackArea.Left + ds.Resource.Left + blankdy, Renderer.BackArea.Top + blankdy, ypos, ypos);
							Renderer.GraphicsOverride.FillRectangle(graybr, r);
							using (var blackpen = new Pen(Color.Black))
							{
								Renderer.GraphicsOverride.DrawRectangle(blackpen, r);
							}

							using (var blackbr = new SolidBrush(Color.Black))
							{
								Renderer.GraphicsOverride.FillRectangle(blackbr,
									new Rectangle(Renderer.BackArea.Left + ds.Resource.Left + resminus1,
										Renderer.BackArea.Top + resminus2, iwdth, alllength));
								if (ds.Occurrence_Link.Tail.IsCollapsed())
								{
									Renderer.GraphicsOverride.FillRectangle(blackbr,
										new Rectangle(Renderer.BackArea.Left + ds.Resource.Left + resminus2,
											Renderer.BackArea.Top + resminus1, alllength, iwdth));
								}
							}
						}
					}
				}
			}
			// Restores the clip and recaptures context 0, released at the start of the print path.
			if (Renderer.PlatformType == RendererType.Print)
			{
				Renderer.GraphicsOverride.ResetClip();
				Renderer.CaptureGraphicContext(0);
			}
		}
	}
}
