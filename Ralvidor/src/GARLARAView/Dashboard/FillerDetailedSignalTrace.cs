/*
 * Trace filler with fixed per-line colors. A full redraw forgets each line's last point so the new
 * pass does not join onto the old one, and DrawFinalPoint extends each line flat to FinalX.
 */
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
{
	class FillerDetailedSignalTrace : FillerTrace
	{
		public FillerDetailedSignalTrace(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping = null) :
			base(Scaling, Bank, DataDrawMode, Grouping)
		{
		}

		protected override void PrepareDrawing(bool Partial)
		{
			/// если не отрисовка только добавляемых данных
			if (!Partial && lineDrawList != null)
			{
				foreach (FillerLineDrawSet ldrw in lineDrawList)
				{
					ldrw.LastPoint = Point.Empty;
				}
			}
		}

		protected override Color GetLineColor(int LineIndex)
		{
			DashScrollerTrend trendSlot = (Slot as DashScrollerTrend);
			switch (LineIndex)
			{
				case 0: return trendSlot.Layout.KindPars.ForeColor;
				case 1: return Color.FromArgb(255, Color.Blue);
				case 2: return Color.FromArgb(192, Color.Red);
				case 3: return Color.FromArgb(192, Color.Black);
				default: return CommonProc.GetRandomColor();
			}
		}

		public Color GetColor(int LineIndex)
		{
			return GetLineColor(LineIndex);
		}

		protected override void DrawFinalPoint(Graphics g, DashScrollerTrend trendSlot, bool LastSample, int FinalX)
		{
			if (lineDrawList != null)
			{
				foreach (FillerLineDrawSet ldrw in lineDrawList)
				{
					Point LP = ldrw.LastPoint;
					Pen pe = ldrw.pen;
					bool needLine = false;
					// The flat tail is drawn on the last sample in fixed-length mode, or on any
					// call in variable mode when the partial repeater is on, and only when the
					// line already has a point.
					if (LastSample && !trendSlot.Board.Pars.Layout.TimeLinePar.VariableTotalSamplesMode
						&& LP != Point.Empty)
					{
						needLine = true;
					}

					if (trendSlot.Layout.KindPars.PartialRepeaterEnabled && trendSlot.Board.Pars.Layout.TimeLinePar.VariableTotalSamplesMode
						&& LP != Point.Empty)
					{
						needLine = true;
					}
					if (needLine)
					{
						Point FP = new Point(FinalX, LP.Y);
						if (LP != Point.Empty)
						{
							g.DrawLine(pe, LP.X, LP.Y, FP.X, FP.Y);
						}
						ldrw.LastPoint = LP;
					}
				}
			}
		}
	}
}
