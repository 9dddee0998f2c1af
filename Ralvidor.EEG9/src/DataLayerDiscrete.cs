/*
 * Renders one series of samples as a filled vertical-bar plot, keeping positive and negative
 * values apart. TransformConcrete resamples the active data cut into per-pixel-column arrays:
 * UpValue holds values at or above zero and DownValue holds values below zero. DrawDataTo turns
 * those columns into screen heights through GetValueY and paints them, either as GDI+ lines or by
 * writing pixels straight into the parent's shadow bitmap via DrawVerticalGradient and
 * DrawGradient. When contours are on, the drawing pass also stores each column's height in
 * UpPointValue and DownPointValue, and a second pass outlines the shape from them.
 * GetVerticalValue and GetHorizontalOverrunIndex read the same column arrays and sample data for
 * cursor readout and extent.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Ralvidor.EEG9
{
    //// Дискретный параметр
    public class DataLayerDiscrete : DataLayer
    {

        /// <summary>
        /// Per-column level of the non-negative part of the signal, indexed by pixel column within
        /// the plot. TransformConcrete fills it; drawing, cursor readout and a neighbouring layer
        /// in DrawGradient read it.
        /// </summary>
        internal double[] UpValue;
        /// <summary>
        /// Per-column level of the negative part. When several samples share a column, that column
        /// can hold a value in both arrays.
        /// </summary>
        internal double[] DownValue;

        /// <summary>
        /// Screen heights relative to the zero line, recorded while filling so the contour pass can
        /// join neighbouring columns. They are resized to match UpValue on each draw.
        /// </summary>
        private double[] UpPointValue;
        private double[] DownPointValue;

        public DataLayerDiscrete(DataLayerType LayerType) : base(LayerType)
        {
        }
        /// <summary>
        /// Allocates both column arrays with PointCount entries when they are missing or have
        /// another length, and fresh arrays start at zero. When the length already matches, old
        /// values are kept unless ClearEnabled is set, in which case both arrays are zeroed; the
        /// max/min accumulation in TransformConcrete starts from these zeros.
        /// </summary>
        protected override void MaintainDataSize(bool ClearEnabled, int PointCount)
        {
            bool U = false;
            int N = PointCount;
            bool F = true;
            if (UpValue != null && UpValue.Length == N)
            {
                F = false;
                U = true;
            }
            if (F == true)
            {
                UpValue = new double[N];
                DownValue = new double[N];
            }
            if (U == true)
            {
                if (ClearEnabled == true)
                {
                    for (int i = 0; i < UpValue.Length; i++)
                    {
                        UpValue[i] = 0;
                        DownValue[i] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Resamples the active data cut into pixel columns, with fFactor as pixels per sample. At
        /// or below 1, several samples share a column and only the extremes are kept. Above 1, each
        /// sample spans several columns, filled either as steps (AccumTrapeze) or by linear
        /// interpolation between sample centres. Nothing is filled when the processing link, the
        /// cut list or the cut index is missing or out of range.
        /// </summary>
        protected override void TransformConcrete(SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars)
        {
            if (ProcLink == null) return;
            // The column count is the plot width plus one, rounded down; for example, width 499.5
            // gives 500 columns.
            int X = CommonProc.FloorDown(SubPars.PrivateRect.Width + 1f);
            this.ClearTransformData(X);
            // Example: stretch 2 with density 4 gives 0.5, so two samples fall into each column.
            this.fFactor = SubPars.fHorzStretchFactor/ DataDensityFactor;
            if (ProcLink.ActiveDataCutList == null) return;
            if (this.DataCutIndex < 0 || this.DataCutIndex >= this.ProcLink.ActiveDataCutList.Count) return;
            double[] Data = this.ProcLink.ActiveDataCutList[this.DataCutIndex].Values;
            if (fFactor <= 1)
            {
                // The loop stops before the last sample. Columns grow with i, so the first column
                // past the array ends the pass.
                for (int i = 0; i < DataLength - 1; i++)
                {
                    int x = CommonProc.FloorDown(i * this.fFactor);
                    if (x < 0) continue;
                    if (x >= UpValue.Length) return;
                    // Keeps the largest positive and the most negative value per column. For
                    // example, samples 3, -2 and 5 in one zeroed column leave Up at 5 and Down at
                    // -2.
                    if (Data[i] >= 0)
                    {
                        if (Data[i] > UpValue[x]) UpValue[x] = Data[i];
                    }
                    else
                    {
                        if (Data[i] < DownValue[x]) DownValue[x] = Data[i];
                    }
                }
                return;
            }
            if (IndPars.InterpolationMode == InterpolationMode.AccumTrapeze)
            {
                // Any exception thrown in the loop is swallowed, leaving whatever columns were
                // filled before it.
                try
                {
                    // Step fill: sample i covers columns from floor(i*fFactor) up to, but not
                    // including, floor((i+1)*fFactor). With fFactor 3, sample 2 fills columns 6, 7
                    // and 8.
                    for (int i = 0; i < DataLength - 1; i++)
                    {
                        int x = CommonProc.FloorDown(i * this.fFactor);
                        int Next = CommonProc.FloorDown((i + 1) * this.fFactor);
                        if (x < 0) x = 0;
                        if (Next < 0) continue;
                        if (x >= UpValue.Length) break;
                        // Next is capped at the last index, and the inner loops stop before Next.
                        if (Next > UpValue.Length - 1) Next = UpValue.Length - 1;
                        if (Data[i] >= 0)
                        {
                            for (int j = x; j < Next; j++)
                            {
                                UpValue[j] = Data[i];
                            }
                        }
                        else
                        {
                            for (int j = x; j < Next; j++)
                            {
                                DownValue[j] = Data[i];
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            else // Линейная прорисовка
            {
                // Starts at -1 so that the columns before the first sample centre are also filled.
                // For i = -1 both ends read Data[0], which gives a flat lead-in.
                for (int i = -1; i < DataLength - 1; i++)
                {
                    // Sample i is centred at (i + 0.5) * fFactor and rounded to the nearest
                    // column. Example with fFactor 4: i = -1 gives x -2 and Next 2, so columns 0
                    // and 1 are flat at Data[0]; i = 0 gives x 2 and Next 6, so columns 2 to 5 run
                    // from Data[0] toward Data[1].
                    int x = CommonProc.FloorDown(((1.0 * i + 0.5) * fFactor + 0.5));
                    int Next = CommonProc.FloorDown(((1.0 * (i + 1.0) + 0.5) * fFactor + 0.5));
                    if (Next < 0) continue;
                    if (x >= UpValue.Length) break;
                    // Here Next is capped at the array length rather than the last index, so the
                    // last column can be written.
                    if (Next >= UpValue.Length) Next = UpValue.Length;
                    double Value = Data[i < 0 ? 0 : i];
                    double Value2 = Data[(i + 1)];
                    // The start column is clamped to zero, but the interpolation below still
                    // measures from the unclamped x, so the slope is unchanged.
                    for (int j = x < 0 ? 0 : x; j < Next; j++)
                    {
                        double InterpolatedValue = Value;
                        if ((Next - x) > 0)
                        {
                            InterpolatedValue = ((Value2 - Value) * (j - x) / (Next - x) + Value);
                        }
                        // Each interpolated point goes to one array according to its sign,
                        // overwriting what was there.
                        if (InterpolatedValue >= 0)
                        {
                            UpValue[j] = InterpolatedValue;
                        }
                        else
                        {
                            DownValue[j] = InterpolatedValue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps a data value to a vertical pixel quantity. Unit2UnitDiapasone defers to the base
        /// layer. Manual maps linearly so that GainUpper lands on fBottom and GainLower on fTop;
        /// for example, GainUpper 10, GainLower 0, fTop 0 and fBottom 100 map 5 to 50. Any other
        /// mode returns 0.
        /// </summary>
        public override double GetValueY(double value, IndividualParametersPlot IndPars)
        {
            double Output = 0;
            switch (IndPars.GainControlMode)
            {
                case VerticalUnitsControlMode.Unit2UnitDiapasone:
                    Output = base.GetValueY(value, IndPars);
                    break;
                case VerticalUnitsControlMode.Manual:
                    Output = (IndPars.GainUpper - value) * (fBottom - fTop) / -(IndPars.GainUpper - IndPars.GainLower) + fBottom;
                    break;
            }
            return Output;
        }

        /// <summary>
        /// Paints the columns prepared by TransformConcrete into Rect. LayerGradient fills the band
        /// between this layer and the next one in the parent list. The bitmap fill modes write
        /// pixels into the shadow bitmap, and the other modes draw one GDI+ line per column. Bit
        /// 0x01 of ResultVDataSign enables the upper half and bit 0x02 the lower half.
        /// </summary>
        public override void DrawDataTo(Graphics g, Rectangle Rect,
            int ActiveIndex,SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars)
        {
            // Heights are clamped to five times the rectangle height before being converted to
            // pixels.
            double TopValue = Rect.Height * 5.0;
            bool DrawContourFlag = IndPars.ContourMode > 0;
            uint Alpha = GetAlpha(ActiveIndex);
            PlotFillMode FillMode = IndPars.FillMode;
            // With neither fill nor contour nothing would show, so Flood is used. PaletteColor
            // without a band palette also falls back to Flood.
            if (FillMode == PlotFillMode.None && DrawContourFlag == false) FillMode = PlotFillMode.Flood;
            if (FillMode == PlotFillMode.PaletteColor && SlicePar.BandPalette == null) FillMode = PlotFillMode.Flood;
            if (IndPars.IsPaletteRequired(FillMode))
            {
                if (IndPars.Active_GradientScale == null) return;
                // Palette-based modes index PaletteUint with values up to 1023, so the scale is
                // deployed in its 1024-entry form first.
                if (IndPars.Active_GradientScale.IsDeployed(GradientDeployMode.Float1024) == false)
                {
                    IndPars.Active_GradientScale.DeployPalette(GradientDeployMode.Float1024);
                }
            }
            double Value = 0;
            int ZeroYLevelInt = CommonProc.FloorDown(fZeroYLevel);
            if (FillMode == PlotFillMode.LayerGradient)
            {
                DataLayerDiscrete FromLayer = this;
                DataLayerDiscrete ToLayer = null;
                // The layer after this one in the parent list forms the other boundary of the
                // gradient, and it is used only if it is also a discrete layer.
                int ToIndex = this.OwnIndex + 1;
                if (ToIndex < this.ParentLayerList.Count)
                {
                    ToLayer = this.ParentLayerList[ToIndex] as DataLayerDiscrete;
                }
                if (ToLayer != null)
                {
                    int Y1 = CommonProc.FloorDown(FromLayer.fTop);
                    int Y2 = CommonProc.FloorDown(ToLayer.fTop);
                    // When both tops are above the visible area there is nothing to fill.
                    if (Y1 < 0 && Y2 < 0) return;//// out of screen
                    this.DrawGradient(Y1, Y2, Rect, FromLayer, ToLayer, IndPars);
                }
                else
                {
                    // For the last layer in the list, the area from the top of the plot down to
                    // this layer's top is filled with the first palette colour.
                    int Y1 = 0;
                    int Y2 = CommonProc.FloorDown(FromLayer.fTop);
                    if (Y2 < 0) return;
                    Color FillColor = Color.FromArgb((int)(IndPars.Active_GradientScale.PaletteUint[0]));
                    using (SolidBrush brush = new SolidBrush(FillColor))
                    {
                        g.FillRectangle(brush, new Rectangle(0, Y1, Rect.Width, Y2 - Y1));
                    }
                }
            }
            else
            {
                // The point buffers follow UpValue's length and are reallocated only when that
                // length changes.
                if (UpPointValue == null || UpPointValue.Length != UpValue.Length)
                {
                    UpPointValue = new double[UpValue.Length];
                }
                if (DownPointValue == null || DownPointValue.Length != DownValue.Length)
                {
                    DownPointValue = new double[DownValue.Length];
                }
                // Draws no more columns than both the rectangle width and the column arrays allow.
                int Length = Rect.Width;
                if (UpValue.Length < Length) Length = UpValue.Length;
                // The default fill is black at alpha 32, used unless a palette colour replaces it.
                Color FillColor = Color.FromArgb((int)32, Color.Black);
                if (FillMode == PlotFillMode.Float1024 || FillMode == PlotFillMode.Byte256 || FillMode == PlotFillMode.Gradient)
                {
                    // Locks the whole shadow bitmap once for all columns; it is unlocked after the
                    // loop.
                    BitmapData PrivateShadowBmpData = ParentPrivateShadowBmpReference.LockBits(new Rectangle(0, 0, ParentPrivateShadowBmpReference.Width, ParentPrivateShadowBmpReference.Height),
                        ImageLockMode.ReadWrite, ParentPrivateShadowBmpReference.PixelFormat);
                    for (int i = 0; i < Length; i++)
                    {
                        if ((((int)IndPars.ResultVDataSign) & 0x01) > 0)
                        {
                            Value = GetValueY(UpValue[i], IndPars);
                            if (Value > TopValue) Value = TopValue;
                            // Positive heights round to nearest by adding 0.5 before truncation.
                            // Negative heights subtract 0.5 instead, so -3.6 becomes -4.
                            int vi = (int)(Value + 0.5);
                            if (DrawContourFlag)
                            {
                                this.UpPointValue[i] = Value;
                            }
                            // Zero-height columns skip the pixel pass.
                            if (Value != 0)
                            {
                                // The column runs from the zero line to ZeroYLevelInt - vi, and
                                // the normalization maximum is the reference value for palette
                                // indexing.
                                DrawVerticalGradient(PrivateShadowBmpData, i, ZeroYLevelInt, ZeroYLevelInt - vi, Rect, UpValue[i], NormalizationValueMax, FillMode, Alpha, IndPars);
                            }
                        }
                        if ((((int)IndPars.ResultVDataSign) & 0x02) > 0)
                        {
                            Value = GetValueY(DownValue[i], IndPars);
                            if (Value < -TopValue) Value = -TopValue;
                            int vi = (int)(Value - 0.5);
                            if (DrawContourFlag)
                            {
                                this.DownPointValue[i] = Value;
                            }
                            if (Value != 0)
                            {
                                DrawVerticalGradient(PrivateShadowBmpData, i, ZeroYLevelInt, ZeroYLevelInt - vi, Rect, DownValue[i], NormalizationValueMin, FillMode, Alpha, IndPars);
                            }
                        }
                    }

                    ParentPrivateShadowBmpReference.UnlockBits(PrivateShadowBmpData);
                }
                else
                {
                    for (int i = 0; i < Length; i++)
                    {
                        Color PenColor = FillColor;
                        if (FillMode == PlotFillMode.PaletteColor)
                        {
                            // Each column takes its colour from the band palette at the column
                            // index, and the palette's zero colour is replaced by the flood
                            // colour.
                            PenColor = Color.FromArgb((int)Alpha, SlicePar.BandPalette[i]);
                            if (PenColor == SlicePar.ZeroColor) PenColor = Color.FromArgb((int)Alpha, this.AppearPar.FloodColor.ToColor());
                        }
                        // A new pen is created for each column and disposed at the end of the
                        // iteration.
                        using (Pen pen = new Pen(PenColor))
                        {
                            if ((((int)IndPars.ResultVDataSign) & 0x01) > 0)
                            {
                                Value = GetValueY(UpValue[i], IndPars);
                                if (Value > TopValue) Value = TopValue;
                                int vi = (int)(Value + 0.5);
                                if (DrawContourFlag)
                                {
                                    this.UpPointValue[i] = Value;
                                }
                                if (FillMode != PlotFillMode.None)
                                {
                                    if (vi != 0)
                                    {
                                        g.DrawLine(pen, i, ZeroYLevelInt, i, ZeroYLevelInt - vi);
                                    }
                                }
                            }
                            if ((((int)IndPars.ResultVDataSign) & 0x02) > 0)
                            {
                                Value = GetValueY(DownValue[i], IndPars);
                                if (Value < -TopValue) Value = -TopValue;
                                int vi = (int)(Value - 0.5);
                                if (DrawContourFlag)
                                {
                                    this.DownPointValue[i] = Value;
                                }
                                if (FillMode != PlotFillMode.None)
                                {
                                    g.DrawLine(pen, i, ZeroYLevelInt, i, ZeroYLevelInt - vi);
                                }
                            }
                        }
                    }
                }
                // Contour pass: joins the stored heights of neighbouring columns i and i + 1.
                if (DrawContourFlag)
                {
                    Color CurColor = Color.Black;
                    using (Pen pen = new Pen(Color.FromArgb((int)Alpha, CurColor)))
                    {
                        SmoothingMode PrevSmoothingMode = g.SmoothingMode;
                        // ContourMode 2 turns on antialiasing only for the contour, and the
                        // previous mode is restored afterwards.
                        if (IndPars.ContourMode == 2)
                        {
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                        }
                        for (int i = 0; i < Rect.Width - 1; i++)
                        {
                            int Next = i + 1;
                            double LeftUpValue = this.UpPointValue[i];
                            double RightUpValue = this.UpPointValue[i + 1];
                            double LeftDownValue = this.DownPointValue[i];
                            double RightDownValue = this.DownPointValue[i + 1];
                            #region DownValue
                            if ((((int)IndPars.ResultVDataSign) & 0x02) > 0)
                            {
                                // When both columns are negative, a sloped segment joins them.
                                // When the sign flips between the columns, a vertical edge from
                                // the negative height to the zero line is drawn at column i
                                // instead.
                                if (LeftDownValue < 0 && RightDownValue < 0)
                                {
                                    g.DrawLine(pen, i, ZeroYLevelInt - (int)(LeftDownValue - 0.5), Next, ZeroYLevelInt - (int)(RightDownValue - 0.5));
                                }
                                else if (LeftDownValue < 0 && RightUpValue >= 0)
                                {
                                    g.DrawLine(pen, i, ZeroYLevelInt - (int)(LeftDownValue - 0.5), i, ZeroYLevelInt);
                                }
                                else if (RightDownValue < 0 && LeftUpValue >= 0)
                                {
                                    g.DrawLine(pen, i, ZeroYLevelInt - (int)(RightDownValue - 0.5), i, ZeroYLevelInt);
                                }
                            }
                            #endregion
                            #region UpValue
                            if ((((int)IndPars.ResultVDataSign) & 0x01) > 0)
                            {
                                // Mirrors the lower half: a sloped segment when both columns are
                                // positive, otherwise a vertical edge to the zero line at column i
                                // where the sign changes.
                                if (LeftUpValue > 0 && RightUpValue > 0)
                                {
                                    g.DrawLine(pen, i, ZeroYLevelInt - (int)(LeftUpValue + 0.5), Next, ZeroYLevelInt - (int)(RightUpValue + 0.5));
                                }
                                else if (LeftUpValue > 0 && RightDownValue <= 0)
                                {
                                    g.DrawLine(pen, i, ZeroYLevelInt - (int)(LeftUpValue + 0.5), i, ZeroYLevelInt);
                                }
                                else if (RightUpValue > 0 && LeftDownValue <= 0)
                                {
                                    g.DrawLine(pen, i, ZeroYLevelInt - (int)(RightUpValue + 0.5), i, ZeroYLevelInt);
                                }
                            }
                            #endregion
                        }
                        if (IndPars.ContourMode == 2)
                        {
                            g.SmoothingMode = PrevSmoothingMode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the pixel rectangle for a column or band from two x and two y values. The y
        /// values are sorted, and each is passed through CommonProc.Ensure with 0 and the bitmap
        /// height, then with 0 and CheckRect's height. The x values get the same treatment only
        /// when they differ, so a single column keeps its x. The checks against CheckRect return
        /// Rectangle.Empty when a bound falls outside it.
        /// </summary>
        private Rectangle GetSafeScanRect(int X1, int X2, int Y1, int Y2, Rectangle CheckRect)
        {
            //// Сортируем по Y
            int iY1 = Y1 < Y2 ? Y1 : Y2;
            CommonProc.Ensure(ref iY1, 0, this.ParentPrivateShadowBmpReference.Height);
            CommonProc.Ensure(ref iY1, 0, CheckRect.Height);
            if (CheckRect.Top + iY1 > CheckRect.Bottom) return Rectangle.Empty;
            int iY2 = Y1 < Y2 ? Y2 : Y1;
            CommonProc.Ensure(ref iY2, 0, this.ParentPrivateShadowBmpReference.Height);
            CommonProc.Ensure(ref iY2, 0, CheckRect.Height);
            if (CheckRect.Top + iY2 < CheckRect.Top) return Rectangle.Empty;
            int iX1 = X1;
            int iX2 = X2;
            if (iX1 != iX2)
            {
                CommonProc.Ensure(ref iX1, 0, this.ParentPrivateShadowBmpReference.Width);
                CommonProc.Ensure(ref iX1, 0, CheckRect.Width);
                if (CheckRect.Left + iX1 > CheckRect.Right) return Rectangle.Empty;
                CommonProc.Ensure(ref iX2, 0, this.ParentPrivateShadowBmpReference.Width);
                CommonProc.Ensure(ref iX2, 0, CheckRect.Width);
                if (CheckRect.Left + iX2 < CheckRect.Left) return Rectangle.Empty;
            }
            return new Rectangle(iX1, iY1, iX2 - iX1, iY2 - iY1);
        }
        /// <summary>
        /// Writes one pixel column of palette colours into the locked bitmap, from row rect.Top to
        /// rect.Bottom inclusive. Each pixel is handled as one 32-bit word at Scan0 + x + row *
        /// Stride, with Stride converted from bytes to words, so the bitmap is expected to use 32
        /// bits per pixel. With Alpha below 255 the palette colour is blended with the existing
        /// pixel; otherwise it replaces the pixel.
        /// </summary>
        private unsafe void DrawVerticalGradient(BitmapData bmpData, int X, int Y1, int Y2,
            Rectangle CheckRect, double _Value, double TargetValue, PlotFillMode FillMode, uint Alpha, IndividualParametersPlot IndPars)
        {
            // TargetValue's sign tells whether the column belongs to the lower half.
            bool NegFlag = TargetValue < 0;
            Rectangle rect = GetSafeScanRect(X, X, Y1, Y2, CheckRect);
            double TargetHeight = (Y2 - Y1);
            uint* Scan0 = (uint*)bmpData.Scan0;
            int Stride = bmpData.Stride / 4;
            // Screen height of the normalization extreme; row or value heights are divided by it
            // to get a fraction of the palette.
            double TargetHeight_Abs = GetValueY(TargetValue, IndPars);
            int Factor = 1024;
            // With both halves shown, the palette is split around entry 204 (1024 / 5). The sign
            // flag then chooses whether the scaled height is added to or taken from Factor.
            if (IndPars.ResultVDataSign == PlotDataSign.Both) Factor = 1024 / 5;
            int x = X;
            if (FillMode == PlotFillMode.Gradient)
            {
                // Gradient mode: the index changes row by row with distance from Y1, so the colour
                // varies along the bar. Example with one sign shown and TargetHeight_Abs 100: a
                // row 50 pixels above Y1 gets 50 * 1024 / 100 = 512.
                for (int i = rect.Top; i <= rect.Bottom; i++)
                {
                    int Y = Stride * i;
                    int Index = 0;
                    if (IndPars.ResultVDataSign == PlotDataSign.Both)
                    {
                        if (NegFlag)
                        {
                            Index = Factor - CommonProc.FloorDown(((Y1 - i) * (double)Factor / TargetHeight_Abs));
                        }
                        else
                        {
                            Index = Factor + CommonProc.FloorDown(((Y1 - i) * (double)Factor / TargetHeight_Abs));
                        }
                    }
                    else
                    {
                        Index = CommonProc.FloorDown(((Y1 - i) * (double)Factor / TargetHeight_Abs));
                    }
                    // The index is passed through CommonProc.Ensure with bounds 0 and 1023 before
                    // it is used on the 1024-entry palette.
                    CommonProc.Ensure(ref Index, 0, 1023);
                    if (Alpha != 255)
                    {
                        *(Scan0 + x + Y) = GraphicUtility.GetAlphaBlended(*(Scan0 + x + Y), IndPars.Active_GradientScale.PaletteUint[Index], Alpha);
                    }
                    else
                    {
                        *(Scan0 + x + Y) = IndPars.Active_GradientScale.PaletteUint[Index];
                    }
                }
            }
            else
            {
                // The other modes use one index for the whole column. Float1024 scales the
                // column's own height against the target height. Byte256 uses Factor / 5, which is
                // 204 with one sign shown and 40 with both.
                double Value_Abs = GetValueY(_Value, IndPars);
                int Index = 0;
                if (FillMode == PlotFillMode.Float1024)
                {
                    if (IndPars.ResultVDataSign == PlotDataSign.Both)
                    {
                        if (NegFlag)
                        {
                            Index = Factor - CommonProc.FloorDown((Value_Abs * Factor / TargetHeight_Abs));
                        }
                        else
                        {
                            Index = Factor + CommonProc.FloorDown((Value_Abs * Factor / TargetHeight_Abs));
                        }
                    }
                    else
                    {
                        Index = CommonProc.FloorDown((Value_Abs * Factor / TargetHeight_Abs));
                    }
                }
                else if (FillMode == PlotFillMode.Byte256)
                {
                    Index = Factor / 5;
                }
                CommonProc.Ensure(ref Index, 0, 1023);
                for (int i = rect.Top; i <= rect.Bottom; i++)
                {
                    int Y = Stride * i;
                    if (Alpha != 255)
                    {
                        *(Scan0 +x + Y) = GraphicUtility.GetAlphaBlended(*(Scan0 + x + Y), IndPars.Active_GradientScale.PaletteUint[Index], Alpha);
                    }
                    else
                    {
                        *(Scan0 + x + Y) = IndPars.Active_GradientScale.PaletteUint[Index];
                    }
                }
            }
        }
        /// <summary>
        /// Fills the band between rows Y1 and Y2 across the full width. For every pixel it
        /// interpolates between FromLayer's and ToLayer's column value according to the row's
        /// position, then maps the result into the palette through the normalization range. It
        /// locks and unlocks the shadow bitmap itself.
        /// </summary>
        private unsafe void DrawGradient(int Y1, int Y2, Rectangle CheckRect,
            DataLayerDiscrete FromLayer, DataLayerDiscrete ToLayer, IndividualParametersPlot IndPars)
        {
            Rectangle rect = GetSafeScanRect(0, CheckRect.Width, Y1, Y2, CheckRect);
            BitmapData PrivateShadowBmpData = ParentPrivateShadowBmpReference.LockBits(new Rectangle(0, 0, ParentPrivateShadowBmpReference.Width, ParentPrivateShadowBmpReference.Height),
                        ImageLockMode.ReadWrite, ParentPrivateShadowBmpReference.PixelFormat);
            double TargetHeight = (Y2 - Y1);
            uint* Scan0 = (uint*)PrivateShadowBmpData.Scan0;
            int Stride = PrivateShadowBmpData.Stride / 4;
            // Rows stop before rect.Bottom, whereas DrawVerticalGradient includes it.
            for (int i = rect.Top; i < rect.Bottom; i++)
            {
                int Y = Stride * i;
                double Diapasone = NormalizationValueMax - NormalizationValueMin;
                double HalfDiapasone = (NormalizationValueMax + NormalizationValueMin) / 2;
                int x = rect.Left;
                for (int j = rect.Left; j < rect.Right; j++)
                {
                    double Value2 = 0;
                    double Value1 = 0;
                    // With a negative minimum the default is the mid-range. It is replaced
                    // whenever the layer is present, as it always is when called from DrawDataTo.
                    if (NormalizationValueMin < 0)
                    {
                        Value2 = Value1 = HalfDiapasone;
                    }
                    if (FromLayer != null)
                    {
                        // A column's value is its upper level, or its lower level when the upper
                        // one is zero.
                        Value1 = FromLayer.UpValue[j];
                        if (Value1 == 0) Value1 = FromLayer.DownValue[j];
                    }
                    if (ToLayer != null)
                    {
                        Value2 = ToLayer.UpValue[j];
                        if (Value2 == 0) Value2 = ToLayer.DownValue[j];
                    }
                    // Interpolates linearly between the two layers: at row Y1 v equals Value1, and
                    // at Y2 it reaches Value2. v is then placed in the normalization range; for
                    // example, min -100, max 100 and v 0 give index 512.
                    double v = (i - Y1) * (Value2 - Value1) / TargetHeight + Value1;
                    int Index = CommonProc.FloorDown((v - NormalizationValueMin) * 1024.0 / Diapasone);
                    CommonProc.Ensure(ref Index, 0, 1023);
                    *(Scan0 + x + Y) = IndPars.Active_GradientScale.PaletteUint[Index];
                    x = x + 1;
                }
            }
            ParentPrivateShadowBmpReference.UnlockBits(PrivateShadowBmpData);
        }
        /// <summary>
        /// Scans backward for the last sample whose magnitude exceeds 1 / (2 * Sens); for example,
        /// Sens 0.25 gives a threshold of 2. Returns 0 when no sample does, and sample 0 itself is
        /// not tested.
        /// </summary>
        public override int GetHorizontalOverrunIndex(float Sens)
        {
            float TargetValue = 1.0f / (Sens * 2);//// 1 в абсолютных величинах
            for (int i = DataLength - 1; i > 0; i--)
            {
                if (Math.Abs(this.ProcLink.ActiveDataCutList[this.DataCutIndex].Values[i]) > TargetValue)
                {
                    return i;
                }
            }
            return 0;
        }
        /// <summary>
        /// Cursor readout at column floor(FloatingX); returns null before the first column or past
        /// the last. The cursor's side of the zero line picks the array.
        /// </summary>
        public override double? GetVerticalValue(ref float FloatingX, int Y, MeasureUnits Units, SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars, bool Extremum = false)
        {
            int CurrIndex = CommonProc.FloorDown(FloatingX);
            if (CurrIndex < 0) return null;
            double? Value = null;
            if (CurrIndex >= UpValue.Length) return null;
            bool TopFlag = Y < fZeroYLevel;
            if (Extremum)
            {
                double[] Values = TopFlag ? this.UpValue : this.DownValue;
                // Extremum mode searches for the nearest peak (direction 1) or trough (direction
                // -1) and moves FloatingX to it through the ref parameter. If none is found, the
                // result stays null.
                int resX = CommonProc.GetNearestExtremumPosition(Values, CurrIndex, TopFlag ? 1 : -1);
                if (resX != -1)
                {
                    FloatingX = resX;
                    Value = Values[resX];
                }
            }
            else
            {
                if (TopFlag)
                {
                    Value = UpValue[CurrIndex];
                    // A zero in the chosen array falls back to the other array, so a column
                    // holding only a value of the other sign still reports it.
                    if (Value == 0) Value = DownValue[CurrIndex];
                }
                else
                {
                    Value = DownValue[CurrIndex];
                    if (Value == 0) Value = UpValue[CurrIndex];
                }
            }
            return Value;
        }

    }
}
