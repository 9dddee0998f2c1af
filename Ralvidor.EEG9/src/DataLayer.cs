/*
 * Base class for one plotted layer. It binds to a data cut in a ProcessingLink, stores pixel
 * origins set by its owner, and defines virtual hooks that subclasses fill in. The caller runs
 * Init first, then Transform, which calls TransformConcrete to turn samples into screen
 * coordinates, then DrawDataTo. The Get…Value methods map pointer positions back to data values.
 * GetAlignedHorizontalValue is static and snaps a pixel X to a readable grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9
{
    public class DataLayer
    {
        /// <summary>
        /// Values of the plots' interpolation setting (IndividualParametersBase.InterpolationMode):
        /// 0 draws the samples as steps, 1 (the default) joins them linearly.
        /// </summary>
        protected static class InterpolationMode
        {
            public const int AccumTrapeze = 0;
            public const int Linear = 1;
        }

        protected DataLayerType layerType;
        protected double fFactor = 0;
        public string Title;
        public List<DataLayer> ParentLayerList;

        public double NormalizationValueMin, NormalizationValueMax;
        protected Bitmap ParentPrivateShadowBmpReference = null;

        public DataLayerType LayerType { get { return this.layerType; } }


        protected AppearanceParametersPlots AppearPar { get; private set; }
        protected SliceLayoutPlotParameters SlicePar { get; private set; }


        public DataLayer(DataLayerType layerType)
        {
            this.layerType = layerType;
        }

        public int DataLength { get; private set; }

        public double DataOffset { get; set;}

        public double DataDensityFactor { get; private set;}

        /// <summary>
        /// Takes DataLength as requested, but shrinks it to the Values length of the chosen cut
        /// when the list exists and the index is in range, so later loops over DataLength stay
        /// inside that buffer. An out-of-range index leaves the requested length unchanged.
        /// </summary>
        public void Init(ProcessingLink ProcLink, int DataCutIndex, int DataLength, double DataDensityFactor,
            SliceLayoutPlotParameters SlicePar, AppearanceParametersPlots AppearPar)
        {
            this.ProcLink = ProcLink;            
            this.DataCutIndex = DataCutIndex;
            this.DataLength = DataLength;
            if ((this.ProcLink.ActiveDataCutList != null) 
                && 
                (DataCutIndex >= 0)
                &&
                (DataCutIndex < this.ProcLink.ActiveDataCutList.Count)
                &&
                (this.DataLength > this.ProcLink.ActiveDataCutList[DataCutIndex].Values.Length))
            {
                this.DataLength = this.ProcLink.ActiveDataCutList[DataCutIndex].Values.Length;
            }
            this.DataDensityFactor = DataDensityFactor;
            this.SlicePar = SlicePar;
            this.AppearPar = AppearPar;
        }


        internal void SetPrivateShadow(Bitmap bitmap)
        {
            this.ParentPrivateShadowBmpReference = bitmap;
        }

        public ProcessingLink ProcLink { get; set; }

        public int OwnIndex,

            DataCutIndex;

        /// <summary>
        /// Pixel origins used by subclasses. fZeroXLevel is the X position of sample ZeroDataIndex,
        /// and fZeroYLevel is the baseline drawn for a zero value. The owner assigns them before
        /// Transform and drawing.
        /// </summary>
        public double fZeroYLevel,
           fZeroXLevel, 
            fTop,
            fBottom;

        /// <summary>
        /// -1 means no layer is active, so the layer is drawn opaque (0xff). Otherwise the active
        /// layer gets 0xa0 and every other layer fades to 0x20.
        /// </summary>
        public uint GetAlpha(int index)
        {
            uint alpha = 0xff;
           
            if (index != -1)
            {
                if (index == OwnIndex)
                {
                    alpha = 0xa0;
                }
                else
                {

                    alpha = 0x20;
                }
            }
            return alpha;
        }

        public virtual double GetValueY(double value, IndividualParametersPlot IndPars)
        {
            return value * IndPars.fVertStretch_Factor;
        }

        /// <summary>
        /// Hook for sizing or clearing per-point buffers; the base has no buffers, so it does
        /// nothing.
        /// </summary>
        protected virtual void MaintainDataSize(bool ClearEnabled, int PointCount)
        {
            // pass
        }

        protected virtual void ClearTransformData(int PointCount = 0)
        {
            MaintainDataSize(true, PointCount);
        }

        protected virtual void TransformConcrete(SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars)
        {

            // pass
        }

        /// <summary>
        /// Public entry that dispatches to the subclass's TransformConcrete. It must run before any
        /// drawing or hit-testing that relies on transformed points.
        /// </summary>
        public void Transform(SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars)
        {
            this.TransformConcrete(SubPars, IndPars);
        }

        virtual public void DrawDataTo(Graphics g, Rectangle Rect, int ActiveIndex, SubViewModePlotParameters SubPars, 
            IndividualParametersPlot IndPars)
        {
        }

        virtual public void DrawTitleTo(Graphics g, Rectangle Rect)
        {

        }

        #region TrasformationFunctions

        public virtual int GetHorizontalOverrunIndex(float Sens)
        { return 0; }

        public virtual double? GetVerticalValue(ref float FloatingX, int Y, MeasureUnits Units, 
            SubViewModePlotParameters SubPars, IndividualParametersPlot IndPars, bool Extremum = false)
        {
            return null;
        }

        public virtual double? GetHorizontalValue(float FloatingX, MeasureUnits Units, 
            SubViewModePlotParameters SubPars, double StretchFactor, bool Aligned)
        {
            return GetAlignedHorizontalValue(FloatingX, StretchFactor, Aligned);
        }

        /// <summary>
        /// Converts a pixel offset to data units by dividing by StretchFactor (pixels per unit).
        /// When Aligned, the result snaps to a grid step chosen from how many units one pixel
        /// spans: the step climbs 0.25, 0.5, 1, 5 while that span reaches it. Example:
        /// StretchFactor 2 gives 0.5 units per pixel, so the step ends at 1; X = 7 gives (7+0.5)/2
        /// = 3.75, and FloorDown(3.75+0.5)*1 yields 4.
        /// </summary>
        public static double GetAlignedHorizontalValue(float FloatingX, double StretchFactor, bool Aligned)
        {
            if (Aligned)
            {
                double floatingXPointsNumberFactored = 0;
                double floatingXNextPointsNumberFactored = 0;
                bool Sign = false;

                if (FloatingX >= 0)
                {
                    floatingXPointsNumberFactored = ((double)FloatingX + 0.5) / StretchFactor;
                    floatingXNextPointsNumberFactored = ((double)FloatingX + 1.5) / StretchFactor;
                }
                else
                {
                    // A negative offset is snapped on its magnitude and the sign is restored
                    // afterwards, so the grid is symmetric around zero.
                    floatingXPointsNumberFactored = ((double)(-FloatingX) + 0.5) / StretchFactor;
                    floatingXNextPointsNumberFactored = ((double)(-FloatingX) + 1 + 0.5) / StretchFactor;
                    Sign = true;
                }

                double resolution = 0.25;
                if (floatingXNextPointsNumberFactored - floatingXPointsNumberFactored >= resolution)
                {
                    resolution = 0.5;
                }
                if (floatingXNextPointsNumberFactored - floatingXPointsNumberFactored >= resolution)
                {
                    resolution = 1;
                }
                if (floatingXNextPointsNumberFactored - floatingXPointsNumberFactored >= resolution)
                {
                    resolution = 5;
                }

                if (Sign)
                {
                    return -(CommonProc.FloorDown(floatingXPointsNumberFactored / resolution + 0.5) * resolution);
                }
                else
                {
                    return CommonProc.FloorDown(floatingXPointsNumberFactored / resolution + 0.5) * resolution;
                }


            }
            else
            {
                return ((double)FloatingX) / StretchFactor;
            }
        }
        #endregion
    }
}
