/*
 * Draws a data cut as a continuous line. TransformConcrete copies the cut's samples into float Y
 * values and computes each sample's pixel X from the horizontal stretch, DataDensityFactor and the
 * zero-index origin. DrawDataTo joins the visible points into one path. GetVerticalValue reads
 * from those transformed values, so it reflects the last Transform, while
 * GetHorizontalOverrunIndex scans the raw cut against a sensitivity threshold.
 */
using System;
using System.Drawing;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9
{
    class DataLayerContinuous:DataLayer
    {
        private float[] fYValue;
        private float[] fXValue;

        public DataLayerContinuous(DataLayerType layerType) : base(layerType) { }

        /// <summary>
        /// Reuses the arrays when their length already equals DataLength, zeroing them only if
        /// ClearEnabled. A missing or differently sized buffer is replaced by new zeroed arrays, so
        /// after the call both arrays match DataLength.
        /// </summary>
        protected override void MaintainDataSize(bool ClearEnabled, int PointCount)
        {
            bool Reinitialize = false;
            bool Valid = true;
            if (fYValue != null)
            {
                if (fYValue.Length == DataLength)
                {
                    Valid = false;
                    Reinitialize = true;
                }
            }

            if (Valid)
            {
                fYValue = new float[DataLength];
                fXValue = new float[DataLength];
            }
            if (Reinitialize)
            {
                if (ClearEnabled)
                {
                    for (int i = 0; i < fYValue.Length; i++)
                    {
                        fYValue[i] = 0;
                        fXValue[i] = 0;
                    }
                }
            }
        }

        protected override void TransformConcrete(SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars)
        {
            this.ClearTransformData(0);

            // Pixels per sample. Example: fHorzStretchFactor 4 with DataDensityFactor 2 gives 2 px
            // per sample, so sample 5 with ZeroDataIndex 2 and fZeroXLevel 10 lands at
            // FloorDown(3*2 + 10 + 0.5) = FloorDown(16.5).
            fFactor = SubPars.fHorzStretchFactor / DataDensityFactor;

            double[] DataCut = ProcLink.ActiveDataCutList[DataCutIndex].Values;
            for (int FillIndex = 0; FillIndex < DataLength; FillIndex++)
            {
                if (FillIndex >= fYValue.Length)
                {
                    break;
                }
                if (!(double.IsNaN(DataCut[FillIndex])))
                {
                    fYValue[FillIndex] = (float)(DataCut[FillIndex]);
                }
                else
                {
                    // NaN отображается на нулевом уровне.
                    fYValue[FillIndex] = 0;
                }

                fXValue[FillIndex] = CommonProc.FloorDown(
                    ((float)FillIndex - ((SliceLayoutBaseParameters) SlicePar).ZeroDataIndex) * fFactor + fZeroXLevel + 0.5);
            }
        }

        public override void DrawDataTo(Graphics g, Rectangle Rect, int ActiveIndex, SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars)
        {
            bool m_Contoured = true;

            double iVertModif = (Rect.Height) * 10;

            uint alpha = GetAlpha(ActiveIndex);

            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

            float lineLength = (float)(SubPars.fHorzStretchFactor / DataDensityFactor);

            PointF lastPoint = PointF.Empty;
            PointF thisPoint = PointF.Empty;

            float vertStretchFactor = (float)IndPars.fVertStretch_Factor;

            float Zero = (float)fZeroYLevel;
            int i = 0;  // init, to pass out of loop correctly

            int ZeroInt = CommonProc.FloorDown(fZeroYLevel);

            for (i = 0; i < DataLength; i++)
            {
                // Points whose segment would end left of the view are skipped. The first point
                // lying more than one segment past the right edge ends the loop, which leaves i
                // below DataLength.
                if ((fXValue[i] + lineLength) >= 0)
                {
                    if (fXValue[i] - lineLength > Rect.Width)
                    {
                        break;
                    }
                    // Screen Y grows downward, so the scaled value is subtracted from the integer
                    // baseline, rounded by adding 0.5 before truncation.
                    int latestY = ZeroInt - (int)((fYValue[i] * vertStretchFactor) + 0.5);

                    thisPoint = new PointF(fXValue[i],latestY);

                    if (lastPoint != PointF.Empty)
                    {
                        path.AddLine(lastPoint, thisPoint);
                    }
                    lastPoint = thisPoint;
                }
            }

            // Only when every sample was walked does the path end with a segment dropping to the
            // zero level, one sample width past the last X.
            if ((i == DataLength) && (lastPoint != PointF.Empty))
            {
                // Проведение линии.
                float lastX = fXValue[DataLength - 1];
                thisPoint = new PointF(lastX + lineLength, Zero);
                path.AddLine(lastPoint, thisPoint);
            }

            if (m_Contoured)
            {
                IndPars.ContourMode = 2;
                // The smoothing mode is saved and restored so the antialiasing used for the
                // contour does not carry into later drawing on the same Graphics.
                System.Drawing.Drawing2D.SmoothingMode sm = g.SmoothingMode;
                if (IndPars.ContourMode == 2)
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                using (Pen p = new Pen(Color.FromArgb((int)alpha, Color.Black)))
                {
                    g.DrawPath(p, path);
                }
                if (IndPars.ContourMode == 2)
                    g.SmoothingMode = sm;
            }
            path.Dispose();
        }

        public override int GetHorizontalOverrunIndex(float Sens)
        {

            // The threshold is 2/Sens; for example, Sens 4 gives 0.5. Indices are walked down from
            // the last sample to 1, and 0 is returned when no checked sample exceeds the
            // threshold.
            float Atten = (1f / (Sens * 1f)) * 2f;
            for (int i = DataLength - 1; i > 0; i--)
            {
                if (Math.Abs(this.ProcLink.ActiveDataCutList[this.DataCutIndex].Values[i]) > Atten)
                {
                    return i;
                }
                int RevDataIter = DataLength - i - 1;
                if (Math.Abs(this.ProcLink.ActiveDataCutList[this.DataCutIndex].Values[RevDataIter]) > Atten)
                {
                    return i;
                }
            }
            return 0;
        }

        public override double? GetVerticalValue(ref float FloatingX, int Y, MeasureUnits Units,
            SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars, bool Extremum = false )
        {
            double? rv = null;

            float infFactor = (float)(SubPars.fHorzStretchFactor / DataDensityFactor);
            
            // Maps the pixel X to a fractional sample index: subtract the vertical-axis X, divide
            // by pixels per sample, then add ZeroDataIndex. Example: axis at 100, X = 130, 10 px
            // per sample and ZeroDataIndex 0 give index 3.0.
            float FloatingXLocal = (float)((FloatingX - IndPars.AxisVerticalX) / infFactor + SlicePar.ZeroDataIndex);
            int iNumFloatingXFloorDown = CommonProc.FloorDown(FloatingXLocal);
            int iNumFloatingXCeiling = CommonProc.FloorDown(FloatingXLocal)+1;

            if (iNumFloatingXFloorDown < 0) return null;

            double[] DataCut = new double[this.fYValue.Length];
            for (int i = 0; i < this.fYValue.Length; i++)
            {
                DataCut[i] = this.fYValue[i];
            }

            if (iNumFloatingXFloorDown >= DataCut.Length) return null;

            if (Extremum)
            {
                // With Extremum set, the nearest extremum replaces the cursor position. FloatingX
                // is rewritten through ref to that sample's pixel X, and null is returned when the
                // helper reports -1.
                int ret = CommonProc.GetNearestExtremumPosition(DataCut, iNumFloatingXFloorDown, 0);
                if (ret != -1)
                {
                    int RelX = ret - SlicePar.ZeroDataIndex;
                    FloatingX = (float)((float)RelX * infFactor + IndPars.AxisVerticalX);
                    rv = DataCut[ret];
                }
            }
            else
            {
                double LeftDataCutValue = (iNumFloatingXFloorDown >= 0) && (iNumFloatingXFloorDown < DataCut.Length) ? DataCut[iNumFloatingXFloorDown] : 0;
                double RightDataCutValue = (iNumFloatingXCeiling >= 0) && (iNumFloatingXCeiling < DataCut.Length) ? DataCut[iNumFloatingXCeiling] : 0;
                // Linear interpolation between the floor sample and the next one; past the last
                // sample the right neighbour counts as 0. Example: index 3.25 between values 2 and
                // 6 gives 2 + 0.25*4 = 3.
                rv = (FloatingXLocal - iNumFloatingXFloorDown) * (RightDataCutValue - LeftDataCutValue) + LeftDataCutValue;
            }

            return rv;
        }
    }
}
