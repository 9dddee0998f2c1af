/*
 * Draws the band edge of a DataBankBands as one polyline in the layout's secondary colour, for
 * journal and print render scopes. DrawTracedData resets the drawing state and takes the slot's
 * filler draw limits and corrected zero line. It then hands off to DrawTracedMultiLine, which maps
 * each element's tag value to a point shifted right by half a sample step. Nothing is drawn unless
 * the bank has BandEdgeInvolved set.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.GARLARAView.Dashboard
{
	internal class FillerDSAEdge : FillerBand
	{
		public FillerDSAEdge(DashScaling Scaling, DataBankGeneric Bank, FillerGroupingParameters Grouping)
			: base(Scaling, Bank,
			FillerDataDrawMode.Line,
			Grouping,
			FillerRenderScope.Journal |
			FillerRenderScope.Print)
		{ }

		protected override void DrawTracedMultiLine(Graphics g, DashScrollerTrend trendSlot, DataBankTracedElements DrawBank, DataBankTracer tracer, int StartTraceIndex, int ZeroY, int LeftEdge, int RightEdge, int LineCount, bool Partial)
		{
			DataBankBands bandBank = DrawBank as DataBankBands;
			if (bandBank == null)
				return;

			if (!bandBank.BandEdgeInvolved)
				return;

			// NOTE: UpperEdge (not BandEdge) must be used for the current value calculation
			// all of these and UpperEdgeSide must be in sync

			double MinValue = 0;
			// If no factor can be derived (-1), a fallback of the rect height over 125 keeps the
			// edge drawing. For example, height 250 gives 2 pixels per unit.
			double Factor = trendSlot.Layout.GetValueFactor(VirtualRect.Height, out MinValue);
			// Ver. 1.10.30750: recovery of a BandEdge osccilation issue (|| Factor == 0)
			if (Factor == -1d)
				Factor = VirtualRect.Height / 125.0d;

			int ExtraElementCount = tracer.DataElementCount;
			// Element width only decides whether anti-aliasing is switched on; a zero width ends
			// drawing.
			double elementWidth = ((double)VirtualRect.Width) / ((double)ExtraElementCount);
			if (elementWidth == 0)
				return;

			int x;
			Int64 dataDelta = tracer.DataElementCount - DrawBank.DataElementCount;

			bool RefLost_Towards_Right = false;

			Int64 totalSamplesMax = Slot.TotalSamplesMax;
			if (totalSamplesMax == 0)
				return;

			// Half the pixel width of one default offset step moves each point to the middle of
			// its step. For example, width 1000, increment 10 and 5000 samples give floor(2)/2 =
			// 1.
			int halfPointStep = CommonProc.FloorDown((double)(VirtualRect.Width * tracer.DefaultOffsetInc) / totalSamplesMax) / 2;

			// Data line
			System.Drawing.Drawing2D.SmoothingMode oldSmoothingMode = g.SmoothingMode;

			Pen pen = null;
			try
			{
				pen = new Pen(trendSlot.Layout.KindPars.SecondaryColor);

				if (elementWidth > 1)
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

				List<Point> linePoints = new List<Point>();
				// Drawing starts one element early so the line continues from the previously drawn
				// part.
				int index = StartTraceIndex > 0 ? StartTraceIndex - 1 : 0;
				for (; index < ExtraElementCount; ++index)
				{
					x = CollapsedOffsetToX(tracer.DataElementList[index].CollapsedOffset);
					if (x <= Int32.MinValue)
						break;
					x += halfPointStep;

					// At most one point past the right edge is used, and the loop stops once it
					// has been handled.
					if (x > RightEdge)
					{
						if (index == StartTraceIndex)
							break;
						else
							RefLost_Towards_Right = true;
					}

					// Tracer indices below dataDelta have no counterpart in DrawBank and are
					// skipped.
					int ext_i = index - (int)dataDelta;
					if (ext_i >= 0)
					{
						DataElementArray elementArray = DrawBank.GetDataElement(ext_i) as DataElementArray;
						if (elementArray != null)
						{
							int y = 0;
							double y_amp = CommonProc.FloorDown((elementArray.TagValue - MinValue) * Factor);
							y = ZeroY - (int)y_amp;
							// Points on or beyond either vertical limit are left out of the
							// polyline.
							if (y > YLimitMin && y < YLimitMax) // See unified represenation of margins in curve drawing code
							{
								linePoints.Add(new Point(x, y));
							}
						}

						// If all lines are drawn, ignore the rest
						if (RefLost_Towards_Right)
							break;
					}
				}

				GraphicUtility.DrawOptimizedPolyline(g, pen, linePoints, false);
			}
			finally
			{
				// Only a changed smoothing mode is restored, under the same width test, and the
				// pen is released even if drawing throws.
				if (pen != null)
					pen.Dispose();

				if (elementWidth > 1)
					g.SmoothingMode = oldSmoothingMode;
			}
		}

		public override void DrawTracedData(Graphics g, DataBankTracedElements DrawBank, DataBankTracer tracer, int StartTraceIndex, bool Partial)
		{
			DashScrollerTrend trendSlot = Slot as DashScrollerTrend;

			// State is reset before the empty check, so an empty bank still clears it.
			PrepareDrawing(Partial);

			if (DrawBank.DataElementCount == 0)
				return;

			int LeftEdge = Slot.GetLeftFillerDrawLimit(false);
			int RightEdge = Slot.GetRightFillerDrawLimit(false);

			int ZeroY = GetCorrectedZeroY();
			DrawTracedMultiLine(g, trendSlot, DrawBank, tracer, StartTraceIndex, ZeroY, LeftEdge, RightEdge, 0, Partial);
		}


	}
}
