using System;
using System.Drawing;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.GARLARAView.Dashboard
{

	/// <summary>
	/// Same band edge drawing as FillerDSAEdge, except for how the edges are set in DrawTracedData.
	/// </summary>
	internal class FillerEdge_old : FillerBand
	{
		public FillerEdge_old(DashScaling Scaling, DataBankGeneric Bank, FillerGroupingParameters Grouping)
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
			double Factor = trendSlot.Layout.GetValueFactor(VirtualRect.Height, out MinValue);
			// Ver. 1.10.30750: recovery of a BandEdge osccilation issue (|| Factor == 0)
			if (Factor == -1d)
				Factor = VirtualRect.Height / 125.0d;

			int ExtraElementCount = tracer.DataElementCount;
			double elementWidth = ((double)VirtualRect.Width) / ((double)ExtraElementCount);
			if (elementWidth == 0)
				return;

			int x;
			Int64 dataDelta = tracer.DataElementCount - DrawBank.DataElementCount;

			bool RefLost_Towards_Right = false;

			Int64 totalSamplesMax = Slot.TotalSamplesMax;
			if (totalSamplesMax == 0)
				return;

			// Half a sample step in pixels, truncated, so points are centred in their slots.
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
				int index = StartTraceIndex > 0 ? StartTraceIndex - 1 : 0;
				for (; index < ExtraElementCount; ++index)
				{
					x = CollapsedOffsetToX(tracer.DataElementList[index].CollapsedOffset) + halfPointStep;
					if (x <= Int32.MinValue)
						break;

					// Any point right of RightEdge counts as past the edge, so at
					// most one point past the edge is drawn.
					if (x > RightEdge)
					{
						if (index == StartTraceIndex)
							break;
						else
							RefLost_Towards_Right = true;
					}

					int ext_i = index - (int)dataDelta;
					if (ext_i >= 0)
					{
						DataElementArray elementArray = DrawBank.GetDataElement(ext_i) as DataElementArray;
						if (elementArray != null)
						{
							int y = 0;
							double y_amp = CommonProc.FloorDown((elementArray.TagValue - MinValue) * Factor);
							y = ZeroY - (int)y_amp;
							// Only points strictly inside the vertical limits are kept.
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
				if (pen != null)
					pen.Dispose();

				if (elementWidth > 1)
					g.SmoothingMode = oldSmoothingMode;
			}
		}

		public override void DrawTracedData(Graphics g, DataBankTracedElements DrawBank, DataBankTracer tracer, int StartTraceIndex, bool Partial)
		{
			DashScrollerTrend trendSlot = Slot as DashScrollerTrend;

			PrepareDrawing(Partial);

			if (DrawBank.DataElementCount == 0)
				return;

			// Both edges are taken from the drawing area.
			int LeftEdge = VirtualRect.Left;
			int RightEdge = VirtualRect.Right;

			int ZeroY = GetCorrectedZeroY();
			DrawTracedMultiLine(g, trendSlot, DrawBank, tracer, StartTraceIndex, ZeroY, LeftEdge, RightEdge, 0, Partial);
		}


	}
}
