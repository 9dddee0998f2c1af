/*
 * Renders a trace bank's elements into a dashboard trend slot. Render passes the bank and its
 * tracer to DrawTracedData. DrawTracedData takes the line count from the bank's first element,
 * computes the horizontal edges and the zero line, and then calls one routine based on
 * DataDrawMode: polylines, min/max bars, gradient fills, or a stacked percent histogram. The
 * histogram routine writes pixels straight into the slot's shadow bitmap. Every routine places an
 * element at the X given by CollapsedOffsetToX of its tracer entry. The bank lines up with the
 * tail of the tracer list. A partial redraw starts from PartialStartIndex, which
 * UpdatePartialStartIndex copies from the tracer and ResetPartialStartIndex clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

using System.Diagnostics;

using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
{
	/// <summary>
	/// General filler for tracebanks
	/// </summary>
	partial class FillerTrace : FillerDataBank
	{
		/// <summary>
		/// Backing field for DataDrawMode, which decides the routine DrawTracedData calls.
		/// </summary>
		protected FillerDataDrawMode _DataDrawMode;
		/// <summary>
		/// One draw set per line, indexed 0..LineCount-1. CheckLineDrawList keeps it while the line
		/// count stays the same. DrawTracedMultiLine gives each set a new point list and pen on
		/// every call and destroys them all at the end.
		/// </summary>
		protected List<FillerLineDrawSet> lineDrawList;
		
		/// <summary>
		/// Pixel bounds for computed Y. CoarseLine clamps Y into [YLimitMin, YLimitMax], while Line
		/// drops any point that is not strictly inside.
		/// </summary>
		public const int YLimitMin = -100000;
		public const int YLimitMax = 100000;
		public const int YLimitOut = 100001;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Scaling"></param>
		/// <param name="Bank"></param>
		/// <param name="DataDrawMode"></param>
		/// <param name="Grouping"></param>
		/// <param name="RenderScope"></param>
		///<remarks>If Grouping is required in consequent class must correct bank type in base FillerDataBank </remarks>
		public FillerTrace(DashScaling Scaling, Ralvidor.ObsaNor.DataBankGeneric Bank,
			FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping, FillerRenderScope RenderScope)
			: base(Scaling, Bank, Grouping, RenderScope)
		{
			// Only the draw mode is kept here; scaling, bank, grouping and render scope go to the
			// base class.
			this.DataDrawMode = DataDrawMode;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Scaling"></param>
		/// <param name="Bank"></param>
		/// <param name="DataDrawMode"></param>
		/// <param name="Grouping"></param>
		/// <remarks>If Grouping is required in consequent class must correct bank type in base FillerDataBank</remarks>
		public FillerTrace(DashScaling Scaling, Ralvidor.ObsaNor.DataBankGeneric Bank,
			FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping)
			: base(Scaling, Bank, Grouping, FillerRenderScope.BaseReRender | FillerRenderScope.CompleteReRender |FillerRenderScope.OverPaint)
		{
			// Without an explicit scope, the filler asks for base re-render, complete re-render
			// and over-paint together.
			this.DataDrawMode = DataDrawMode;
		}

		/// <summary>
		/// The bank's traced elements drawn: all of them, or in a partial redraw those from the
		/// first new one on.
		/// </summary>
		public override void Render(Graphics g, bool Partial)
		{
			// Only a traced-element bank with a tracer is drawn. If PartialStartIndex is not
			// positive (for example -1 after UpdatePartialStartIndex found no start), a partial
			// render still begins at element 0.
			DataBankTracedElements bank = Bank as DataBankTracedElements;
			if (bank == null || bank.Tracer == null)
				return;
			DrawTracedData(g, bank, bank.Tracer, (Partial && PartialStartIndex > 0) ? PartialStartIndex : 0, Partial);
		}

		/// <summary>
		/// Y = 0 in belt best implementation
		/// </summary>
		/// <param name="Inverted"></param>
		/// <returns></returns>
		public double GetZeroY(bool Inverted = false)
		{
			// The zero line is the first scale parameter's TargetY, or 0 when the scaling is
			// missing or its parameters are not valid.
			if (Scaling != null && Scaling.ScaleParametersVaild)
			{
				return Scaling.Params[0].TargetY;
			}

			return 0.0;
		}

		/// <summary>
		/// 
		/// </summary>
		public FillerDataDrawMode DataDrawMode
		{
			get
			{
				return _DataDrawMode;
			}
			protected set
			{
				_DataDrawMode = value;
			}
		}

		protected virtual System.Drawing.Color GetLineColor(int LineIndex)
		{
			switch (LineIndex)
			{
				case 0:
                    return System.Drawing.Color.FromArgb(192, System.Drawing.Color.Green);
				case 1:
                    return System.Drawing.Color.FromArgb(192, System.Drawing.Color.Blue);
				case 2 :
                    return System.Drawing.Color.FromArgb(192, System.Drawing.Color.Red);
				case 3:
                    return System.Drawing.Color.FromArgb(192, System.Drawing.Color.Black);
				default:
					return CommonProc.GetRandomColor(false);
			}
		}

		/// <summary>
		/// Introduced to prevent variable initialisatons in bottelneck Draw functions
		/// </summary>
		/// <param name="LineCount"></param>
		/// <returns></returns>
		protected bool CheckLineDrawList(int LineCount)
		{
			// Zero lines returns false, and DrawTracedMultiLine then draws nothing and skips
			// DrawFinalPoint.
			if (LineCount == 0)
			{
				return false;
			}

			bool DoCreate = true;

			// A list of the same length is reused as it is. Any other length, including no list
			// yet, rebuilds one set per index with an empty point list.
			if(lineDrawList != null && lineDrawList.Count == LineCount)
			{
				DoCreate = false;
			}

			if(DoCreate)
			{
				lineDrawList = new List<FillerLineDrawSet>();
				for (int i = 0; i < LineCount; i++)
				{
					FillerLineDrawSet LogPens = new FillerLineDrawSet();
					LogPens.Index = i;
					LogPens.list = new List<Point>();
					lineDrawList.Add(LogPens);
				}


			}

			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="g"></param>
		/// <param name="trendSlot"></param>
		/// <param name="DrawBank"></param>
		/// <param name="tracer"></param>
		/// <param name="StartTraceIndex"></param>
		/// <param name="ZeroY"></param>
		/// <param name="LeftEdge"></param>
		/// <param name="RightEdge"></param>
		/// <param name="LineCount"></param>
		/// <param name="Partial"></param>
		protected virtual void DrawTracedMultiLine(System.Drawing.Graphics g, DashScrollerTrend trendSlot, DataBankTracedElements DrawBank, DataBankTracer tracer,
			
			int StartTraceIndex, 
			
			int ZeroY, int LeftEdge, int RightEdge, int LineCount, bool Partial
			)
		{
			// With no scale parameters, ScaleMode stays at its default, so values are scaled from
			// zero rather than from MinY.
			VerticalScaleMode ScaleMode = default(VerticalScaleMode);
			if (Scaling != null && Scaling.Params != null && Scaling.Params.Count > 0)
			{
				ScaleMode = Scaling.Params[0].ScaleMode;
			}

			double MinY = 0;
			// The factor converts a value to pixels. MinY is used only in AutoMin mode, and -1
			// means no usable scale, so nothing is drawn.
			double Factor = trendSlot.Layout.GetValueFactor(VirtualRect.Height, out MinY);

			if (Factor == -1)
			{
				return;
			}

			if (!CheckLineDrawList(LineCount))
			{
				return;
			}

			// Pens and point lists are always replaced here, so a reused draw set never keeps
			// points from an earlier call.
			foreach (FillerLineDrawSet LogPen in lineDrawList)
			{
				LogPen.list = new List<Point>();
				Color c = GetLineColor(LogPen.Index);
				LogPen.pen = new System.Drawing.Pen(c);
			}

			bool LastSample = false;

			// X for final solid line. We take into acoount switch to variable samples
			long NonSwitchedLength = Slot.Board.BoundSession.Parameters.TotalCollapsedSampleCountMax;
			
			// FinalX comes from the session's maximum collapsed sample count and is handed only to
			// DrawFinalPoint.
			int FinalX = CollapsedOffsetToX(NonSwitchedLength);

			// When the start index is already past the last tracer element, no polyline is drawn,
			// but DrawFinalPoint still runs.
			if (StartTraceIndex < tracer.DataElementCount)
			{
				foreach (FillerLineDrawSet LogPen in lineDrawList)
				{
					// Point.Empty marks a line that has no earlier point yet, so the first
					// CoarseLine point gets no step in front of it.
					LogPen.LastPoint = Point.Empty;
				}
				int X = -1;

				// The number of tracer entries ahead of the bank's first element. Example: with
				// 120 tracer entries and 100 bank elements the offset is 20, tracer entry 25 reads
				// bank element 5, and entries 0 to 19 are skipped.
				long ContHiddenOffset = tracer.DataElementCount - DrawBank.DataElementCount;

				//
				// Get under boarder index
				//
				int StartIndex = StartTraceIndex > 0 ? StartTraceIndex - 1 : 0;

				// The loop begins one element before StartTraceIndex, so a partial redraw joins
				// the new segment to the last point already drawn. StopAfterDraw lets one element
				// beyond RightEdge be drawn, so the line reaches the edge.
				bool StopAfterDraw = false;
				bool Arrayed = DrawBank.IsArrayedElements();

                for (int j = StartIndex; j < tracer.DataElementCount; j++ )
                {
					X = CollapsedOffsetToX(tracer.DataElementList[j].CollapsedOffset);

					// The loop stops once CollapsedOffsetToX returns Int32.MinValue.
					if (X <= Int32.MinValue)
					{
						break;
					}

					if (X > RightEdge)
					{
						// If the first new element is already past the right edge, nothing more is
						// collected. Only the element before it may have been added.
						if (j == StartTraceIndex)
						{
							break;
						}
						StopAfterDraw = true;
					}

					// LastSample tells DrawFinalPoint whether the loop reached the tracer's last
					// element.
					if (j == (tracer.DataElementCount - 1))
					{
						LastSample = true;
					}
					
					int IntraBankIndex = (int)(j - ContHiddenOffset);

					if (IntraBankIndex >= 0)
					{
						// In arrayed mode, value index i feeds line i. An element with more active
						// values than the first element has would index past lineDrawList.
						if (Arrayed)
						{
							DataElementArray Se = DrawBank.GetDataElement(IntraBankIndex)  as DataElementArray;
							if (Se != null)
							{
								Int32 ValY = 0;
								int i = 0;

								for (i = 0; i < Se.ActiveValues.Length; i++)
								{
									if (lineDrawList[i].pen.Color != Color.Transparent)
									{
										double RawY = 0;

										if (ScaleMode == VerticalScaleMode.AutoMin)
										{
											RawY = CommonProc.FloorDown((Se.ActiveValues[i] - MinY) * Factor);
										}
										else
										{
											RawY = Se.ActiveValues[i] * Factor;
										}
										// Screen Y grows downward, so a larger value is drawn
										// higher. Example: ZeroY 150, value 2.5 and factor 20 give
										// RawY 50 and ValY 100. In AutoMin mode, value 12.5 with
										// MinY 10 gives the same 100.
										ValY = ZeroY - CommonProc.FloorDown(RawY);

										// CoarseLine draws steps: a horizontal run at the old Y,
										// then a vertical move. Example: after (10,100), a new
										// point (14,80) adds (14,100) and then (14,80).
										if (DataDrawMode == FillerDataDrawMode.CoarseLine)
										{

											if (ValY < YLimitMin)
											{
												ValY = YLimitMin;
											}
											if (ValY > YLimitMax)
											{
												ValY = YLimitMax;
											}

											System.Drawing.Point LoPoint = lineDrawList[i].LastPoint;
											System.Drawing.Point NuPoint = new System.Drawing.Point(X, ValY);
											if (LoPoint != Point.Empty)
											{
												lineDrawList[i].list.Add(new Point(X, LoPoint.Y));
											}
											lineDrawList[i].list.Add(NuPoint);

											lineDrawList[i].LastPoint = NuPoint;
										}
										else
										{
											// In Line mode, out-of-range points are left out, and
											// the polyline joins the neighbouring points directly.
											if (ValY > YLimitMin && ValY < YLimitMax)
											{
												lineDrawList[i].list.Add(new Point(X, ValY));
											}
										}
									}
								}
							}
						}
						else
						{
							DataElementSingle Se = DrawBank.GetDataElement(IntraBankIndex) as DataElementSingle;

							if (Se != null)
							{
								double RawY = 0;
								if (ScaleMode == VerticalScaleMode.AutoMin)
								{
									RawY = CommonProc.FloorDown((Se.Value - MinY) * Factor);
								}
								else
								{
									RawY = Se.Value * Factor;
								}

								// Single values round toward the zero line: CeilUp for a negative
								// raw Y and FloorDown otherwise.
								Int32 ValY = ZeroY - ((RawY < 0) ?
									CommonProc.CeilUp(RawY) : CommonProc.FloorDown(RawY));

								if (DataDrawMode == FillerDataDrawMode.CoarseLine)
								{
									if (ValY < YLimitMin)
									{
										ValY = YLimitMin;
									}
									if (ValY > YLimitMax)
									{
										ValY = YLimitMax;
									}

									System.Drawing.Point LoPoint = lineDrawList[0].LastPoint;
									System.Drawing.Point NuPoint = new System.Drawing.Point(X, ValY);

									if (LoPoint != Point.Empty)
									{										
										lineDrawList[0].list.Add(new Point(X, LoPoint.Y));
									}
									lineDrawList[0].list.Add(NuPoint);

									lineDrawList[0].LastPoint = NuPoint;
								}
								else
								{
									if (ValY > YLimitMin && ValY < YLimitMax)
									{
										lineDrawList[0].list.Add(new System.Drawing.Point(X, ValY));
									}
								}
							}
						}

						// The stop is checked only after a visible bank element. A tracer entry
						// with no bank element past the edge does not end the loop.
						if (StopAfterDraw)
						{
							break;
						}
					}
				}

				foreach (FillerLineDrawSet LogPen in lineDrawList)
				{
					// Each line is drawn once as a polyline from its collected points.
					GraphicUtility.DrawOptimizedPolyline(g, LogPen.pen, LogPen.list, false);
				}
			}

			// The hook runs after the polylines, so derived classes can draw over them.
			DrawFinalPoint(g, trendSlot, LastSample, FinalX);

			// Every draw set is destroyed after drawing, which is why the next call recreates the
			// pens and point lists.
			foreach (FillerLineDrawSet delink in lineDrawList)
			{
				delink.Destroy();
			}
		}

		/// <summary>
		/// Virtual final main line point drawer --- 
		/// Also used for additional drawing (for example, additional AVG lines
		/// </summary>
		/// <param name="g"></param>
		/// <param name="trendSlot"></param>
		/// <param name="LastSample"></param>
		/// <param name="FinalX"></param>
		protected virtual void DrawFinalPoint(System.Drawing.Graphics g, DashScrollerTrend trendSlot, bool LastSample,
			int FinalX
			)
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="g"></param>
		/// <param name="DrawBank"></param>
		/// <param name="tracer"></param>
		/// <param name="StartTraceIndex"></param>
		/// <param name="ZeroY"></param>
		/// <param name="LeftEdge"></param>
		/// <param name="RightEdge"></param>
		protected virtual void DrawTracedStatBars(System.Drawing.Graphics g, DashScrollerTrend trendSlot, DataBankTracedElements DrawBank, DataBankTracer tracer,
			
			int StartTraceIndex, 
			
			int ZeroY, int LeftEdge, int RightEdge, bool Partial
			)
		{
			// -1 means no usable scale factor, and nothing is drawn.
			double Factor = trendSlot.Layout.GetValueFactor(VirtualRect.Height);

			if (Factor == -1)
			{
				return;
			}

			// Bars use the kind's foreground colour, or a random colour when the board is in debug
			// drawing mode.
			System.Drawing.Color FabColor = trendSlot.Layout.KindPars.ForeColor;


			if (trendSlot.Board.DebugDrawing)
			{
				FabColor = CommonProc.GetRandomColor(false);
			}

			int PrevX;
			int NextX;
			// FinalX carries the right end of the previous bar. It starts at -10000 so that the
			// first bar is clamped to LeftEdge unless variable mode sets a start.
			int FinalX = -10000;

			int x = 0;
			// In variable mode, the routine passes FinalX as the start X and x as the end X.
			// Otherwise the last bar ends at the X of the slot's maximum sample count.
			if (((DashboardConfigParametersBase) trendSlot.Board.Pars).Layout.TimeLinePar.VariableTotalSamplesMode)
			{
				x = -1;
				UpdateVariableModeDrawingBounds(tracer, StartTraceIndex, Partial, ref FinalX, ref x);
			}
			else
			{
				x = CollapsedOffsetToX(Slot.TotalSamplesMax);
			}

			// The same tracer-to-bank offset as in the line drawing; tracer entries with no bank
			// element are skipped.
			long ContHiddenOffset = tracer.DataElementCount - DrawBank.DataElementCount;

			
			// Each bar spans from the previous bar's end to the next element's X. Example: with
			// element Xs 10, 14 and 20 and an end x of 25, the bars are LeftEdge–14, 14–20 and
			// 20–25.
			for (int i = StartTraceIndex; i < tracer.DataElementCount; i++)
			{
				PrevX = FinalX;

				if (i < tracer.DataElementCount - 1)
				{
					NextX = CollapsedOffsetToX(tracer.DataElementList[i + 1].CollapsedOffset);
				}
				else
				{
					NextX = x;
				}
				FinalX = NextX;


				// A bar whose right end is negative lies fully left of the drawing area and is
				// skipped. A bar starting past RightEdge ends the loop.
				if (NextX >= 0)
				{
					if (PrevX > RightEdge)
					{
						break;
					}

					if (PrevX < LeftEdge)
					{
						PrevX = LeftEdge;
					}

					if (NextX > RightEdge)
					{
						NextX = RightEdge;
					}

					int IntraBankIndex = (int)(i - ContHiddenOffset);

					if (IntraBankIndex >= 0)
					{
						DataElementStats Se = DrawBank.GetDataElement(IntraBankIndex) as DataElementStats;

						if (Se != null)
						{

							// Min and max are scaled from zero and handed to DrawVerticalBarDouble
							// as a pair of Ys from the zero line.
							double RawYmax = (Se.ValueMax) * Factor;
							int VallYmax = ZeroY - CommonProc.FloorDown(RawYmax);

							double RawYmin = (Se.ValueMin) * Factor;
							int VallYmin = ZeroY - CommonProc.FloorDown(RawYmin);

							DrawVerticalBarDouble(g, FabColor, PrevX, NextX, VallYmax, VallYmin, true);
						}
					}
				}
			}
		}


		/// <summary>
		/// Paints each element's span over the whole height in a shade between the kind's back
		/// and fore colours, darker the higher its value stands on the slot's scale. An element of
		/// an array (a spectrum) is painted bin by bin up the height, the scale's bins from its low
		/// end at the bottom, each shaded by its value within the slot's gradient range.
		/// </summary>
		protected virtual void DrawTracedGradient(System.Drawing.Graphics g, DashScrollerTrend trendSlot, DataBankTracedElements DrawBank, DataBankTracer tracer,
			int StartTraceIndex, int ZeroY, int LeftEdge, int RightEdge, bool Partial)
		{
			// An empty or inverted scale range leaves the slot unpainted.
			double Low = 0, High = 0;
			trendSlot.Layout.GetDoubleScales(ref Low, ref High);
			if (High <= Low)
			{
				return;
			}
			// The ARGB colours are taken as uint for GraphicUtility.GetDissolveColor, which mixes
			// between them by percent.
			uint Back = (uint)trendSlot.Layout.KindPars.BackColor.ToArgb();
			uint Fore = (uint)trendSlot.Layout.KindPars.ForeColor.ToArgb();
			long ContHiddenOffset = tracer.DataElementCount - DrawBank.DataElementCount;
			int PrevX = LeftEdge;
			// Drawing starts at LeftEdge whatever StartTraceIndex is, and it stops once a span has
			// reached RightEdge.
			for (int i = StartTraceIndex; i < tracer.DataElementCount && PrevX <= RightEdge; i++)
			{
				// A span runs to the next element's X. The last span runs to the X of the slot's
				// maximum sample count.
				int NextX = i < tracer.DataElementCount - 1 ? CollapsedOffsetToX(tracer.DataElementList[i + 1].CollapsedOffset) : CollapsedOffsetToX(Slot.TotalSamplesMax);
				if (NextX > RightEdge)
				{
					NextX = RightEdge;
				}
				int IntraBankIndex = (int)(i - ContHiddenOffset);
				// Both casts are tried, so an array element becomes a binned column and a single
				// element becomes a full-height fill.
				DataElementArray Sa = IntraBankIndex >= 0 ? DrawBank.GetDataElement(IntraBankIndex) as DataElementArray : null;
				if (Sa != null && Sa.ActiveValues != null && NextX > PrevX)
					DrawGradientColumn(g, trendSlot.Layout, Sa.ActiveValues, Low, High, Back, Fore, PrevX, NextX);
				DataElementSingle Se = IntraBankIndex >= 0 ? DrawBank.GetDataElement(IntraBankIndex) as DataElementSingle : null;
				if (Se != null && NextX > PrevX)
				{
					// The value's place in the scale, clamped to 0–100. Example: Low 0, High 50
					// and value 20 give 40 percent.
					int Percent = (int)Math.Max(0, Math.Min(100, (Se.Value - Low) * 100 / (High - Low)));
					using (SolidBrush Brush = new SolidBrush(System.Drawing.Color.FromArgb((int)GraphicUtility.GetDissolveColor(Back, Fore, Percent))))
					{
						g.FillRectangle(Brush, PrevX, VirtualRect.Top, NextX - PrevX, VirtualRect.Height);
					}
				}
				// PrevX never moves left, so a span with NextX at or before PrevX is skipped.
				PrevX = Math.Max(PrevX, NextX);
			}
		}

		/// <summary>One column of a gradient array: bins Low..High up the height, shaded within the gradient's range (else 0..1).</summary>
		private void DrawGradientColumn(System.Drawing.Graphics g, TrendSlotLayout Layout, float[] Values, double Low, double High, uint Back, uint Fore, int X1, int X2)
		{
			// Shading uses the gradient adjustment's normalised range when one exists, and 0..1
			// otherwise.
			GradientScaleAdjust adj = Layout.Adj_GradientScale;
			double From = (adj != null) ? adj.Norm_From : 0, To = (adj != null) ? adj.Norm_To : 1;
			// Bin b fills from Low to High up the height. Example: height 200 with Low 0 and High
			// 50 gives 4 px per bin, so bin 10 spans from Bottom-44 to Bottom-40.
			double BinHeight = VirtualRect.Height / (High - Low);
			// Only bins that exist in Values and fall in the scale range are drawn.
			for (int bin = Math.Max(0, (int)Low); bin < Math.Min(Values.Length, (int)Math.Ceiling(High)); bin++)
			{
				int Y2 = VirtualRect.Bottom - (int)((bin - Low) * BinHeight);
				int Y1 = VirtualRect.Bottom - (int)((bin + 1 - Low) * BinHeight);
				// When the range is empty or inverted, every bin gets the full foreground colour
				// (100 percent).
				int Percent = (To > From) ? (int)Math.Max(0, Math.Min(100, (Values[bin] - From) * 100 / (To - From))) : 100;
				using (SolidBrush Brush = new SolidBrush(System.Drawing.Color.FromArgb((int)GraphicUtility.GetDissolveColor(Back, Fore, Percent))))
					g.FillRectangle(Brush, X1, Y1, X2 - X1, Math.Max(1, Y2 - Y1));
			}
		}

		/// <summary>
		/// The value is mapped to floor((Value-ScaleMin)*ScaleFactor) and clamped to
		/// 0..PaletteMaxIndex. Example: 7.5 with min 5 and factor 4 gives 10, which is clamped to 8
		/// when the maximum is 8.
		/// </summary>
		protected virtual int ValueToPaletteIndex(double Value, double ScaleMin, double ScaleFactor, int PaletteMaxIndex, DataValueMode dataValueMode)
		{
			int maxPal = CommonProc.FloorDown((Value - ScaleMin) * ScaleFactor);

			if (maxPal < 0)
			{
				maxPal = 0;
			}
			if (maxPal > PaletteMaxIndex)
			{
				maxPal = PaletteMaxIndex;
			}

			return maxPal;
		}

		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="g"></param>
		/// <param name="trendSlot"></param>
		/// <param name="DrawBank"></param>
		/// <param name="tracer"></param>
		/// <param name="StartTraceIndex"></param>
		/// <param name="ZeroY"></param>
		/// <param name="LeftEdge"></param>
		/// <param name="RightEdge"></param>
		/// <param name="ActiveValuesLength_"></param>
		/// <param name="Partial"></param>
		protected virtual unsafe void DrawPercentHistogramm(System.Drawing.Graphics g, DashScrollerTrend trendSlot, DataBankTracedElements DrawBank, DataBankTracer tracer,

		int StartTraceIndex, int ZeroY, int LeftEdge, int RightEdge, int ActiveValuesLength_,

		bool Partial
		)
		{
			// An empty tracer draws nothing, and neither bitmap nor palette is touched.
			int ElementCount = tracer.DataElementCount;

			if (ElementCount <= 0)
			{
				return;
			}

			// Pixels go straight into the slot's shadow bitmap, not through g. The bitmap is read
			// through uint pointers, so it must hold 32 bits per pixel.
			Bitmap bitmapForDraw = Slot.bitmapNestedShadow;

			int bmWidthUp = bitmapForDraw.Width;
			int bmHeightUp = bitmapForDraw.Height;

			// Average pixels per element. Up to one pixel selects the grouping branch, which
			// merges elements that land on the same column. Wider elements get one column each.
			double DataElementWidth = (double)VirtualRect.Width / ElementCount;

			if (DataElementWidth == 0)
			{
				return;
			}

			// Bottom holds the rectangle's top row and Top its bottom row, so the stacked bands
			// fill rows downward from VirtualRect.Top.
			int Bottom = VirtualRect.Top;
			int Top = VirtualRect.Bottom;

			int ScaleRange = ((int)(VirtualRect.Height)) >> 0;
			int ScaleMin = VirtualRect.Top;

			// Preparing palette
			uint[] ApplyPalette = GetPercentHistogrammPalette(ActiveValuesLength_);

			// Pinning the palette keeps its address fixed during pointer writes. Band colour
			// indexes range below ActiveValuesLength_, so they stay inside the palette.
			fixed (uint* pln = &ApplyPalette[0])
			{
				BitmapData bmLocked = null;

				try
				{
					// The whole bitmap is locked in its own pixel format. The finally block
					// unlocks it, including on the early returns.
					bmLocked = bitmapForDraw.LockBits(new Rectangle(0, 0, bmWidthUp, bmHeightUp), ImageLockMode.ReadWrite, bitmapForDraw.PixelFormat);
					// Stride is converted from bytes to pixels, so pixel (x, row) sits at pWbm +
					// Stride*row + x.
					uint* pWbm = (uint*)bmLocked.Scan0;
					

					// Considering that bitmap can have different Stride because of clipping size as unmultiply of four
					int Stride = bmLocked.Stride / 4;

					int Xn = 0;
					// -10000 marks "no start column yet". Variable mode may replace it with a
					// start X; if not, the first group starts at its element's X.
					int Xn1 = -10000;

					int PrevX;
					int FinalX = -1;

					int i = 0;

					long ContHiddenOffset = tracer.DataElementCount - DrawBank.DataElementCount;

					if (DataElementWidth <= 1)
					{
						//
						// Fit the initial X position
						//
						if (((DashboardConfigParametersBase) trendSlot.Board.Pars).Layout.TimeLinePar.
						    VariableTotalSamplesMode)
						{
							FinalX = -1;
							// Here Xn1 receives the start X and FinalX the end X of the last
							// element.
							UpdateVariableModeDrawingBounds(tracer, StartTraceIndex, Partial, ref Xn1, ref FinalX);
						}
						else
						{
							FinalX = CollapsedOffsetToX(Slot.TotalSamplesMax);
						}

						PrevX = Xn1;
						i = StartTraceIndex;
						// Each pass groups element i with the following elements that map to the
						// same X. The column runs from PrevX to the first greater X, or to FinalX
						// at the end. Example: Xs 5, 5, 5, 6 make one column 5–6 from elements 0
						// to 2.
						while (i < ElementCount)
						{
							if (PrevX == -10000)
							{
								PrevX = CollapsedOffsetToX(tracer.DataElementList[i].CollapsedOffset);
							}
							Xn = PrevX;
							int TempIndex = i;
							int j = i;
							
							// Edged trace
							bool go;
							do
							{
								j++;
								go = false;
									if (j < tracer.DataElementList.Count)
									{
										Xn = CollapsedOffsetToX(tracer.DataElementList[j].CollapsedOffset);
										if (Xn > PrevX)
										{
											go = true;
										}
									}
									else
									{
										Xn = FinalX;
										go = true;
									}
								
							} while (!go);
							i = j;
							int Ej = j;
							// Ej bounds the aggregation range to existing elements.
							if (Ej > ElementCount)
							{
								Ej = ElementCount;
							}

							// A column ending left of zero is not drawn and PrevX is not advanced
							// for it.
							if (Xn >= 0)
							{
								// Once the column start reaches the bitmap width, no later
								// column can be visible, so drawing stops; the lock is released in
								// finally.
								if (PrevX >= bmWidthUp)
								{
									return;
								}

								// Columns are clamped to LeftEdge on the left and to the bitmap
								// width on the right, so writes stay inside each scan line.
								if (PrevX < LeftEdge)
								{
									PrevX = LeftEdge;
								}

								if (Xn > bmWidthUp)
								{
									Xn = bmWidthUp;
								}
							
								bool DataExists = false;
							
								//
								// De-facto make total summ
								//

								float[] ResultCoverage = new float[ActiveValuesLength_];
								// For each value index below the element's ActiveValues length,
								// the magnitudes from Values are added across the group, both per
								// bin and in total.
								float TotalSumm = 0;

								for (int k = TempIndex; k < Ej; ++k)
								{
									if ((k - ContHiddenOffset) >= 0)
									{
										DataElementArray Se = DrawBank.GetDataElement((int)(k - ContHiddenOffset)) as DataElementArray;

										if (Se != null)
										{
											for (int c = 0; c < Se.ActiveValues.Length; c++)
											{

												var Vol = Se.Values[c];
												if (Vol < 0)
												{
													Vol = -Vol;
												}

												ResultCoverage[c] += Vol;
												TotalSumm += Vol;
											}
											DataExists = true;
										}
									}
								}
								//
								// De-facto fill pixles
								//

								float CurrY = 0;

								// Stacking starts at the top row of the virtual area.
								int PrevY = Bottom;
								
								int CurrC = -1;
								if (DataExists)
								{
									if (TotalSumm > 0)
									{
										
										// Each bin's band ends at its cumulative share of the
										// height, and the last band always ends at Top. Example:
										// height 100 starting at row 0 with sums 1 and 3 fills
										// rows 0–24 with colour 0 and rows 25–99 with colour 1.
										for (int cz = 0; cz < ResultCoverage.Length; cz++)
										{
											var CurrLocalArrayLimitParameterValue = ResultCoverage[cz];
											if (CurrLocalArrayLimitParameterValue < 0)
											{
												CurrLocalArrayLimitParameterValue = -CurrLocalArrayLimitParameterValue;
											}
											int NextC = cz;
											int NextY = Top;
											if (cz < (ResultCoverage.Length - 1) && TotalSumm != 0)
											{
												NextY = CommonProc.FloorDown((CurrLocalArrayLimitParameterValue + CurrY) * ScaleRange / TotalSumm) +
												        ScaleMin;
												
											}

											// A band that rounds to no rows, or that would pass
											// Top, is not painted. PrevY stays where it is, so the
											// next band covers those rows.
											bool DrawHo = !(NextY <= PrevY || NextY > Top);
											// Corrects same colors with discret coverage vertical calculations

											if (cz == ResultCoverage.Length - 1 && CurrC == -1)
											{
												NextC = 0;
											}

											if (DrawHo)
											{
												int z_FrontTick = PrevY;
												for (int row = z_FrontTick; row < NextY; row++)
												{

													int Sm = Stride * row;
													if (Sm >= 0)
													{
														// A column one pixel wide or less writes only the
														// pixel at PrevX.
														if ((Xn - PrevX) > 1)
														{
															for (int k = PrevX; k < Xn; ++k)
															{
																*(pWbm + Sm + k) = *(pln + NextC);
															}
														}
														else
														{
															*(pWbm + Sm + PrevX) = *(pln + NextC);
														}
													}
												}
												PrevY = NextY;
											}
											CurrC = NextC;
											CurrY += CurrLocalArrayLimitParameterValue;
										}
									}
									else
									{
										//
										// If empty just paint it white
										//
										int Ntt = Top;
										// A group whose magnitudes sum to zero is painted in the
										// opaque system window colour over its remaining rows.
										uint Colr = (uint)(SystemColors.Window.ToArgb() | 0xff000000);
										for (int cz = PrevY; cz < Ntt; cz++)
										{
											int Sm = Stride * cz;
											if (Sm >= 0)
											{
												for (int k = PrevX; k < Xn; ++k)
												{
													*(pWbm + Sm + k) = Colr;
												}
											}
										}
									}
								}
								
								// The next group's column starts where this one ended, which
								// leaves no gaps between columns.
								PrevX = Xn;
							}
						}
						// The grouping branch ends here. The finally block still releases the
						// lock.
						return;
					}

					//
					// Fit the initial X position
					//
					if (((DashboardConfigParametersBase) trendSlot.Board.Pars).Layout.TimeLinePar.
					    VariableTotalSamplesMode)
					{
						FinalX = -1;
						UpdateVariableModeDrawingBounds(tracer, StartTraceIndex, Partial, ref Xn1, ref FinalX);
					}
					else
					{
						FinalX = CollapsedOffsetToX(Slot.TotalSamplesMax);
					}

					// Each element's column runs from the previous column's end (Xn1) to the next
					// element's X, or to FinalX for the last element.
					for (i = StartTraceIndex; i < ElementCount; i++)
					{
						PrevX = Xn1;

						if (i < ElementCount - 1)
						{
							Xn = CollapsedOffsetToX(tracer.DataElementList[i + 1].CollapsedOffset);
						}
						else
						{
							Xn = FinalX;
						}
						Xn1 = Xn;


						if (Xn >= 0)
						{
							// Drawing stops once a column would start beyond the bitmap width.
							if (PrevX > bmWidthUp)
							{
								return;
							}

							if (PrevX < LeftEdge)
							{
								PrevX = LeftEdge;
							}

							if (Xn > bmWidthUp)
							{
								Xn = bmWidthUp;
							}

							int IntraBankIndex = (int) (i - ContHiddenOffset);

							if (IntraBankIndex >= 0)
							{
								DataElementArray Se = DrawBank.GetDataElement(IntraBankIndex) as DataElementArray;
								if (Se != null)
								{
									//
									// De-facto make total summ
									//

									float TotalSumm = 0f;

									// The total comes from the magnitudes of ActiveValues, and the
									// bands below read Values[k] for the same indexes.
									foreach (float Vol in Se.ActiveValues)
									{
										if (Vol > 0)
										{
											TotalSumm += Vol;
										}
										else
										{
											TotalSumm += -Vol;
										}
									}

									//
									// De-facto fill pixles
									//

									float CurrY = 0;
									int PrevY = Bottom;
									
									int CurrC = -1;
									if(TotalSumm > 0)
									{
										for (int k = 0; k < Se.ActiveValues.Length; k++)
										{
											var CurrLocalArrayLimitParameterValue = Se.Values[k];

											if (CurrLocalArrayLimitParameterValue < 0)
											{
												CurrLocalArrayLimitParameterValue = -CurrLocalArrayLimitParameterValue;
											}

											int NextC = k;
											int NextY = Top;
											if (k < (Se.ActiveValues.Length - 1) && TotalSumm != 0)
											{
												// The same cumulative-share band formula as the
												// grouping branch, applied to one element.
												NextY = CommonProc.FloorDown((CurrLocalArrayLimitParameterValue + CurrY) * ScaleRange / TotalSumm) + ScaleMin;
											}

											bool DrawHo = !(NextY <= PrevY || NextY > Top);
											// Corrects same colors with discret coverage vertical calculations

											if (k == Se.ActiveValues.Length - 1 && CurrC == -1)
											{
												NextC = 0;
											}

											if (DrawHo)
											{
												for (int j = PrevY; j < NextY; j++)
												{
													int Sm = Stride * j;
													if (Sm >= 0)
													{
														for (int z = PrevX; z < Xn; ++z)
														{
															*(pWbm + Sm + z) = *(pln + NextC);
														}
													}
												}
												PrevY = NextY;
											}
											CurrC = NextC;
											CurrY += CurrLocalArrayLimitParameterValue;
										}
									}
									else
									{
										//
										// If empty just paint it white
										//
										int Ntt = Top;
										uint Colr = (uint)(SystemColors.Window.ToArgb() | 0xff000000);
										for (int j = PrevY; j < Ntt; j++)
										{
											int Sm = Stride * j;
											if (Sm >= 0)
											{
												for (int z = PrevX; z < Xn; ++z)
												{
													*(pWbm + Sm + z) = Colr;
												}
											}
										}
									}
								}
							}
						}
					}
				}
				finally
				{
					//
					// Removing lock
					//
					if (bmLocked != null)
					{
						bitmapForDraw.UnlockBits(bmLocked);
					}
				}
			}
		}

		/// <summary>
		/// Each bin gets an opaque colour from CommonProc.GetRandom over the 24-bit colour range,
		/// with alpha 0xFF. A new array is built on every call.
		/// </summary>
		protected virtual uint[] GetPercentHistogrammPalette(int ActiveValuesLength)
		{
			uint[] ApplyPaletteLocal = new uint[ActiveValuesLength];

			for (int i = 0; i < ApplyPaletteLocal.Length; i++)
			{
				ApplyPaletteLocal[i] = (uint)((CommonProc.GetRandom(0xffffff)) | ((0xff << 0x18)));
			}

			return ApplyPaletteLocal;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Partial"></param>
		protected virtual void PrepareDrawing(bool Partial)
		{
		}

		/// <summary>
		/// Zero Y shifted by the offset of the virtual area inside the whole slot area
		/// </summary>
		/// <returns></returns>
		protected int GetCorrectedZeroY()
		{
			// The zero line is shifted by the gap between the whole area's top and the virtual
			// area's top. Example: TargetY 100, whole top 40 and virtual top 10 give 130.
			DashArea VirtualArea = Slot.GetVirtualArea();
			int AreaShift = Slot.WholeArea.Rect.Top - VirtualArea.Rect.Top;
			return (int)GetZeroY(false) + AreaShift;
		}

		/// <summary>
		/// Draws traced data according to the data draw mode
		/// </summary>
		/// <param name="g"></param>
		/// <param name="DrawBank"></param>
		/// <param name="tracer"></param>
		/// <param name="StartTraceIndex"></param>
		/// <param name="Partial"></param>
		public virtual void DrawTracedData(System.Drawing.Graphics g, DataBankTracedElements DrawBank, DataBankTracer tracer,
			int StartTraceIndex, bool Partial)
		{
			// The draw routines read trendSlot.Layout, so the slot is expected to be a
			// DashScrollerTrend.
			DashScrollerTrend trendSlot = Slot as DashScrollerTrend;

			// The preparation hook runs before the empty-bank check, so it runs even when nothing
			// is drawn.
			PrepareDrawing(Partial);

			if (DrawBank.DataElementCount == 0)
			{
				return;
			}

			// The line count is taken from element 0: the length of its active values for arrays,
			// 1 for single values. Any other element type draws nothing.
			int LineCount = 1;

			DataElementArray FirstArray = DrawBank.GetDataElement(0) as DataElementArray;
			if (FirstArray != null)
			{
				float[] ActiveValues = FirstArray.ActiveValues;
				if (ActiveValues == null)
				{
					return;
				}

				LineCount = ActiveValues.Length;
				if (LineCount <= 0)
				{
					return;
				}
			}
			else if (!(DrawBank.GetDataElement(0) is DataElementSingle))
			{
				return;
			}

			int LeftEdge = Slot.GetLeftFillerDrawLimit(false);
			int RightEdge = Slot.GetRightFillerDrawLimit(false);
			int ZeroY = GetCorrectedZeroY();

			// Gradient and SingleLineGradient share one routine. Unlisted modes draw nothing.
			switch (DataDrawMode)
			{
				case FillerDataDrawMode.Line:
				case FillerDataDrawMode.CoarseLine:
					DrawTracedMultiLine(g, trendSlot, DrawBank, tracer, StartTraceIndex, ZeroY, LeftEdge, RightEdge, LineCount, Partial);
					break;

				case FillerDataDrawMode.StatVerticalBar:
					DrawTracedStatBars(g, trendSlot, DrawBank, tracer, StartTraceIndex, ZeroY, LeftEdge, RightEdge, Partial);
					break;

				case FillerDataDrawMode.Gradient:
					DrawTracedGradient(g, trendSlot, DrawBank, tracer, StartTraceIndex, ZeroY, LeftEdge, RightEdge, Partial);
					break;

				case FillerDataDrawMode.SingleLineGradient:
					DrawTracedGradient(g, trendSlot, DrawBank, tracer, StartTraceIndex, ZeroY, LeftEdge, RightEdge, Partial);
					break;

				case FillerDataDrawMode.PercentHistogramm:
					DrawPercentHistogramm(g, trendSlot, DrawBank, tracer, StartTraceIndex, ZeroY, LeftEdge, RightEdge, LineCount, Partial);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Trace contained a single data elements
		/// Let us figure out, maybe during this operation we have to update samples or not.
		/// </summary>
		/// <returns>True if sample amount changed</returns>
		public override bool UpdatePartialStartIndex()
		{

			// Returns true only when a trend stopped by an error is re-checked against the bank
			// and comes back with no error.
			var flag = false;

			// We need to update base array indexes	

			DataBankTracedElements DrawStatBank = Bank as DataBankTracedElements;
			if (DrawStatBank != null && DrawStatBank.Tracer != null)
			{
				// When the tracer has no partial start, -1 is stored, and Render then redraws from
				// element 0.
				if (DrawStatBank.Tracer.PartialStartIndex != null)
				{
					PartialStartIndex = (int)DrawStatBank.Tracer.PartialStartIndex;
					var tSlot = Slot as DashScrollerTrend;
					// The slot is cast without a check, so this path expects a DashScrollerTrend.
					if (tSlot.Layout.ErrorState ==  TrendErrorState.Stopped)
					{
						tSlot.UpdateError(DrawStatBank, true);
						if (tSlot.Layout.ErrorState == TrendErrorState.NoError)
						{
							flag = true;
						}
					}
				}
				else
				{
					PartialStartIndex = -1;
				}
			}

			return flag;
		}

		/// <summary>
		/// 
		/// </summary>
		public override void ResetPartialStartIndex()
		{
			DataBankTracedElements DrawStatBank = Bank as DataBankTracedElements;
			if (DrawStatBank != null && DrawStatBank.Tracer != null)
			{
				// Clearing the tracer's start means the next UpdatePartialStartIndex sets -1 until
				// the tracer records a new start.
				DrawStatBank.Tracer.PartialStartIndex = null;
			}
		}

		/// <summary>
		/// Updates variable mode bounds
		/// </summary>
		/// <param name="tracer"></param>
		/// <param name="StartIndex"></param>
		/// <param name="Partial"></param>
		/// <param name="PrevX">Will be updated if Partial == true</param>
		/// <param name="FinalX">Will be updated always this function is invoked</param>
		protected virtual void UpdateVariableModeDrawingBounds(DataBankTracer tracer, int StartIndex, bool Partial,

			ref int PrevX, ref int FinalX)
		{

			// A partial redraw from an existing element past the first starts at that element's X.
			// Otherwise PrevX keeps the caller's value unless the first-element rule below
			// applies.
			if (Partial)
			{
				if (StartIndex > 0 && StartIndex < tracer.DataElementList.Count)
				{
					long offset = tracer.DataElementList[StartIndex].CollapsedOffset;
					PrevX = CollapsedOffsetToX(offset);
				}
			}

			// With a positive default increment, the end X is placed one increment after the last
			// element. Example: increment 10 and last offset 200 give the X of offset 210. Without
			// an increment, FinalX keeps the caller's value.
			if (tracer.DefaultOffsetInc > 0)
			{
				var lastElement = tracer.GetLastDataElement();
				if (lastElement != null)
				{
					long offset = lastElement.CollapsedOffset + tracer.DefaultOffsetInc;
					FinalX = CollapsedOffsetToX(offset);
				}

				// A draw from index 0 starts one increment before the first element, but not
				// before offset 0. Example: a first offset of 25 gives 15, and 5 gives 0.
				if (StartIndex == 0)
				{
					long firstOffset = tracer.GetFirstDataElement().CollapsedOffset - tracer.DefaultOffsetInc;
					if (firstOffset > 0)
					{
						PrevX = CollapsedOffsetToX(firstOffset);
					}
					else
					{
						PrevX = CollapsedOffsetToX(0);
					}
				}
			}
		}


		/// <summary>
		/// Picks a small icon resource for the spectrum value mode and returns null for any other
		/// mode.
		/// </summary>
		protected Image GetValueModeThumbnail(DataValueMode valueMode)
		{
			switch (valueMode)
			{
				case DataValueMode.EstimatedPower:
					return Ralvidor.GARLARAView.Properties.Resources.Spectrum_Power_16;

				case DataValueMode.Amplitude:
					return Ralvidor.GARLARAView.Properties.Resources.Spectrum_Amplitude_16;

				case DataValueMode.SqrtAmplitude:
					return Ralvidor.GARLARAView.Properties.Resources.Spectrum_SQRAmplitude_16;

				default:
					return null;
			}
		}
		

		//----------------------------------------------------------------------
		//
		//---------------------- Inner utilities -------------------------------
		//
		//----------------------------------------------------------------------

		public struct TexelBounds
		{
			public int y_;
			public int TexelY;
			public int ScanLineY;
			public int TexelStart;
			public int TexelStop;
			public bool Valid;

			public override string ToString()
			{
				// Text form is "TexelY T: start-stop scan: ScanLineY".
				return TexelY.ToString() + " T: " + TexelStart.ToString() + "-" + TexelStop.ToString() + " scan: " +
				       ScanLineY.ToString();
			}
		}


	}
}
