/*
 * Draws one bar per column band from the shared ColumnManager, using each band's value for the
 * current processing link. TransformConcrete converts each enabled band's From/To range into pixel
 * bounds kept in LeftValue and RightValue. DrawDataTo and GetVerticalValue read those bounds by
 * list position, together with the band's value. MaintainDataSize sizes the bounds to the band
 * count rather than to PointCount.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralvidor.EEG9
{
    //// Реализация слоя для гистограмм
    internal class DataLayerHystogramm : DataLayer
    {
        /// <summary>
        /// Shared list of bands; its count fixes the size of the bound arrays.
        /// </summary>
        private ColumnManager ColumnMan;
        /// <summary>
        /// Left and right pixel bounds per band. A right bound of 0 means the band has no span, and
        /// it is skipped.
        /// </summary>
        private int[] LeftValue;
        private int[] RightValue;

        public DataLayerHystogramm(DataLayerType layerType,ColumnManager ColumnMan)
            : base(layerType)
        {
            this.ColumnMan = ColumnMan;
        }
        /// <summary>
        /// Reallocates the bound arrays when the band count changes; otherwise it zeroes them only
        /// if ClearEnabled is set. PointCount is not used.
        /// </summary>
        protected override void MaintainDataSize(bool ClearEnabled,int PointCount)
        {
            bool U = false;
            int N = ColumnMan.List.Count;
            bool F = true;
            if (LeftValue != null && LeftValue.Length == N)
            {
                F = false;
                U = true;
            }
            if (F)
            {
                LeftValue = new int[N];
                RightValue = new int[N];
            }
            if (U)
            {
                if (ClearEnabled)
                {
                    for (int i = 0; i < LeftValue.Length; i++)
                    {
                        LeftValue[i] = 0;
                        RightValue[i] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Only the horizontal stretch is used here, without dividing by DataDensityFactor.
        /// Example: From 2.3, To 4.1 and fFactor 10 give Left 23 (floor) and Right 41 (ceiling).
        /// </summary>
        protected override void TransformConcrete(SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars)
        {
            this.ClearTransformData(0);
            this.fFactor = SubPars.fHorzStretchFactor;
            foreach (ProcessingColumnBand Column in this.ColumnMan.List)
            {
                if (((int)Column.EnabledState & (int)ScaleEnabledState.EnabledLeftScale) > 0)
                {
                    int Left = CommonProc.FloorDown(Column.From * this.fFactor);
                    int Right = CommonProc.CeilUp(Column.To * this.fFactor);//// Расширяем до целого
                    // A band whose Left exceeds Right is not written and keeps its earlier bounds.
                    if (Left <= Right)
                    {
                        // Bounds are stored at the band's Index property.
                        LeftValue[Column.Index] = Left;
                        RightValue[Column.Index] = Right;
                    }
                }
            }

        }
        /// <summary>
        /// Each enabled, non-expression band with a span becomes a rectangle from the zero line to
        /// its scaled value. A contour frame is added when ContourMode is above 0.
        /// </summary>
        public override void DrawDataTo(Graphics g, Rectangle Rect,
            int ActiveIndex, SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars)
        {
            bool DrawContourFlag = IndPars.ContourMode > 0;
            bool HalfShaker = DrawContourFlag;
            uint Alpha = GetAlpha(ActiveIndex);
            // Bar heights are clamped at ten times the rectangle height.
            double TopValue = Rect.Height * 10.0;
            using (Pen pen = new Pen(Color.FromArgb((int)Alpha, Color.Black)))
            {
                int ZeroYLevelInt = CommonProc.FloorDown(fZeroYLevel);
                for (int i = 0; i < ColumnMan.List.Count; i++)
                {
                    ProcessingColumnBand Band = ColumnMan.List[i] as ProcessingColumnBand;
                    if (Band.ExpressionMode == true) continue;
                    if (((int)Band.EnabledState & (int)ScaleEnabledState.EnabledLeftScale) == 0) continue;
                    int Left = LeftValue[i];
                    int Right = RightValue[i];
                    if (Right == 0) continue;
                    // A zero-width span is widened to one pixel.
                    if (Left == Right) Right = Right + 1;
                    PlotFillMode FillMode = IndPars.FillMode;
                    // Without fill or contour a bar would be invisible, so Flood is used.
                    if (FillMode == PlotFillMode.None && DrawContourFlag == false) FillMode = PlotFillMode.Flood;
                    Color CurColor = Color.Black;
                    if (FillMode == PlotFillMode.PaletteColor)
                    {
                        CurColor = Band.Color.ToColor();
                    }
                    int Y1 = 0;
                    int w = Right - Left;
                    int h = 0;
                    double Value = (Band.Data[this.ProcLink.Index].Value);
                    using (SolidBrush brush = new SolidBrush(CurColor))
                    {
                        if (Value > 0)
                        {
                            // Example: value 2.5 with vertical stretch 20 gives 50 pixels, so the
                            // bar covers the rows from ZeroYLevelInt - 50 down to the zero line.
                            double TopHeight = Value * IndPars.fVertStretch_Factor;
                            if (TopHeight > TopValue) TopHeight = TopValue;
                            int TopHeightInt = (int)(TopHeight + 0.5);
                            Y1 = ZeroYLevelInt - TopHeightInt;
                            h = ZeroYLevelInt - Y1;
                            if (h <= 0) continue;
                            if (FillMode != PlotFillMode.None)
                            {
                                g.FillRectangle(brush, Left, Y1, w, h);
                            }
                            if (HalfShaker)
                            {
                                g.DrawRectangle(pen, Left, Y1, w - 1, h);
                            }
                        }
                        else
                        {
                            // Zero and negative values land here. For 0, (int)(0 - 0.5) is 0, so h
                            // is 0 and the bar is skipped.
                            double TopHeight = Value * (double)IndPars.fVertStretch_Factor;
                            if (TopHeight < -TopValue) TopHeight = -TopValue;
                            int TopHeightInt = (int)(TopHeight - 0.5);
                            Y1 = ZeroYLevelInt;
                            h = (ZeroYLevelInt - TopHeightInt) - Y1;
                            if (h <= 0) continue;
                            if (FillMode != PlotFillMode.None)
                            {
                                // Negative bars start one row below the zero line, and a blue line
                                // marks their left edge.
                                g.FillRectangle(brush, Left, Y1 + 1, w, h);
                                using (Pen bluePen = new Pen(Color.Blue))
                                {
                                    g.DrawLine(bluePen, Left, Y1, Left, ZeroYLevelInt - TopHeightInt);
                                }
                            }
                            if (HalfShaker)
                            {
                                g.DrawRectangle(pen, Left, Y1, w - 1, h);
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Sens is not used. The extent is the largest From or To of any enabled band times
        /// DataDensityFactor, rounded down.
        /// </summary>
        public override int GetHorizontalOverrunIndex(float Sens)
        {
            double MaxIndex = 0;
            for (int i = 0; i < ColumnMan.List.Count; i++)
            {
                ProcessingColumnBand Band = ColumnMan.List[i] as ProcessingColumnBand;
                if (((int)Band.EnabledState & (int)ScaleEnabledState.EnabledLeftScale) > 0)
                {
                    if (MaxIndex < Band.To) MaxIndex = Band.To;
                    if (MaxIndex < Band.From) MaxIndex = Band.From;
                }
            }
            double CurrDataDensityFactor = this.DataDensityFactor;
            return CommonProc.FloorDown(MaxIndex * CurrDataDensityFactor);
        }
        /// <summary>
        /// Returns the value of the first eligible band whose pixel span contains column
        /// floor(FloatingX) and whose sign matches the cursor's side of the zero line; zero matches
        /// either side. FloatingX is not moved, and Extremum is ignored.
        /// </summary>
        public override double? GetVerticalValue(ref float FloatingX, int Y, MeasureUnits Units, SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars, bool Extremum = false)
        {
            int CurrIndex = CommonProc.FloorDown(FloatingX);
            if (CurrIndex < 0) return null;
            double? Value = null;
            bool TopFlag = Y < fZeroYLevel;
            for (int i = 0; i < ColumnMan.List.Count; i++)
            {
                ProcessingColumnBand Band = ColumnMan.List[i] as ProcessingColumnBand;
                if (Band.ExpressionMode == true) continue;
                if (((int)Band.EnabledState & (int)ScaleEnabledState.EnabledLeftScale) == 0) continue;
                double TargetValue =Band.Data[this.ProcLink.Index].Value;
                if (TopFlag)
                {
                    if (TargetValue < 0) continue;
                }
                else
                {
                    if (TargetValue > 0) continue;
                }
                int Left = LeftValue[i];
                int Right = RightValue[i];
                if (Right == 0) continue;
                // Spans are half-open, [Left, Right), with the same one-pixel widening as in
                // drawing.
                if (Left == Right) Right = Right + 1;
                if (CurrIndex >= Left && CurrIndex < Right)
                {
                    Value = TargetValue;
                    break;
                }
            }
            return Value;
        }

    }
}
