/*
 * Draws the time axis and waveforms of a plot control. Recalculate_ScaleLayout derives
 * GlobalGridScale, GridSubdivisions, NumberScale and ClearScale_int from the primary view's
 * sampling frequency, time stretch and speed code. DrawScale reads the first two to draw grid
 * lines, and DrawSecondsBar reads the last two to lay out labelled time cells, so these fields
 * must be current before either one draws. Both draw methods record the last tick they drew and
 * skip earlier ones, and DrawDirection picks a rightward or leftward walk. DrawWaveSequence turns
 * a cyclic float sample buffer into polylines, and DrawNumericText pastes text clipped to the
 * visible columns.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Render;
using Ralvidor.Win32API;

namespace Ralvidor.GARLARAView
{
	public partial class PlotView : UserControl
	{
		/// <summary>
		/// Picks the grid spacing and the label spacing in ticks. With no primary view or no scale
		/// race nothing is recomputed, so the fields keep their previous values.
		/// </summary>
		private void Recalculate_ScaleLayout()
		{
			int SecNormIndex = 0;
			if (Compound.PrimaryDataView == null) return;
			if (Compound.PrimaryDataView.ScaleRace == null) return;
			int SampRate = Compound.PrimaryDataView.ScaleRace.DataSourceLink.SamplingFrequency;
			GlobalGridScale = SampRate;
			// Style element 5's mode packs a subdivision count in its low 16 bits and a flag in
			// bit 16; for example, 0x10005 gives 5 subdivisions with the flag set.
			int SmallScreen = PlotPar.Style.Element[5].Mode;
			GridSubdivisions = SmallScreen & (1 << 16) - 1;

			// This is the width in pixels of SampRate ticks, because TimeStretch turns ticks into
			// pixels; SampRate 250 with TimeStretch 0.4 gives 100.
			double SecondStretch_px = SampRate * Compound.PrimaryDataView.ScaleRace.TimeStretch;
			int SecPreStretchIndex = 0;
			// With the flag set, the major spacing follows the speed code: faster codes widen it
			// to several SampRate spans and slower codes narrow it. Unlisted codes keep one
			// SampRate.
			if ((SmallScreen & 1 << 16) > 0)
			{
				switch (Compound.SessionLink.Parameters.SpeedCode)
				{
					case SpeedCode.x16: GlobalGridScale = SampRate * 16.0; break;
					case SpeedCode.x8: GlobalGridScale = SampRate * 8.0; break;
					case SpeedCode.x4: GlobalGridScale = SampRate * 4.0; break;
					case SpeedCode.x2: GlobalGridScale = SampRate * 2.0; break;
					case SpeedCode.x0_5: GlobalGridScale = SampRate / 2.0; break;
					case SpeedCode.x0_25: GlobalGridScale = SampRate / 4.0; break;
					case SpeedCode.x0_125: GlobalGridScale = SampRate / 8.0; break;
					default:
						GlobalGridScale = SampRate; break;
				}
			}
			else
			{
				// Factor speed codes keep the SampRate spacing, but x16 widens it fivefold. x16,
				// x8 and x4 set one subdivision, so lines fall only on major positions and none is
				// doubled.
				if (Compound.SessionLink.Parameters.SpeedCode.IsFactor())
				{
					switch (Compound.SessionLink.Parameters.SpeedCode)
					{
						case SpeedCode.x16: GlobalGridScale *= 5; GridSubdivisions = 1; break;
						case SpeedCode.x8: case SpeedCode.x4: GridSubdivisions = 1; break;
						case SpeedCode.x2: case SpeedCode.xWTD: case SpeedCode.x0_5: 
						case SpeedCode.x0_25: case SpeedCode.x0_125: GridSubdivisions = SmallScreen & (1 << 16) - 1; break;
					}
				}
				else
				{
					// Other speed codes size the grid from the zoom. The first SecondsFitFactor
					// entry whose span exceeds 50 scaled pixels is used, or the last entry if none
					// does, and each major cell gets 5 subdivisions.
					double MinCellHorizontalInterval = 50 * Renderer.ScaleFactor;
					GlobalGridScale = SampRate;
					GridSubdivisions = 5;
					while (true)
					{
						if (SecondsFitFactor[SecPreStretchIndex] * SecondStretch_px > MinCellHorizontalInterval)
							break;
						if (SecPreStretchIndex + 1 >= SecondsFitFactor.Length) break;
						SecPreStretchIndex++;
					}
					GlobalGridScale = SampRate * SecondsFitFactor[SecPreStretchIndex];
				}
			}
			// A label needs about eight characters of the first stamp font, or 80 pixels when no
			// stamp fonts exist.
			double TextWidthLimit = 80;
			if (Renderer.Stamp != null)
			{
				if (SecNormIndex >= 0 && SecNormIndex < Renderer.Stamp.Count)
					TextWidthLimit = Renderer.Stamp[SecNormIndex].SymbolWidth * 8;
			}
			// NumberScale becomes the tick span of the first SecondsFitFactor entry wider than the
			// text limit, falling back to the last entry. For example, 100 pixels per SampRate, a
			// limit of 80 and an entry of 1 give CounterFitFactor 100 and NumberScale SampRate.
			// CounterFitFactor keeps that pixel width for the next step.
			SecPreStretchIndex = 0;
			NumberScale = SampRate;
			double CounterFitFactor;
			while (true)
			{
				CounterFitFactor = SecondsFitFactor[SecPreStretchIndex] * SecondStretch_px;
				NumberScale = CommonProc.FloorDown(SecondsFitFactor[SecPreStretchIndex] * SampRate);
				if (TextWidthLimit < CounterFitFactor)
				{
					double ZoomInTextFactor = CounterFitFactor / TextWidthLimit;
					if (Compound.SessionLink.Parameters.SpeedCode == SpeedCode.xWTD)
					{
						if (ZoomInTextFactor > 0)
							break;
					}
					else
					{
						if (ZoomInTextFactor > 1)
							break;
					}
				}
				if (SecPreStretchIndex + 1 >= SecondsFitFactor.Length) break;
				SecPreStretchIndex++;
			}
			// ClearScale_int divides NumberScale by the first divisor in a rate-specific row (rows
			// for 250, 256 and 125, otherwise the first row) that still leaves a cell wider than
			// the text limit. For example, 400 pixels with a divisor of 4 gives 100 > 80, so a
			// cell is NumberScale/4 ticks. If no divisor fits, ClearScale_int stays one SampRate.
			ClearScale_int = SampRate;
			int[] MultPeriodScale = ClearScaleFitFactor[0];
			if (SampRate == 250) MultPeriodScale = ClearScaleFitFactor[1];
			else if (SampRate == 256) MultPeriodScale = ClearScaleFitFactor[2];
			else if (SampRate == 125) MultPeriodScale = ClearScaleFitFactor[3];
			SecPreStretchIndex = 0;
			do
			{
				if ((double)CounterFitFactor / MultPeriodScale[SecPreStretchIndex] > TextWidthLimit)
				{
					ClearScale_int = NumberScale / MultPeriodScale[SecPreStretchIndex];
					break;
				}
				SecPreStretchIndex++;
			}
			while (SecPreStretchIndex < MultPeriodScale.Length);
		}

		/// <summary>
		/// Draws vertical grid lines from the fill top to the bottom of the back area over the
		/// columns FirstBackX..LastBackX, and widens VacantGeneralBackX to cover what was drawn.
		/// </summary>
		private void DrawScale()
		{
			int SmallScreen = PlotPar.Style.Element[5].Mode;
			if (SmallScreen == 0) return;
			Renderer.SetPen(PlotPar.Style.Element[5].Col.ToUint(), ColorCombinationMode.Uniform, PenLineStyle.Solid);
			int LineWidth = Renderer.LineWidth;
			int Y1 = Renderer.BackArea.Top + Renderer.BackArea.Height;
			int Y0 = GetFillTop();
			// In watermark secondary surface mode the grid starts at tick 0 with no page offset;
			// otherwise FillStart is the first visible position in ticks.
			double FillStart = 0;
			int DisplayOffset = 0;
			if (!WatermarkSecondarySurfaceMode)
			{
				FillStart = (PageX.Value + Compound.PrimaryDataView.ScaleRace.SmartX)
						/ Compound.PrimaryDataView.ScaleRace.TimeStretch;
				DisplayOffset = PageX.Value;
			}
			// These returns avoid dividing by zero subdivisions and an endless loop on a zero
			// step.
			if (GridSubdivisions == 0) return;
			double SmallGridScale = GlobalGridScale / GridSubdivisions;
			if (SmallGridScale == 0) return;
			int GridPeriod = GridSubdivisions;
			if ((SmallScreen & 1 << 16) > 0) GridPeriod = 0;
			if (DrawDirection >= 0)
			{
				int SmallGridOrd = 0;
				double d;
				d = CommonProc.FloorDown(FillStart / GlobalGridScale) * GlobalGridScale;
				while (true)
				{
					if (++SmallGridOrd >= GridPeriod) SmallGridOrd = 0;
					int x = CommonProc.FloorDown(d * Compound.PrimaryDataView.ScaleRace.TimeStretch) - DisplayOffset;
					if (x >= FirstBackX)
					{
						if (x > LastBackX) break;
						// LastScaleTic holds the last tick drawn by an earlier pass, so ticks at
						// or before it are not drawn again when the next strip is painted.
						if (LastScaleTic == null || d > LastScaleTic)
						{
							Renderer.LineV(Renderer.BackArea.Left + x, Y0, Y1);
							// VacantGeneralBackX moves to the first column right of the lines just
							// drawn, including the second stroke.
							if ((x + 1) > VacantGeneralBackX)
								VacantGeneralBackX = x + 1;
							if (SmallGridOrd == 1)
							{
								Renderer.LineV(Renderer.BackArea.Left + x + LineWidth, Y0, Y1);
								if ((x + LineWidth + 1) > VacantGeneralBackX)
									VacantGeneralBackX = x + LineWidth + 1;
							}
							LastScaleTic = CommonProc.FloorDown(d);
						}
					}
					d += SmallGridScale;
				}
			}
			else
			{
				int SmallGridOrd = 0;
				double d;
				// Walking left starts at the multiple of GlobalGridScale at or after FillStart and
				// stops at the first line left of FirstBackX. Lines right of LastBackX are stepped
				// over, and VacantGeneralBackX moves to the leftmost column drawn.
				d = CommonProc.CeilUp(FillStart / GlobalGridScale) * GlobalGridScale;
				while (true)
				{
					if (++SmallGridOrd >= GridPeriod) SmallGridOrd = 0;
					int x = CommonProc.FloorDown(d * Compound.PrimaryDataView.ScaleRace.TimeStretch) - DisplayOffset;
					if (x < FirstBackX) break;
					if (x <= LastBackX && (LastScaleTic == null || d < LastScaleTic))
					{
						Renderer.LineV(Renderer.BackArea.Left + x, Y0, Y1);
						if (x < VacantGeneralBackX)
							VacantGeneralBackX = x;
						if (SmallGridOrd== 1)
						{
							Renderer.LineV(Renderer.BackArea.Left + x + LineWidth, Y0, Y1);
							if ((x + LineWidth) < VacantGeneralBackX)
								VacantGeneralBackX = x + LineWidth;
						}
						LastScaleTic = CommonProc.FloorDown(d);
					}
					d -= SmallGridScale;
				}
			}
		}
		/// <summary>
		/// Fills the seconds strip above the fill top with cells of ClearScale_int ticks and draws
		/// separators. It labels a full cell when its real tick, rounded down to ClearScale_int, is
		/// a multiple of NumberScale. Exclusion intervals break the collapsed timeline, and cell
		/// boundaries realign on real multiples after each one.
		/// </summary>
		private void DrawSecondsBar()
		{
			int Mode = DrawDirection;
			int FillSeconds = PlotPar.Style.Element[1].Mode;
			if (FillSeconds == 0) return;
			int X0 = Renderer.BackArea.Top;
			int Y1 = GetFillTop() - 1;
			if (Y1 < 0) return;
			int Height = Y1 - X0;
			int Y0 = Renderer.BackArea.Top;
			if (ClearScale_int == 0)
				return;
			double ClearScale = ClearScale_int;
			uint fc = GraphicUtility.GetColorWithReserve(PlotPar.Style.Element[1].Col.ToUint(), PlotPar.Style.Element[0].Col.ToUint());
			uint tc = GraphicUtility.GetColorWithReserve(PlotPar.Style.Element[8].Col.ToUint(), 0xFF000001);
			Renderer.SetBrush(fc, ColorCombinationMode.Uniform);
			Renderer.SetPen(PlotPar.Style.Element[5].Col.ToUint(), ColorCombinationMode.Uniform, PenLineStyle.Solid);
			StampFontDescription Stamp = Renderer.Stamp[1];
			// On GDI+ without a coloured background the cells get no fill, but separators and
			// labels are still drawn.
			bool DrawTapeStrip = true;
			if (Renderer.PlatformType == RendererType.WindowsGDIplus && !PrintPar.ColorBackground)
				DrawTapeStrip = false;
			// d is the first visible collapsed tick.
			long d = CommonProc.FloorDown((PageX.Value + Compound.PrimaryDataView.ScaleRace.SmartX)
					/ Compound.PrimaryDataView.ScaleRace.TimeStretch);
			TickInterval NextIval = null, FoundIval = null;
			// While not inputting, the scan keeps FoundIval as the latest-starting interval seen
			// whose CollapsedStart is at or before d. It stops at the first interval starting
			// after d, which becomes NextIval.
			if (!Compound.SessionLink.Parameters.Inputing && Compound.SessionLink.Depository.ExcludeIntervalList != null)
			{
				for (int i = 0; i < Compound.SessionLink.Depository.ExcludeIntervalList.Count; ++i)
				{
					TickInterval IntervalIterator = Compound.SessionLink.Depository.ExcludeIntervalList[i];
					if (IntervalIterator.CollapsedStart <= d)
					{
						if (FoundIval != null)
						{
							if (IntervalIterator.CollapsedStart > FoundIval.CollapsedStart) FoundIval = IntervalIterator;
						}
						else
							FoundIval = IntervalIterator;
					}
					else
					{
						NextIval = IntervalIterator;
						break;
					}
				}
			}
			// r is the real tick shown in a cell's label, while d0..d1 are the collapsed positions
			// the cell covers. After FoundIval, collapsed position CollapsedStart stands for real
			// tick Stop.
			long r = 0, d0 = 0, d1 = 0, s;
			s = ClearScale_int;
			if (Mode >= 0)
			{
				// Aligning to Stop keeps r on a multiple of ClearScale_int. With ClearScale_int
				// 250, Stop 1100, CollapsedStart 600 and d 900, offsmod is 100 and offs is 250, so
				// d0 = 750 and r = 1250.
				if (FoundIval != null)
				{
					long offsmod = FoundIval.Stop % ClearScale_int;
					long offs = (CommonProc.FloorDown((d - FoundIval.CollapsedStart) / ClearScale)) * ClearScale_int;
					d0 = FoundIval.CollapsedStart + offs - offsmod;
					r = FoundIval.Stop + offs - offsmod;
				}
				else
				{
					d0 = CommonProc.FloorDown(d / ClearScale) * ClearScale_int;
					r = d0;
				}
				d1 = d0 + s;
				// A cell never reaches past the collapsed start of the next exclusion interval.
				if (NextIval != null && d1 > NextIval.CollapsedStart) d1 = NextIval.CollapsedStart;
			}
			else
			{
				// Walking left, the cell starts one ClearScale_int later; with the same numbers,
				// d0 = 1000 and r = 1500.
				if (FoundIval != null)
				{
					long offsmod = FoundIval.Stop % ClearScale_int;
					long offs = (CommonProc.FloorDown((d - FoundIval.CollapsedStart) / ClearScale)) * ClearScale_int;
					d0 = FoundIval.CollapsedStart + offs + (ClearScale_int - offsmod);
					r = FoundIval.Stop + offs + (ClearScale_int - offsmod);
				}
				else
				{
					d0 = CommonProc.FloorDown(d / ClearScale) * ClearScale_int;
					r = d0;
				}
				d1 = d0 + s;
				if (NextIval != null && d1 > NextIval.CollapsedStart) d1 = NextIval.CollapsedStart;
			}
			int X1 = 0, X2 = 0;
			if (Mode >= 0)
			{
				while (true)
				{
					int RawX1 = CommonProc.FloorDown(d0 * Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;
					int RawX2 = CommonProc.FloorDown(d1 * Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;
					if (RawX1 > LastBackX) break;
					if (LastScaleSecondTic == null || d0 > LastScaleSecondTic)
					{
						X1 = Renderer.BackArea.Left + RawX1;
						X2 = Renderer.BackArea.Left + RawX2;
						if (DrawTapeStrip)
							Renderer.Fill(X1, X0, X2, Y1);
						if (DrawTapeStrip)
							Renderer.Fill(X1, Y0, X2, Y0 + Height);
						// Only cells of at least ClearScale_int - 1 ticks with a non-negative r
						// get text, so a shortened cell beside an exclusion interval keeps its
						// separator but has no label.
						if (CommonProc.FloorDown(r / ClearScale) * ClearScale_int % NumberScale == 0)
						{
							if ((d1 - d0) >= (ClearScale_int - 1) && r >= 0)
							{
								string s1 = CommonProc.ShowTimeOffset(
									(double)CommonProc.FloorDown(Compound.SessionLink.Parameters.TicksToSeconds(r)),
									ShowTimeOptions.WithMs, ShowTimeMode.LessEq3600Linear, false);
								// On GDI+ the text goes through GraphicsOverride, clipped to the
								// back area, between releasing and recapturing the renderer's own
								// graphics context.
								if (Renderer.PlatformType == RendererType.WindowsGDIplus)
								{
									Renderer.ReleaseGraphicContext();
									Renderer.GraphicsOverride.SetClip(Renderer.BackArea);
									using (SolidBrush SB = new SolidBrush(GraphicUtility.IntToColor(PlotPar.Style.Element[8].Col.ToUint(), true)))
									{
										Renderer.GraphicsOverride.DrawString(s1, Stamp.FontObject, SB,
											X1 + Stamp.SymbolHorizontalMargin, Y0, Stamp.StringFormat);
									}
									
									Renderer.GraphicsOverride.ResetClip();
									Renderer.CaptureGraphicContext();
								}
								else
									Renderer.PasteText(Stamp, s1, X1 + Stamp.SymbolHorizontalMargin, Y0, tc);
							}
							Renderer.LineV(X1, Y0, Y0 + Height);
						}
						LastScaleSecondTic = d0;
					}
					s = ClearScale_int;
					r += s;
					// On crossing into NextIval, the next cell is shortened to ClearScale_int -
					// Stop % ClearScale_int so the cell after it starts on a real multiple. Stop
					// 1100 with ClearScale_int 250 gives s = 150 and r = 1000, covering real ticks
					// 1100 to 1250. NextIval then moves to the first interval starting after d1.
					if (NextIval != null && d1 >= NextIval.CollapsedStart)
					{
						long NClearScale = NextIval.Stop % ClearScale_int;
						s = ClearScale_int - NClearScale;
						r = NextIval.Stop - NClearScale;
						long d4 = d1;
						NextIval = null;
						for (int i = 0; i < Compound.SessionLink.Depository.ExcludeIntervalList.Count; ++i)
						{
							TickInterval IntervalIterator = Compound.SessionLink.Depository.ExcludeIntervalList[i];
							if (IntervalIterator.CollapsedStart > d4)
							{
								NextIval = IntervalIterator;
								break;
							}
						}
					}
					d0 = d1;
					d1 = d0 + s;
					if (NextIval != null && d1 > NextIval.CollapsedStart) d1 = NextIval.CollapsedStart;
					// Draws the bottom border under the last drawn cell.
					Renderer.LineH(X1, X2, Y1);
				}
			}
			else
			{
				while (true)
				{
					int RawX1 = CommonProc.FloorDown(d0 * Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;
					int RawX2 = CommonProc.FloorDown(d1 * Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;
					// The leftward walk stops once a cell's right edge reaches FirstBackX, and a
					// cell is drawn only if its right end lies before the last recorded tick.
					if (RawX2 <= FirstBackX) break;
					if (LastScaleSecondTic == null || d1 < LastScaleSecondTic)
					{
						X1 = Renderer.BackArea.Left + RawX1;
						X2 = Renderer.BackArea.Left + RawX2;
						if (DrawTapeStrip)
							Renderer.Fill(X1, Y0, X2, Y1);
						if (CommonProc.FloorDown(r / ClearScale) * ClearScale_int % NumberScale == 0)
						{
							if ((d1 - d0) >= (ClearScale_int - 1) && r >= 0)
							{
								string s1 = CommonProc.ShowTimeOffset(
									(double)CommonProc.FloorDown(Compound.SessionLink.Parameters.TicksToSeconds(r)),
									ShowTimeOptions.WithMs, ShowTimeMode.LessEq3600Linear, false);
								Renderer.PasteText(Stamp, s1, X1 + Stamp.SymbolHorizontalMargin, Y0, tc);
							}
							Renderer.LineV(X1, Y0, Y1);
						}
						LastScaleSecondTic = d1;
					}
					s = ClearScale_int;
					r -= s;
					// When the leftward walk reaches FoundIval's start, the step becomes
					// FoundIval.Start % ClearScale_int. FoundIval is replaced by the nearest
					// earlier interval, searched from the end of the list, and r is recomputed
					// from its Stop; with no earlier interval, d0 and r fall back to plain
					// multiples below d4.
					if (FoundIval != null)
					{
						if (d0 <= FoundIval.CollapsedStart)
						{
							s = FoundIval.Start % ClearScale_int;
							long d4 = d0;
							FoundIval = null;
							for (int i = Compound.SessionLink.Depository.ExcludeIntervalList.Count - 1; i >= 0; --i)
							{
								TickInterval IntervalIterator = Compound.SessionLink.Depository.ExcludeIntervalList[i];
								if (IntervalIterator.CollapsedStart < d4)
								{
									FoundIval = IntervalIterator;
									break;
								}
							}
							if (FoundIval != null)
							{
								long FNClearScale = FoundIval.Stop % ClearScale_int;
								long FNOffs = CommonProc.FloorDown((d4 - FoundIval.CollapsedStart + FNClearScale) / ClearScale)
									 * ClearScale_int;
								r = FoundIval.Stop + FNOffs - FNClearScale;
							}
							else
							{
								d0 = CommonProc.FloorDown(d4 / ClearScale) * ClearScale_int + s;
								r = CommonProc.FloorDown(d4 / ClearScale) * ClearScale_int;
							}
						}
					}
					// The next cell ends where this one started and is cut at FoundIval's
					// collapsed start.
					d1 = d0;
					d0 = d1 - s;
					if (FoundIval != null)
					{
						if (d0 < FoundIval.CollapsedStart) d0 = FoundIval.CollapsedStart;
					}
					Renderer.LineH(X1, X2, Y1);
				}
			}
		}
		/// <summary>
		/// When Mode is 0, fills the footer band from GetFillBottom (kept below the fill top) to
		/// the back area bottom across the visible columns. Transparent fills with colour value 0,
		/// and GDI+ without a coloured background skips the band.
		/// </summary>
		private void DrawFooterBar(int Mode, bool Transparent)
		{
			int Y0;
			int X1;
			int X2;
			if (Renderer.PlatformType == RendererType.WindowsGDIplus && !PrintPar.ColorBackground) return;
			int FillSeconds = PlotPar.Style.Element[2].Mode;
			if (FillSeconds == 0) return;
			int StampHeight = GetFillBottom();
			int Y1 = Renderer.BackArea.Top + Renderer.BackArea.Height;
			Y0 = GetFillTop() - 1;
			if (StampHeight < Y0) StampHeight = Y0 + 1;
			if (StampHeight >= Y1) return;
			if (Mode == 0)
			{
				X1 = Renderer.BackArea.Left + FirstBackX;
				X2 = Renderer.BackArea.Left + LastBackX;
				uint fc = GraphicUtility.GetColorWithReserve(
					PlotPar.Style.Element[2].Col.ToUint(), PlotPar.Style.Element[0].Col.ToUint());
				if (Transparent) fc = 0;
				Renderer.SetBrush(fc, ColorCombinationMode.Uniform);
				Renderer.Fill(X1, StampHeight, X2, Y1);
			}
		}
		/// <summary>
		/// Each matrix column holds Rows values for one tick, so a channel's sample sits at (tick %
		/// Cols) * Rows + DataIndex, wrapping at AC. Only float cyclic matrices are drawn.
		/// </summary>
		private void DrawWaveSequence(SampleSequence seq, uint color)
		{
			if (seq.CompositeChannelLink == null || seq.Race == null) return;
			if (seq.Race.DataSourceLink == null) return;
			int X0 = Renderer.BackArea.Left;
			int Y0 = Renderer.BackArea.Top + seq.ZeroLine;
			// The channel being dragged is drawn at the drag offset instead of its own position.
			if (seq.CompositeChannelLink.PositionIndex == OperationMan.DragLeadPositionIndex)
			{
				if (OperationMan.DragLeadX != null) X0 += OperationMan.DragLeadX.Value;
				if (OperationMan.DragLeadY != null) Y0 = OperationMan.DragLeadY.Value;
			}
			// GShift moves the baseline by GShift * YStretch pixels, upward for positive values.
			if (seq.CompositeChannelLink.GShift != 0)
				Y0 = (int)(Y0 - seq.CompositeChannelLink.GShift * seq.YStretch);
			if (seq.Race.DataSourceLink.DataType != MatrixDataType.CyclicDataMatrixFloat) return;
			CyclicDataMatrix<float> MToDisplay = (CyclicDataMatrix<float>)(seq.Race.DataSourceLink.AccessMatrix());
			if (MToDisplay == null) return;
			if (MToDisplay.data == null) return;
			int AC = (int)(MToDisplay.Cols * MToDisplay.Rows);
			if (AC == 0) return;
			double XCoord = seq.Race.SmartX_Reserved;
			int ptr = 0;
			Renderer.SetPen(color, ColorCombinationMode.AntiAliased, PenLineStyle.Solid);
			if (DrawDirection >= 0)
			{
				// The forward range is [RenderTicStart, RenderTicStart + RenderTicCount), cut at
				// TotalCollapsedSampleCount; an empty range draws nothing.
				long ttick0 = seq.Race.RenderTicStart;
				long ttick1 = seq.Race.RenderTicStart + seq.Race.RenderTicCount;
				if (ttick1 > seq.Race.DataSourceLink.TotalCollapsedSampleCount)
					ttick1 = seq.Race.DataSourceLink.TotalCollapsedSampleCount;
				if (ttick0 >= ttick1) return;
				// When RenderTicOffset lies past the start, the ticks before it are skipped and x
				// advances by the same number of ticks.
				long x1c = seq.Race.RenderTicOffset - ttick0;
				if (x1c > 0)
				{
					XCoord += seq.Race.TimeStretch * x1c;
					ttick0 += x1c;
				}
				int IntBufPtr = (int)((ttick0 % MToDisplay.Cols) * MToDisplay.Rows);
				// All samples in one pixel column are merged into at most four points: the first
				// value, the extreme nearer to it, the other extreme, and the last value. With
				// first 10, min 5, max 20 and last 18, 10-5 < 20-10, so the points are 10, 5, 20,
				// 18, which keeps the column's full height and a continuous line.
				if (OptimizedPolylineLocal)
				{
					// PrepLimit leaves room for the four points one column can add before the
					// buffer is flushed.
					int PrepLimit = pnt.Length - 5;
					int CurMin = int.MaxValue;
					int CurMax = int.MinValue;
					int LastFP = 0;
					int LastYC = Y0;
					int CurYC0 = CurMin;
					int CurYC1 = CurMax;
					bool FirstX = true;
					int CurIXC = (int)(X0 + XCoord);
					for (long ttick = ttick0; ttick < ttick1; ++ttick)
					{
						// Unless input is autonomous, a tick outside the matrix's safe bounds
						// triggers a read before its sample is used.
						if (!Compound.SessionLink.Input.Autonomous)
						{
							if (ttick < MToDisplay.SafeBoundTickStart || ttick >= MToDisplay.SafeBoundTickStop)
								MToDisplay.ReadNewData(ttick, ReadModeGuide);
						}
						LastYC = Y0
							- (int)(MToDisplay.data[IntBufPtr + seq.CompositeChannelLink.DataIndex]
							* seq.YStretch + 0.5);
						IntBufPtr += MToDisplay.Rows;
						if (IntBufPtr >= AC) IntBufPtr -= AC;
						if (FirstX)
						{
							LastFP = LastYC;
							FirstX = false;
						}
						if (LastYC < CurMin) CurMin = LastYC;
						if (LastYC > CurMax) CurMax = LastYC;
						XCoord += seq.Race.TimeStretch;
						int NextIXC = (int)(X0 + XCoord);
						// A column is emitted when the next sample falls in a new pixel column or
						// the range ends.
						if (NextIXC > CurIXC || ttick == (ttick1 - 1))
						{
							pnt[ptr].y = LastFP;
							pnt[ptr].x = CurIXC;
							ptr++;
							if (LastFP - CurMin < CurMax - LastFP)
							{
								CurYC0 = CurMin;
								CurYC1 = CurMax;
							}
							else
							{
								CurYC0 = CurMax;
								CurYC1 = CurMin;
							}
							if (CurYC0 != LastFP)
							{
								pnt[ptr].y = CurYC0;
								pnt[ptr].x = CurIXC;
								ptr++;
							}
							if (CurYC0 != CurYC1)
							{
								pnt[ptr].y = CurYC1;
								pnt[ptr].x = CurIXC;
								ptr++;
							}
							if (CurYC1 != LastYC)
							{
								pnt[ptr].y = LastYC;
								pnt[ptr].x = CurIXC;
								ptr++;
							}
							CurMin = int.MaxValue;
							CurMax = int.MinValue;
							FirstX = true;
							CurIXC = NextIXC;
						}
						if (ptr > PrepLimit)
						{
							// A full buffer is flushed only while more than three ticks of the
							// render count remain; otherwise the points wait for the final
							// PolyLine.
							if (ttick + 3 < ttick0 + seq.Race.RenderTicCount)
							{
								Renderer.PolyLine(pnt, ptr);
								// Other renderers than GDI+ get double width by drawing the same
								// polyline again one pixel to the right.
								if (PlotPar.DoubleLineWidth && Renderer.PlatformType != RendererType.WindowsGDIplus)
								{
									for (int i = 0; i < ptr; i++)
									{
										pnt[i].x++;
									}
									Renderer.PolyLine(pnt, ptr);
								}
								// The last point, with the one-pixel shift undone, is carried into
								// slot 0 so the next batch joins the previous one.
								if (ptr>1)
								{
									pnt[0].x = pnt[ptr - 1].x - (PlotPar.DoubleLineWidth && Renderer.PlatformType != RendererType.WindowsGDIplus ? 1 : 0);
									pnt[0].y = pnt[ptr - 1].y;
								}
								ptr = 1;
							}
						}
					}
					Renderer.PolyLine(pnt, ptr);
					if (PlotPar.DoubleLineWidth && Renderer.PlatformType != RendererType.WindowsGDIplus)
					{
						for (int i = 0; i < ptr; i++)
						{
							pnt[i].x++;
						}
						Renderer.PolyLine(pnt, ptr);
					}
				}
				else
				{
					// One point per tick, with the same flushing and carry-over.
					for (long ttick = ttick0; ttick < ttick1; ++ttick)
					{
						if (!Compound.SessionLink.Input.Autonomous)
						{
							if (ttick < MToDisplay.SafeBoundTickStart || ttick >= MToDisplay.SafeBoundTickStop)
								MToDisplay.ReadNewData(ttick, ReadModeGuide);
						}
						pnt[ptr].x = (int)(X0 + XCoord);
						pnt[ptr].y = Y0
							- (int)(MToDisplay.data[IntBufPtr + seq.CompositeChannelLink.DataIndex]
							* seq.YStretch + 0.5);
						IntBufPtr += MToDisplay.Rows;
						if (IntBufPtr >= AC) IntBufPtr -= AC;
						ptr++;
						XCoord += seq.Race.TimeStretch;
						if (ptr > pnt.Length - 5)
						{
							if (ttick + 3 < ttick0 + seq.Race.RenderTicCount)
							{
								Renderer.PolyLine(pnt, ptr);
								if (PlotPar.DoubleLineWidth && Renderer.PlatformType != RendererType.WindowsGDIplus)
								{
									for (int i = 0; i < ptr; i++)
									{
										pnt[i].x++;
									}
									Renderer.PolyLine(pnt, ptr);
								}
								if (ptr>1)
								{
									pnt[0].x = pnt[ptr - 1].x - (PlotPar.DoubleLineWidth && Renderer.PlatformType != RendererType.WindowsGDIplus ? 1 : 0);
									pnt[0].y = pnt[ptr - 1].y;
								}
								ptr = 1;
							}
						}
					}
					Renderer.PolyLine(pnt, ptr);
					if (PlotPar.DoubleLineWidth && Renderer.PlatformType != RendererType.WindowsGDIplus)
					{
						for (int i = 0; i < ptr; i++)
						{
							pnt[i].x++;
						}
						Renderer.PolyLine(pnt, ptr);
					}
				}
			}
			else
			{
				// The backward range runs from RenderTicStart down to just above RenderTicStart -
				// RenderTicCount, not below 0. The buffer pointer wraps from below 0 to the end.
				long ttick0 = seq.Race.RenderTicStart;
				long ttick1 = seq.Race.RenderTicStart - seq.Race.RenderTicCount;
				if (ttick1 < 0) ttick1 = 0;
				if (ttick0 <= ttick1) return;
				long x1c = seq.Race.RenderTicOffset - ttick0;
				if (x1c > 0)
				{
					XCoord += seq.Race.TimeStretch * x1c;
					ttick0 += x1c;
				}
				int IntBufPtr = (int)((ttick0 % MToDisplay.Cols) * MToDisplay.Rows);
				for (long ttick = ttick0; ttick > ttick1; --ttick)
				{
					if (!Compound.SessionLink.Input.Autonomous)
					{
						if (ttick < MToDisplay.SafeBoundTickStart || ttick >= MToDisplay.SafeBoundTickStop)
							MToDisplay.ReadNewData(ttick, ReadModeGuide);
					}
					pnt[ptr].x = (int)(X0 + XCoord);
					pnt[ptr].y =
						Y0 - (int)(MToDisplay.data[IntBufPtr + seq.CompositeChannelLink.DataIndex]
						* seq.YStretch + 0.5);
					IntBufPtr -= MToDisplay.Rows;
					if (IntBufPtr < 0) IntBufPtr += AC;
					ptr++;
					XCoord -= seq.Race.TimeStretch;
					// The backward walk flushes whenever the buffer is nearly full, and it shifts
					// the last point back before carrying it to slot 0.
					if (ptr > pnt.Length - 5)
					{
						Renderer.PolyLine(pnt, ptr);
						if (PlotPar.DoubleLineWidth && Renderer.PlatformType != RendererType.WindowsGDIplus)
						{
							for (int i = 0; i < ptr; i++)
							{
								pnt[i].x++;
							}
							Renderer.PolyLine(pnt, ptr);
							pnt[ptr - 1].x--;
						}
						pnt[0] = pnt[ptr - 1];
						ptr = 1;
					}
				}
				Renderer.PolyLine(pnt, ptr);
				if (PlotPar.DoubleLineWidth && Renderer.PlatformType != RendererType.WindowsGDIplus)
				{
					for (int i = 0; i < ptr; i++)
					{
						pnt[i].x++;
					}
					Renderer.PolyLine(pnt, ptr);
				}

			}
		}
		/// <summary>
		/// Draws text whose box starts at X and is ObjectWidth wide, showing only the part between
		/// FX and LastBackX. With X 90, FX 100, ObjectWidth 60 and LastBackX 400: OffY is 10, X2 is
		/// 100 and Width is 50, so source columns 10 to 60 are pasted at Left + 100.
		/// </summary>
		private void DrawNumericText(string Text, int FX, int X, int Y, int ObjectWidth,
			StampFontDescription Stamp, uint color)
		{
			int OffY = FX - X;
			if (OffY < 0) OffY = 0;
			int X2 = X;
			if (X2 < FX) X2 = FX;
			int Width = ObjectWidth - OffY;
			if (Width > 0)
			{
				if (X2 + Width > LastBackX) Width = LastBackX - X2;
			}
			if (Width <= 0) return;
			// On GDI+ the whole string is drawn at Left + X, since X2 - OffY equals X in both
			// cases, and it is clipped only to the back area.
			if (Renderer.PlatformType == RendererType.WindowsGDIplus)
			{
				Renderer.ReleaseGraphicContext();
				Renderer.GraphicsOverride.SetClip(Renderer.BackArea);
				using (SolidBrush SB = new SolidBrush(GraphicUtility.IntToColor(color, true)))
				{
					Renderer.GraphicsOverride.DrawString(Text, Stamp.FontObject, SB,
						Renderer.BackArea.Left + X2 - OffY, Y, Stamp.StringFormat);
				}
				
				Renderer.GraphicsOverride.ResetClip();
				Renderer.CaptureGraphicContext();
				return;
			}
			// Other renderers paste the part of the text image that starts OffY pixels in.
			Rectangle r = new Rectangle(OffY, 0, Width, Stamp.SymbolHeight);
			Renderer.PasteTextEx(Stamp, Text, Renderer.BackArea.Left + X2, Y, r, color);
		}
	}
}
