/*
 * Turns a Resolution x Resolution grid of interpolated values into coloured pixels of a
 * topographic map. The calls run in order: CheckResolution sizes the grid buffers, fOriginalData
 * is filled, Convert maps each value to a palette index from 0 to 1023 in iGraphicData, and
 * DrawInterior, through DrawInterpolationMap, writes the matching palette colours into a 32-bit
 * bitmap. Only pixels allowed by the clipping mask are written. Scaling from grid to pixels is
 * nearest-neighbour.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Processing;
using Ralvidor.Parameters;
using System.Drawing.Imaging;


namespace Ralvidor.EEG9
{
    //	Topoplots of Interpolation type
    //
    //	Применение: 
    //	1. Карты потенциалов.
    //
	//	level: ProcessingContainerElement element of image system
    //	Content: данные [Resolution x Resolution]
	//
    //	Методы:
    //	1. Преобразовать данные в индексы палитры (Convert)
    //	2. Скопировать в растр в указанном месте (не менять размер растра)
    //
	//	Registry:
	//	1. fOriginalData
	//	2. iGraphicData
	//	
	internal class TopoInterpolation : TopoBase
    {
        /// <summary>
        /// Raw grid values in row-major order, Resolution per row.
        /// </summary>
        internal double[] fOriginalData;
        /// <summary>
        /// Palette indexes derived from fOriginalData by Convert, with the same layout.
        /// </summary>
        internal int[] iGraphicData;
        private int iSourceDataSize;
        internal int Resolution;
        public const double NormShiftFactor = 0.0625;
        /// <summary>
        /// A shift of 1 leaves the range unchanged, because 2^1 - 1 = 1.
        /// </summary>
        public const double NormShiftDefault = 1.0;

        public TopoInterpolation()
            : base()
        {

        }

        /// <summary>
        /// Buffers are reallocated only when their length differs from Resolution squared, so equal
        /// sizes keep the old contents. For example, Resolution 64 needs 4096 cells.
        /// </summary>
        public override void CheckResolution(int Resolution)
        {
            //Определяем размер матрицы исходных данных, в соответствии с запрашиваемым разрешением
            bool bReCreate = true;
            this.Resolution = Resolution;
            iSourceDataSize = Resolution * Resolution;
            bReCreate = true;
            if (fOriginalData != null && fOriginalData.Length == iSourceDataSize)
                bReCreate = false;
            if (bReCreate)
            {
                fOriginalData = new double[iSourceDataSize];
            }

            bReCreate = true;
            if (iGraphicData != null && iGraphicData.Length == iSourceDataSize)
                bReCreate = false;
            if (bReCreate)
            {
                iGraphicData = new int[iSourceDataSize];
            }

        }

        public override void Convert(double NormalizationShift)
        {
            fnMin_out = NormalizationValueMin;
            fnMax_out = NormalizationValueMax;

            // The range is scaled about its midpoint by r = 2^shift - 1, and range here holds half
            // the width. For example, min 0 and max 100 give range 50 and target 50. A shift of 2
            // gives r = 3, so -100..200. A shift of 0 gives r = 0, so the range collapses to 50
            // and the map becomes Pure.
            if (NormalizationShift != NormShiftDefault)
            {
                double range = (fnMax_out - fnMin_out) / 2;
                double target = range + fnMin_out;
                double r = Math.Pow(2.0, NormalizationShift) - 1.0;
                fnMin_out = -r * range + target;
                fnMax_out = r * range + target;
            }

            double fAbsRange = fnMax_out - fnMin_out;
            fnAverage_out = (fnMax_out + fnMin_out) / 2.0;

            // This method only ever sets Pure to true, never back to false.
            if (CommonProc.AlmostEqual(fnMax_out, fnMin_out, 0.001))
            {
                Pure = true;
            }

            if (!Pure)
            {
                int n = 1024;
                int Upper = n - 1;
                int v;
                for (int i = 0; i < iSourceDataSize; i++)
                {
                    // Maps linearly onto 1024 steps and clamps. With the range 0..100, a value of
                    // 50 gives 512, a value of 100 gives 1024 and is clamped to 1023, and a value
                    // of -5 gives 0.
                    v = (int)((fOriginalData[i] - fnMin_out) * n / fAbsRange);
                    if (v < 0) v = 0;
                    if (v > Upper) v = Upper;

                    iGraphicData[i] = v;
                }
            }
            else
            {
                ClearGraphicData();

            }

            Converted = true;
        }

        /// <summary>
        /// Puts the same fixed index in every cell, so a flat map draws in one colour.
        /// </summary>
        private void ClearGraphicData()
        {
            for (int i = 0; i < iSourceDataSize; i++)
                iGraphicData[i] = 204;
        }

        public override void DrawInterior(Rectangle EntireRect, Bitmap TargetBitmap, Graphics ExternalGraphics, bool bForceFillBackground, MapStructureSupport MapStruct)
        {
            // Par must be a SliceLayoutTopoParameters, since its clipping mask is read without a
            // type check. Without individual parameters or a gradient scale, nothing is drawn.
            SliceLayoutTopoParameters Topos = Par as SliceLayoutTopoParameters;
            MapMask ClippingMask = Topos.ActiveSubViewModePars.RenderingMapMask;

            if ((IndPars == null)) return;

            if (IndPars.Active_GradientScale != null)
            {
                // The palette is built on first use only.
                if (!IndPars.Active_GradientScale.IsDeployed(GradientDeployMode.PaletteUnit))
                    IndPars.Active_GradientScale.DeployPalette(GradientDeployMode.PaletteUnit);
            }
            else
                return;

            DrawInterpolationMap(EntireRect, TargetBitmap, ExternalGraphics, bForceFillBackground, IndPars.Active_GradientScale, ClippingMask, MapStruct);
        }

        public unsafe void DrawInterpolationMap(Rectangle EntireRect, Bitmap TargetBitmap, Graphics ExternalGraphics, bool bForceFillBackground, GradientScale LocalGradientScale, MapMask ClippingMask, MapStructureSupport MapStruct)
        {
            if (LocalGradientScale == null) return;
            if (LocalGradientScale.PaletteUint == null) return;

            Rectangle RectInTargetBitmap = Rectangle.Empty;
            bool DrawAtOnce = false;
            // With no target bitmap, a temporary bitmap the size of PrivateRect is filled from its
            // origin, drawn onto ExternalGraphics at PrivateRect and disposed. Otherwise pixels
            // are written in place at PrivateRect.
            if (TargetBitmap == null)
            {
                GraphicUtility.CreateBitmapDelicate(ref TargetBitmap, PrivateRect.Width, PrivateRect.Height, PixelFormat.Format32bppArgb, false);
                RectInTargetBitmap = new Rectangle(0, 0, PrivateRect.Width, PrivateRect.Height);
                DrawAtOnce = true;
            }
            else
            {
                RectInTargetBitmap = PrivateRect;
            }

            int RangeSourceWidth = RectInTargetBitmap.Width;
            int RangeSourceHeight = RectInTargetBitmap.Height;

            // RangeSourceWidth equals the rectangle width, so ExtraSize is 0 and the loop bounds
            // are simply the rectangle edges.
            int ExtraSize = (RangeSourceWidth - RectInTargetBitmap.Width) / 2;
            int x_from = RectInTargetBitmap.Left - ExtraSize;
            int y_from = RectInTargetBitmap.Top - ExtraSize;
            int x_to = RectInTargetBitmap.Right + ExtraSize;
            int y_to = RectInTargetBitmap.Bottom + ExtraSize;

            int TargetWidth1 = RectInTargetBitmap.Width;

            int ExtraX = 0;
            int ExtraY = 0;
            // A negative Top or Left moves the lock origin to 0. The negative amount is kept in
            // ExtraY or ExtraX to shift write addresses back into the locked area.
            int ExtraBeginY = RectInTargetBitmap.Top; if (ExtraBeginY < 0) { ExtraY = RectInTargetBitmap.Top; ExtraBeginY = 0; }
            int ExtraBeginX = RectInTargetBitmap.Left; if (ExtraBeginX < 0) { ExtraX = RectInTargetBitmap.Left; ExtraBeginX = 0; }

            // Nothing is drawn when the map lies wholly outside the target bitmap; the far edges
            // are then clipped to its size.
            if (x_to < 0) return;
            if (y_to < 0) return;
            if (x_from > TargetBitmap.Width - 1) return;
            if (y_from > TargetBitmap.Height - 1) return;

            if (x_to > TargetBitmap.Width)
                x_to = TargetBitmap.Width;

            if (y_to > TargetBitmap.Height)
                y_to = TargetBitmap.Height;

            if (x_to <= ExtraBeginX || y_to <= ExtraBeginY) return;

            // Locks only the visible part of the map. Indexing through a uint pointer assumes 4
            // bytes per pixel, and TargetWidth is the row pitch in pixels.
            BitmapData TBD = TargetBitmap.LockBits(new Rectangle(ExtraBeginX, ExtraBeginY, x_to - ExtraBeginX, y_to - ExtraBeginY), ImageLockMode.ReadWrite, TargetBitmap.PixelFormat);
            uint* pTarget = (uint*)TBD.Scan0;
            int TargetWidth = TBD.Stride / 4;
            int SampleCount = 0; int iii = -1;
            for (int SI_TmpY = y_from; SI_TmpY < y_to; SI_TmpY++)
            {
                if (SI_TmpY >= 0)
                {

                    // Row offset inside the locked area. When Top is negative, ExtraY cancels
                    // y_from, so screen row y lands on locked row y.
                    int TargetAddress = CommonProc.FloorDown((SI_TmpY - y_from + ExtraY) * TargetWidth);

                    // Nearest-neighbour row pick. For example, with Resolution 64 and a height of
                    // 128, pixel row 100 reads grid row 50.
                    int SI_TmpY_ = (SI_TmpY - y_from) * Resolution / RangeSourceHeight;
                    SampleCount = 0;
                    for (int SI_TmpX = x_from; SI_TmpX < x_to; SI_TmpX++)
                    {
                        int SI_TmpX_ = (SI_TmpX - x_from);
                        int TmpY_ = SI_TmpY - y_from;
                        // The mask is a square of side ClippingMask.Size, indexed by pixel offset
                        // within the map. The row stops once the index passes the end of the mask.
                        iii = TmpY_ * ClippingMask.Size + SI_TmpX_;
                        if (iii >= ClippingMask.Data.Length) break;

                        // Pixels outside the mask are left untouched, so what is already in the
                        // bitmap shows through.
                        if (ClippingMask.Data[iii] == 1)
                        {
                            // Column pick by the same nearest-neighbour scaling, added to the grid
                            // row's start. The row stops if the index runs past the grid.
                            int SI_TmpX__ = SI_TmpY_ * Resolution + (SI_TmpX - x_from) * Resolution / RangeSourceWidth;

                            if (SI_TmpX__ >= iSourceDataSize) break;
                            int iGraphicDataValue = iGraphicData[SI_TmpX__];
							int TargetX = SampleCount + ExtraX + TargetAddress;
							if(TargetX < 0)
								continue;
                            pTarget[TargetX] = LocalGradientScale.PaletteUint[iGraphicDataValue];
                        }


                        SampleCount++;
                    }
                }
            }

            TargetBitmap.UnlockBits(TBD);

            //Графика
            if (DrawAtOnce)
            {
                ExternalGraphics.DrawImageUnscaled(TargetBitmap, PrivateRect.Left, PrivateRect.Top);
                TargetBitmap.Dispose();
            }
        }
    }
}
