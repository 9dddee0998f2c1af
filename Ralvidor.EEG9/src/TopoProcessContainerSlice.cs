/*
 * Keeps one slice's topographic-map grid in step with the electrode layout and settings, then
 * derives value ranges and pixel geometry from it. CheckMapStructure compares the cached MapStruct
 * with the desired coordinates, shrink factor, resolution and precision. It then builds or
 * reassigns a MapCalculator for interpolation, or a MapLigatureSupport otherwise. NormalizeAll
 * reads MapStruct's ErrorCode to decide whether electrode values count, then sets each TopoBase
 * element's normalization range per slice, across slices or from custom bounds. UpdateMapSize
 * sizes elements from the zoom, places the grid's coordinates in pixel space and sizes or drops
 * the rendering mask, so it acts on whatever grid CheckMapStructure left in MapStruct.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using MapErrorCode = Ralvidor.Essentials.MapErrorCode;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
    /// <summary>
	/// Class for Topo map. 
	/// </summary>
    internal class TopoProcessContainerSlice : ProcessContainerSlice
	{
        /// <summary>
        /// Topo map renderer parameters.
        /// </summary>
        public SliceLayoutTopoParameters Pars;
        /// <summary>
        /// Map generation procedure.
        /// </summary>
        public MapStructureSupport MapStruct = null;

        /// <summary>
        /// Ligature list.
        /// </summary>
        public List<EdgeParameters> LigList = null;
        /// <summary>
        /// Class initialization.
        /// </summary>
		public TopoProcessContainerSlice(int GroupID) : base(GroupID)
		{
        }
        /// <summary>
        /// Topo map renderer parameters setup.
        /// </summary>
        /// <param name="Pars">Topo map renderer parameters.</param>
        public void SetParameters(SliceLayoutTopoParameters Pars)
        {
            // Passes the parameters to the base class and also keeps the typed reference, which
            // every other method here reads for ViewMode and ActiveSubViewModePars.
            base.SetParameters(Pars);
            this.Pars = Pars;
        }
        /// <summary>
        /// Performs a grid configuration check.
        /// </summary>
        /// <param name="DesiredCoordList">Desired coordinate list.</param>
        /// <param name="Forced">Whether to force recalculation.</param>
        /// <returns>Was the grid recalculated?</returns>
        internal bool CheckMapStructure(List<Coordinate> DesiredCoordList, bool Forced)
        {
            // Reason records which check asked for a rebuild, and any nonzero value triggers one.
            // Forced starts it at 1, so a forced call rebuilds even when every check passes, while
            // a failing check overwrites it with its own code.
            int Reason = (Forced ? (int)1:(int)0);
            int Resolution = 0;

            // Resolution falls back from the approved value to the initial one and then to 20, so
            // it is never zero when passed to the grid.
            Resolution = Pars.ActiveSubViewModePars.ApprovedResolution;
            if (Resolution == 0)
            {
                Resolution = Pars.ActiveSubViewModePars.InitialResolution;
            }
            if (Resolution == 0)
            {
                Resolution = 20;
            }

            int Precision = Config.Data.ProcCalcPar.MapCalc.Precision;
            double ElectrodeShrinkFactor = Config.Data.ProcCalcPar.MapCalc.ElectrodeShrinkFactor;

            if (MapStruct != null)
            {
                if (MapStruct.ActiveCoordList_ == null)
                {
                    Reason = 3;
                }
                else if (MapStruct.ActiveCoordList_.Count != DesiredCoordList.Count)
                {
                    Reason = 4;
                }
                else 
                {
                    // Coordinates are compared pairwise by exact Phi and Theta equality; X and Y
                    // are not compared, and UpdateMapSize overwrites them.
                    for (int i = 0; i < DesiredCoordList.Count; i++)
                    {
                        if (MapStruct.ActiveCoordList_[i].Phi != DesiredCoordList[i].Phi || MapStruct.ActiveCoordList_[i].Theta != DesiredCoordList[i].Theta)
                        {
                            Reason = 5;
                            break;
                        }
                    }
                    // The shrink-factor, resolution and precision checks run only when no earlier
                    // cause was found, Forced included, since any nonzero Reason already leads to
                    // a rebuild.
                    if (Reason == 0)
                    {
                        if (MapStruct.ActiveElectrodeShrinkFactor != ElectrodeShrinkFactor)
                        {
                            Reason = 6;
                        }
                        else
                        {
                            // Resolution and precision are compared only for a MapCalculator grid;
                            // a grid of another type in Ligatures mode gets code 2, so it is
                            // rebuilt on each call that reaches this point.
                            MapCalculator MapCalc = MapStruct as MapCalculator;
                            if (MapCalc != null)
                            {
                                if (MapCalc.ActiveResolution != Resolution)
                                {
                                    Reason = 21;
                                }
                                else if (MapCalc.ActivePrecision != Precision)
                                {
                                    Reason = 22;
                                }
                            }
                            else if (Pars.ViewMode == MapGenerationMode.Ligatures)
                            {
                                Reason = 2;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no grid yet, code 99 forces creation.
                Reason = 99;
            }

            if (Reason != 0 || MapStruct == null)
            {
                // In Ligatures mode, or when the grid type does not match the mode, the old grid is
                // dropped so a fresh one is created; otherwise the existing object is reused and only reassigned.
                if (MapStruct != null && (Pars.ViewMode == MapGenerationMode.Ligatures || (Pars.ViewMode == MapGenerationMode.Interpolation) != (MapStruct is MapCalculator)))
                {
                    MapStruct = null;
                }

                // Example: switching ViewMode from Ligatures to Interpolation finds a
                // MapLigatureSupport, drops it above and creates a MapCalculator here, while a
                // matching MapCalculator in Interpolation mode is kept and only reassigned.
                if (MapStruct == null)
                {
                    if (Pars.ViewMode == MapGenerationMode.Interpolation)
                    {
                        MapStruct = new MapCalculator();
                    }
                    else
                    {
                        MapStruct = new MapLigatureSupport();
                    }
                }
                // Recalculate runs only when AssignParameters returns true; the method's result
                // still reflects Reason, so it can return true even when no recalculation ran.
                if (MapStruct.AssignParameters(DesiredCoordList, ElectrodeShrinkFactor, Resolution, Precision))
                {
                    MapStruct.Recalculate();
                }
            }

            return Reason != 0;
        }
        /// <summary>
        /// Performs parameter normalization (max-min).
        /// </summary>
        public void NormalizeAll()
        {
            // NewPars records whether any slice widened the shared range; Min and Max start at the
            // float extremes so the first contributing slice replaces both.
            bool NewPars = false;
            double Min = float.MaxValue, Max = float.MinValue;

            // The first pass clears every element's range, so slices without electrodes end with 0
            // to 0 unless the normalization mode below overwrites it, and their Pure flag is left
            // untouched.
            for (int i = 0; i < ElementList.Count; i++)
            {
                TopoBase Slice = ElementList[i] as TopoBase;
                Slice.NormalizationValueMin = 0d;
                Slice.NormalizationValueMax = 0d;
            }

            for (int i = 0; i < ElementList.Count; i++)
            {
                TopoBase Slice = ElementList[i] as TopoBase;
                if (Slice.Electrode != null)
                {
                    Slice.Pure = false;

                    // Vis becomes true only when the grid exists without error and the slice has
                    // at least one electrode; otherwise the range collapses to 0 to 0 below.
                    bool Vis = false;
                    Slice.NormalizationValueMin = float.MaxValue;
                    Slice.NormalizationValueMax = float.MinValue;

                    if (MapStruct != null)
                    {
                        if (MapStruct.ErrorCode == MapErrorCode.None)
                        {
                            for (int j = 0; j < Slice.Electrode.Length; j++)
                            {
                                double Value = Slice.Electrode[j].Value;
                                if (Value < Slice.NormalizationValueMin)
                                {
                                    Slice.NormalizationValueMin = Value;
                                }
                                if (Value > Slice.NormalizationValueMax)
                                {
                                    Slice.NormalizationValueMax = Value;
                                }
                                Vis = true;
                            }
                        }
                    }

                    if (!Vis)
                    {
                        Slice.NormalizationValueMax = Slice.NormalizationValueMin = 0d;
                    }

                    // A range narrower than the 0.0001 tolerance marks the slice Pure and keeps it
                    // out of the shared range. Example: two global-affected slices with ranges -2
                    // to 5 and 1 to 8 give a shared Min of -2 and Max of 8.
                    if (CommonProc.AlmostEqual(Slice.NormalizationValueMin, Slice.NormalizationValueMax, 0.0001))
                    {
                        Slice.Pure = true;
                    }
                    else if (!Slice.AdvancedExpression && Slice.GlobalNormalizationAffected)
                    {
                        if (Slice.NormalizationValueMin < Min)
                        {
                            Min = Slice.NormalizationValueMin;
                            NewPars = true;
                        }
                        if (Slice.NormalizationValueMax > Max)
                        {
                            Max = Slice.NormalizationValueMax;
                            NewPars = true;
                        }
                    }
                }
            }
            // If no slice contributed, the shared range becomes 0 to 0 instead of staying at the
            // float extremes.
            if (!NewPars)
            {
                Min = 0d;
                Max = 0d;
            }
            for (int i = 0; i < ElementList.Count; i++)
            {
                TopoBase Slice = ElementList[i] as TopoBase;
                // Global-affected slices without an advanced expression take the range chosen by
                // NormMode: None keeps the per-slice range from the second pass, Overall uses the
                // shared one, and Custom uses the configured bounds.
                if (!Slice.AdvancedExpression && Slice.GlobalNormalizationAffected)
                {
                    switch (Pars.ActiveSubViewModePars.NormMode)
                    {
                        case NormalizationMode.None:
                            break;
                        case NormalizationMode.Overall:
                            Slice.NormalizationValueMin = Min;
                            Slice.NormalizationValueMax = Max;
                            break;
                        case NormalizationMode.Custom:
                            Slice.NormalizationValueMin = Pars.ActiveSubViewModePars.CustomNormFrom;
                            Slice.NormalizationValueMax = Pars.ActiveSubViewModePars.CustomNormTo;
                            break;
                    }
                }
                else
                {
                    // Other slices keep their own range, and any of their electrodes with State 0
                    // have Value reset to zero.
                    if (Slice.Electrode != null)
                    {
                        for (int j = 0; j < Slice.Electrode.Length; j++)
                        {
                            if (Slice.Electrode[j].State == 0)
                            {
                                Slice.Electrode[j].Value = 0d;
                            }
                        }
                    }
                }
                // Every element is marked unconverted, since its range or values may have changed.
                Slice.Converted = false;
            }
        }

        /// <summary>
        /// Creates a topomap appropriate screen size.
        /// </summary>
        /// <returns>Topomap size.</returns>
		public int GetTopoSize()
		{
            // Size is 100 per unit of zoom, forced to be odd: a result of 100 becomes 101, while
            // 125 stays as it is.
            int Size = CommonProc.FloorDown(100d * Pars.ActiveSubViewModePars.Zoom);
            if (Size % 2 == 0)
            {
                Size++;
            }
            return Size;
        }
        /// <summary>
        /// Updates Topo resolution.
        /// </summary>
        public void UpdateMapSize()
        {
            ElementSize = GetTopoSize();
            // The electrode diameter is one fortieth of the element size, passed through Ensure
            // with bounds 1 and 10. A whole even result such as 10 is raised to 11, while a size
            // of 101 gives 2.525 and is left alone.
            Pars.ActiveSubViewModePars.Electrode_Diameter = (ElementSize / 40f);
            CommonProc.Ensure(ref Pars.ActiveSubViewModePars.Electrode_Diameter, 1f, 10f);
            if (Pars.ActiveSubViewModePars.Electrode_Diameter % 2f == 0f)
            {
                Pars.ActiveSubViewModePars.Electrode_Diameter++;
            }

            if (MapStruct != null)
            {
                double Scale = 0.9;
                if (MapStruct.ActiveCoordList_ != null)
                {
                    int Size = ElementSize;

                    // Electrodes are projected onto a circle whose radius is 90% of half the
                    // element size, scaled by the grid's shrink factor; a size of 101 with factor
                    // 1 gives 45.45.
                    double r = (double)Size * MapStruct.ActiveElectrodeShrinkFactor * Scale / 2d;
                    double x0 = 0;
                    double y0 = 0;
                    // The offset moves the projection's origin from zero to the middle of the
                    // element, built from half the size plus one.
                    int offset = CommonProc.FloorDown((double)Size/2)+1;

                    // Each coordinate's X and Y are overwritten in place, so the grid's active
                    // list carries pixel positions for the current size.
                    foreach (var Coordinate in MapStruct.ActiveCoordList_)
                    {
                        CoordinateTransformation.SphereToLambertProjection(r, Coordinate.Phi, Coordinate.Theta, ref x0, ref y0);
                        Coordinate.X = (float)(x0+offset);
                        Coordinate.Y = (float)(y0+offset);
                    }
                }
            }
            
            // Only interpolation uses a mask: it is created on demand and resized to the element
            // size, and any other mode discards it.
            if (Pars.ViewMode == MapGenerationMode.Interpolation)
            {
                if (Pars.ActiveSubViewModePars.RenderingMapMask == null)
                {
                    Pars.ActiveSubViewModePars.RenderingMapMask = new MapMask();
                }
                Pars.ActiveSubViewModePars.RenderingMapMask.Size = ElementSize;
            }
            else
            {
                Pars.ActiveSubViewModePars.RenderingMapMask = null;
            }
        }
	}
}
