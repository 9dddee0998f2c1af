/*
 * Draws a two-value trend as vertical bars, one per traced element, mapping ActiveValues[0] and
 * ActiveValues[1] to screen Y through ValueToY. In log mode the slot is split at ZeroY: values up
 * to 10 are linear in the lower half, and values above 10 are log10-scaled in the upper half.
 * PrepareScaling builds rulers that match this split, a log scale on top and a 0..10 linear scale
 * below. DoRecalculateCurrentValue caches the two values of the element under the view offset in
 * currentValues, and GetToolTipText formats them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.GARLARAView.Dashboard;

namespace Ralvidor.GARLARAView.Dashboard
{
	class FillerAEEG : FillerAEEGBase
	{
		/// <summary>
		/// Starts true and is not changed in this file; it selects the split mapping in ValueToY,
		/// the High factor in DrawTracedStatBars and the two-ruler layout in PrepareScaling.
		/// </summary>
		private bool LogScaleEnabled = true;
		public FillerAEEG(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping = null) :
			base(Scaling, Bank, DataDrawMode, Grouping)
		{
		}

		protected override Color GetLineColor(int LineIndex)
		{
			switch (LineIndex)
			{
				case 0: return Color.FromArgb(192, Color.Blue);
				case 1: return Color.FromArgb(192, Color.Green);
				case 2: return Color.FromArgb(192, Color.Lime);
				case 3: return Color.FromArgb(192, Color.Red);
				default: return CommonProc.GetRandomColor();
			}
		}

		/// <summary>
		/// Base-10 log; zero gives negative infinity and a negative value gives NaN.
		/// </summary>
		public static double ValueToLogValue(double value)
		{
			return Math.Log10(value);
		}

		/// <summary>
		/// In linear mode high is a pixels-per-unit factor measured up from ZeroY. In log mode the
		/// result is an integer pixel row clamped to -1000..1000, and values of 10 or less land
		/// between ZeroY+BH (value 0) and ZeroY (value 10).
		/// </summary>
		public double ValueToY(int ZeroY, double fValue, double TH, double BH, double high)
		{
			if (!LogScaleEnabled)
			{
				return ZeroY - fValue * high;
			}
			int ResVal = 0;
			double BaseValue = 0;
			if (fValue <= 10)
			{
				// Example: BH 50, ZeroY 100, fValue 4 gives BaseValue 20, and the row is 50 - 20 +
				// 100 = 130, which lies below ZeroY.
				BaseValue = (fValue - 0) * BH / (10);
				ResVal = CommonProc.FloorDown(BaseValue);
				ResVal = CommonProc.FloorDown((BH - (ResVal) + ZeroY));
				if (ResVal > 1000) ResVal = 1000;
				if (ResVal < -1000) ResVal = -1000;
				return ResVal;
			}
			else if (fValue > 10)
			{
				float high2 = 1f / (float)high; // величина в физических единицах, соответствующая 1 пикселу
				float Nfirst = 1f; // начальное значение оси Y (1 - соответствует логарифму 10 (10 ^ 1) )
				if (high2 < Nfirst)
				{
					high2 = (float)Nfirst;
				}
				// Callers pass high = 1/ScaleMax, so high2 is ScaleMax, raised to at least 1;
				// log10 of it becomes the top of the upper half.
				double Nhigh = ValueToLogValue(high2);
				double VnotBB = TH / (Nhigh - Nfirst);
				// Example: ScaleMax 100 and TH 50 give Nhigh 2 and VnotBB 50, so fValue 100 maps
				// to (2 - 1) * 50 = 50 pixels above ZeroY.
				BaseValue = (ValueToLogValue(fValue) - Nfirst) * VnotBB;
				ResVal = ZeroY - CommonProc.FloorDown(BaseValue);
				if (ResVal > 1000) ResVal = 1000;
				if (ResVal < -1000) ResVal = -1000;
				return ResVal;
			}
			// Only reached when fValue is NaN, because NaN fails both comparisons.
			return 0;
		}

        /// <summary>
        /// Each bar's left X is the previous element's right edge, and its right X is the X of the
        /// next element's collapsed offset; the last element uses FinalX. In this loop the variable
        /// y holds that right X, not a vertical coordinate.
        /// </summary>
        protected override void DrawTracedStatBars(Graphics g, DashScrollerTrend trendSlot, DataBankTracedElements DrawBank, DataBankTracer tracer, int StartTraceIndex, int ZeroY, int LeftEdge, int RightEdge, bool Partial)
        {
            if (trendSlot.Board.TestModeEnabled)
            {
                DrawAEEGDescription(g, DrawBank);
            }
            double ScaleMin = 0;
            double ScaleMax = 0;
            TrendSlotLayout Layout = trendSlot.Layout;
            Layout.GetDoubleScales(ref ScaleMin, ref ScaleMax);
            Color Color = Layout.KindPars.ForeColor;
            if (trendSlot.Board.DebugDrawing)
            {
                Color = CommonProc.GetRandomColor();
            }

            double TH = VirtualRect.Height / 2;       // верхний участок математической системы координат
            double BH = VirtualRect.Height / 2;       // нижний участок математической системы координат

            int x, y;
            // The far-left start value makes the first bar clamp to LeftEdge unless variable mode
            // moves PrevX.
            int PrevX = -10000, FinalX = -1;
			if (trendSlot.Board.Pars.Layout.TimeLinePar.VariableTotalSamplesMode)
			{
				UpdateVariableModeDrawingBounds(tracer, StartTraceIndex, Partial, ref PrevX, ref FinalX);
			}
			else
			{
				FinalX = CollapsedOffsetToX(Slot.TotalSamplesMax);
			}
            /// что бы при неполном периоде не оставалась пустота справа
            int indshift = (int)(tracer.DataElementCount - DrawBank.DataElementCount);
            for (int ind = StartTraceIndex; ind < tracer.DataElementCount; ind++)
            {
                x = PrevX;			
				if (ind < tracer.DataElementCount - 1)
				{
					y = CollapsedOffsetToX(tracer.DataElementList[ind + 1].CollapsedOffset);
				}
				else
				{
					y = FinalX;				
				}
                PrevX = y;
                /// видим
                if (y >= 0)
                {
                    /// проверяем в рамках видимого прямоугольника
                    if (x > RightEdge) break;
                    if (x < LeftEdge) x = LeftEdge;
                    if (y > RightEdge) y = RightEdge;
                    int AbsInd = ind - indshift;
                    if (AbsInd >= 0)
                    {
                        DataElementArray array = DrawBank.GetDataElement(AbsInd) as DataElementArray;
                        if (array != null)
                        {
                            double Data1 = array.ActiveValues[0];
                            double Data2 = array.ActiveValues[1];

                            // In log mode this passes 1/ScaleMax (or 1 when ScaleMax is 0) so that
                            // ValueToY can recover ScaleMax; in linear mode ScaleMax itself is the
                            // pixel factor.
                            double High = LogScaleEnabled ? (ScaleMax != 0 ? 1 / ScaleMax : 1) : ScaleMax;
                            // Value 1 gives Y1 and value 0 gives Y2; GetToolTipText lists them in
                            // the same order.
                            int Y1 = CommonProc.FloorDown(ValueToY(ZeroY, Data2, TH, BH, High));
                            int Y2 = CommonProc.FloorDown(ValueToY(ZeroY, Data1, TH, BH, High));
                            DrawVerticalBarDouble(g, Color, x, y, Y1, Y2);

                        }
                    }
                }
            }
        }


		public override void PrepareScaling(TrendSlotLayout Layout)
		{
            if (Scaling == null) return;
			Scaling.Params = new List<ScaleParameters>();
			double ScaleMin = 0;
			double ScaleMax = 0;
			Layout.GetDoubleScales(ref ScaleMin, ref ScaleMax);
            if (LogScaleEnabled)
            {
                // The upper log ruler covers half the height. It is shifted up by half its height
                // and down one pixel, and runs from 10 up to the same High value that
                // DrawTracedStatBars passes to ValueToY.
                ScaleParameters stpLOG = GetStandardScaling(Layout, 1);
                stpLOG.TargetY -= stpLOG.TargetHeight / 2;
                stpLOG.TargetY += 1;
                double Lo = 10;
                double Hi = 1;
                if (ScaleMax != 0)
                {
                    Hi = 1 / ScaleMax;
                }
                stpLOG.CalculateValueUnitFactors(0.1, MeasureUnits.Microvolts, UnitFactor.Milli, UnitsDisplayMode.Automatic);
                stpLOG.CalculateLogScaleParams(stpLOG.TargetHeight / 2, Lo, Hi);
                Scaling.Params.Add(stpLOG);
                // The lower linear ruler covers 0..10 on the other half. Its high value is
                // suppressed on both ruler and grid, so the boundary at 10 is labelled only by the
                // log ruler's low end.
                ScaleParameters stp = GetStandardScaling(Layout, 1);
                stp.TargetY += 1;
                double fMin2 = 0;
                double fMax2 = 10;
                stp.CalculateDoubleBaseScaleParams(stp.TargetHeight / 2, fMin2, fMax2);
                stp.RulerAttributes |= ScaleDrawAttributes.SupressHighValue;
                stp.GridAttributes |= ScaleDrawAttributes.SupressHighValue;
                Scaling.Params.Add(stp);
            }
            else
            {
                // Without log scaling, a single linear ruler spans ScaleMin..ScaleMax over the
                // full target height.
                ScaleParameters stpLOG = GetStandardScaling(Layout, 0.5f);
                stpLOG.TargetY += 1;
                double fMin2 = ScaleMin;
                double fMax2 = ScaleMax;
                stpLOG.CalculateSingleBaseScaleParams(stpLOG.TargetHeight, fMin2, fMax2);
                Scaling.Params.Add(stpLOG);
            }
		}

		public override string GetToolTipText()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendLine(GetCurrentFormattedValue(1, true));
			sb.AppendLine(GetCurrentFormattedValue(0, true));
			return sb.ToString();
		}

		protected override CurrentValueRecalculateResult DoRecalculateCurrentValue(long ViewOffset, bool InputMode)
		{
			// Returns Error unless the bank is a DataBankTracedElements with a tracer.
			DataBankTracedElements bank = Bank as DataBankTracedElements;
			if (bank == null) return CurrentValueRecalculateResult.Error;
			DataBankTracer tracer = bank.Tracer;
			if (tracer == null) return CurrentValueRecalculateResult.Error;
			DashScrollerTrend trendSlot = Slot as DashScrollerTrend;
			DataElementArray array = null;
			bool Modified = true;

			if (!InputMode)
			{
				// A view offset of 0 or less reads the first element; in input mode the newest
				// element is read instead.
				int ind = 0;
				if (ViewOffset > 0)
				{
					ind = tracer.GetFastDataElementIndex(ViewOffset);
				}
				if (ind == -1)
				{
					ind = tracer.GetFastDataElementIndex(ViewOffset);
				}
				// When the offset resolves outside the bank, both cached values are set to -1 so
				// the tooltip shows no stale reading.
				if ((ind < 0) || (ind >= bank.DataElementCount))
				{
					currentValues[0] = -1;
					currentValues[1] = -1;
					return CurrentValueRecalculateResult.Error;
				}
				array = bank.GetDataElement(ind) as DataElementArray;
			}
			else
			{
				array = bank.GetLastDataElement() as DataElementArray;
			}
			if (array != null)
			{
				// The result is NothingChanged only when both new values equal the cached ones. A
				// missing or wrong-length cache is reallocated, and the call then reports Updated.
				if ((currentValues != null) && (currentValues.Length == 2))
				{
					if ((currentValues[0] == array.ActiveValues[0]) && (currentValues[1] == array.ActiveValues[1]))
					{
						Modified = false;
					}
				}
				else
				{
					currentValues = new float[2];
				}
				currentValues[0] = (float)array.ActiveValues[0];
				currentValues[1] = (float)array.ActiveValues[1];
                if (!Modified)
                {
                    return CurrentValueRecalculateResult.NothingChanged;
                }						
				return CurrentValueRecalculateResult.Updated;
			}
			// Also returned when the element is not a DataElementArray, and in that case the cache
			// is left untouched.
			return CurrentValueRecalculateResult.NothingChanged;
		}
	}
}
