/*
 * Holds the layout parameters for slice views drawn either as plots or as topographic maps, along
 * with the per-mode parameter sets each layout switches between. Each layout class picks an active
 * sub-view set by processing type and sub-view mode. It keeps a typed reference to that set
 * alongside the base-class reference, so both hold the same object. The sub-view classes are
 * filled in two steps: SetMandatory fixes the section placement a mode requires, and SetDefaults
 * seeds zoom, resolution, scale and normalization values. Fields marked XmlIgnore are left out of
 * the XML; the rest are written under their short attribute names.
 */
namespace Ralvidor.Parameters
{
    using System.Drawing;
    using System.Xml.Serialization;

    using Ralvidor.CommonData;
    using Ralvidor.Essentials;

    /// <summary>
    /// Параметры раскладки срезов в виде графиков
    /// </summary>
    [XmlType("SlicePlots")]
    public class SliceLayoutPlotParameters : SliceLayoutBaseParameters
    {
        /// <summary>
        /// Typed view of the active sub-view set; the setter is private, so it changes only through
        /// SetActiveSubViewMode, which also updates the base-class property.
        /// </summary>
        [XmlIgnore]
        public SubViewModePlotParameters ActiveSubViewModePars
        {
            get;
            private set;
        }

        [XmlIgnore]
        public bool GlobalNegativePresent = false;

        /// <summary>
        /// The 'as' cast yields null when the given set is not a plot set, and that null is stored
        /// in both properties, so the layout ends up with no active set rather than one of the
        /// wrong type. The parameter shadows the property, hence the explicit this.
        /// </summary>
        protected override void SetActiveSubViewMode(
            SubViewModeBaseParameters ActiveSubViewModePars)
        {
            this.ActiveSubViewModePars = ActiveSubViewModePars as SubViewModePlotParameters;
            base.ActiveSubViewModePars = this.ActiveSubViewModePars;
        }

        // чтобы сразу активировать нужную группу - используется после загрузки параметров
        public override void ActivateSubViewMode(
            ProcessingType ProcType,
            GlobalSubViewMode SubViewMode)
        {
            // Fetches the plot set stored for this processing type and sub-view mode, then routes
            // it through SetActiveSubViewMode so the typed and base references stay in step.
            SubViewModePlotParameters pSubPars = GetSubViewModeParameters<SubViewModePlotParameters>(ProcType, SubViewMode);
            SetActiveSubViewMode(pSubPars);
        }

        public override object Clone()
        {
            return base.Clone() as SliceLayoutPlotParameters;
        }
    }

    /// <summary>
    /// Параметры раскладки срезов в виде карт
    /// </summary>
    [XmlType("SliceTopos")]
    public class SliceLayoutTopoParameters : SliceLayoutBaseParameters
    {
        /// <summary>
        /// Typed map counterpart of the active set; like the plot layout, it changes only through
        /// SetActiveSubViewMode.
        /// </summary>
        [XmlIgnore]
        public SubViewModeTopoParameters ActiveSubViewModePars
        {
            get;
            private set;
        }

        protected override void SetActiveSubViewMode(
            SubViewModeBaseParameters ActiveSubViewModePars)
        {
            // As in the plot layout, a set of another type casts to null and both properties
            // receive null.
            this.ActiveSubViewModePars = ActiveSubViewModePars as SubViewModeTopoParameters;
            base.ActiveSubViewModePars = this.ActiveSubViewModePars;
        }

        // чтобы сразу активировать нужную группу - используется после загрузки параметров
        public override void ActivateSubViewMode(
            ProcessingType ProcType,
            GlobalSubViewMode SubViewMode)
        {
            // Same lookup as in the plot layout, but requesting the map parameter type.
            SubViewModeTopoParameters pSubPars = GetSubViewModeParameters<SubViewModeTopoParameters>(ProcType, SubViewMode);
            SetActiveSubViewMode(pSubPars);
        }

        protected void SetDefaults(GlobalSubViewMode SubViewMode)
        {
        }

        /// <summary>
        /// Starts at 1.0, which lies inside the 0.01 to 2.5 range passed to Ensure by
        /// ValidateMapNormalizationShiftFactor; the value is not saved to XML.
        /// </summary>
        [XmlIgnore]
        public double MapNormalizationShiftFactor = 1.0;  // переопределении нижней границы нормализации карты

        /// <summary>
        /// The limits are private instance fields rather than constants, so each layout object
        /// carries its own pair.
        /// </summary>
        [XmlIgnore]
        double MapNormalizationShiftFactor_Min = 0.01;
        
        [XmlIgnore]
        double MapNormalizationShiftFactor_Max = 2.5;

        public void ValidateMapNormalizationShiftFactor()
        {
            // The field is passed by ref so Ensure can rewrite it in place against the 0.01 and
            // 2.5 limits. The public field itself accepts any value until this runs.
            CommonProc.Ensure(
                ref MapNormalizationShiftFactor,
                MapNormalizationShiftFactor_Min,
                MapNormalizationShiftFactor_Max);
        }

        public override object Clone()
        {
            return base.Clone() as SliceLayoutTopoParameters;
        }
    }

    /// <summary>
    /// Параметры представления («карты»)
    /// </summary>
    [XmlType("Maps")]
    public class SubViewModeTopoParameters : SubViewModeBaseParameters
    {
        /// <summary>
        /// Creates the map-specific individual set with the given id, appends it to
        /// IndividualParList and returns it for the caller. Unlike the plot version, it does not
        /// call SetDefaults on the new item.
        /// </summary>
        protected override IndividualParametersBase AddIndividualParameters(uint IndID)
        {
            IndividualParametersTopo pNewIndPars = new IndividualParametersTopo(IndID);
            IndividualParList.Add(pNewIndPars);
            return pNewIndPars;
        }

        [XmlIgnore]
        public IndividualParametersTopo ActiveIndPars
        {
            get;
            protected set;
        }

        /// <summary>
        /// Keeps the typed ActiveIndPars and the base property on the same reference; an individual
        /// set of another type becomes null in both.
        /// </summary>
        protected override void SetActiveIndPars(IndividualParametersBase ActiveIndPars)
        {
            this.ActiveIndPars = ActiveIndPars as IndividualParametersTopo;
            base.ActiveIndPars = this.ActiveIndPars;
        }

        /// <summary>
        /// Map style, starting resolution and the progressive flag are saved as attributes.
        /// SetDefaults overwrites resolution and the progressive flag for discrete and measure
        /// maps, and the style only for Mapping.
        /// </summary>
        [XmlAttribute(AttributeName = "Style")]
        public MapStyle Style = MapStyle.FramedHead;

        [XmlAttribute(AttributeName = "Resolution")]
        public int InitialResolution = 20;

        [XmlAttribute(AttributeName = "Progressive")]
        public bool Progressive = false;

        /// <summary>
        /// Runtime-only drawing state; Clone gives the copy its own mask.
        /// </summary>
        [XmlIgnore]
        public MapMask RenderingMapMask;
        
        [XmlIgnore]
        public int ApprovedResolution;
        [XmlIgnore]
        public int SuggestedResolution;

        [XmlIgnore]
        public float Electrode_Diameter = 1f;			// Диаметр (условный) контактной площадки электрода
        
        [XmlAttribute(AttributeName = "ElectrodesMode")]
        public int ElectrodeMode = 1;

        [XmlAttribute(AttributeName = "ElectrodesNumbers")]
        public bool ElectrodeNumbersEnabled = true;
        
        /// <summary>
        /// Saved as GScale; SetDefaults sets it to None for discrete maps under Mapping, hiding the
        /// scale there.
        /// </summary>
        [XmlAttribute(AttributeName = "GScale")]
        public SectionLayoutMode GradientScaleMode = SectionLayoutMode.Right;		// Положение и параметры шкалы градиента - внизу, слева, скрыта
		
        [XmlIgnore]
        public Rectangle GradientScaleRect = Rectangle.Empty;

        // используется если рисунок «приподнимается»
        [XmlAttribute(AttributeName = "Highlight")]
        public bool ElectrodeHighlight = false;

        public SubViewModeTopoParameters()
        {
        }

        public override void Validate()
        {
            base.Validate();
        }

        /// <summary>
        /// Forces the title, description and margin placement for each processing type and sub-view
        /// mode. Combinations not listed leave all three fields as they were, for example unified
        /// maps under Mapping, or any mode under an unlisted processing type. Example: Correlation
        /// with UnifiedMaps puts all three at the bottom, while Correlation with DiscreteMaps keeps
        /// only the title there.
        /// </summary>
        public override void SetMandatory(
            ProcessingType ProcType)
        {
            switch (ProcType)
            {
                case ProcessingType.Spectrum:
                case ProcessingType.Indices:
                case ProcessingType.Coherence:
                    {
                        switch (SubViewMode)
                        {
                            case GlobalSubViewMode.DiscreteMaps:
                                TitleMode = SectionLayoutMode.Bottom;
                                DescriptionMode = SectionLayoutMode.Bottom;
                                MarginMode = SectionLayoutMode.None; 
                                break;
                            case GlobalSubViewMode.UnifiedMaps:
                                TitleMode = SectionLayoutMode.Bottom;
                                DescriptionMode = SectionLayoutMode.Bottom;
                                MarginMode = SectionLayoutMode.None;
                                break;
                        }
                        break;
                    }
                // Correlation differs from the spectral group in two ways: discrete maps drop the
                // description, and unified maps add a bottom margin.
                case ProcessingType.Correlation:
                    {
                        switch (SubViewMode)
                        {
                            case GlobalSubViewMode.DiscreteMaps:
                                TitleMode = SectionLayoutMode.Bottom;
                                DescriptionMode = SectionLayoutMode.None;
                                MarginMode = SectionLayoutMode.None;
                                break;
                            case GlobalSubViewMode.UnifiedMaps:
                                TitleMode = SectionLayoutMode.Bottom;
                                DescriptionMode = SectionLayoutMode.Bottom;
                                MarginMode = SectionLayoutMode.Bottom;
                                break;

                        }
                        break;
                    }
                // Mapping handles only discrete maps; it hides the title there and keeps the
                // description at the bottom.
                case ProcessingType.Mapping:
                    {
                        switch (SubViewMode)
                        {
                            case GlobalSubViewMode.DiscreteMaps:
                                TitleMode = SectionLayoutMode.None;
                                DescriptionMode = SectionLayoutMode.Bottom;
                                MarginMode = SectionLayoutMode.None;
                                break;
                        }
                        break;
                    }
                // Measurement and instant measure maps share one branch, and the discrete and
                // measure map modes inside it share the same placement.
                case ProcessingType.Measurement:
                case ProcessingType.InstantMeasuresMaps:
                    {
                        switch (SubViewMode)
                        {
                            case GlobalSubViewMode.DiscreteMaps:
                            case GlobalSubViewMode.MeasureMaps:
                                TitleMode = SectionLayoutMode.Bottom;
                                DescriptionMode = SectionLayoutMode.None;
                                MarginMode = SectionLayoutMode.None; 
                                break;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Seeds display values per processing type and sub-view mode, touching only the fields
        /// each branch names. ZoomPar must already exist, because unlike the plot variant this
        /// method does not create it. Discrete maps switch on progressive drawing with a higher
        /// starting resolution (100 for spectral and correlation, 50 for measurements). Mapping
        /// switches progressive drawing off and starts at 40.
        /// </summary>
        public override void SetDefaults(ProcessingType ProcType)
        {
            switch (ProcType)
            {
                case ProcessingType.Spectrum:
                case ProcessingType.Indices:
                case ProcessingType.Coherence:
                    {
                        switch (SubViewMode)
                        {
                            case GlobalSubViewMode.DiscreteMaps:
                                Progressive = true;
                                InitialResolution = 100;
                                // Discrete maps use a smaller third zoom argument (0.5) than
                                // unified maps (1.0); the other three arguments are the same in
                                // both branches.
                                ZoomPar.SetParameters(2.0, 4.0, 0.5, 6.0);
                                IndicatorEnabled = true;
                                // Discrete spectral maps use global normalization and show the
                                // indicator; unified maps switch normalization off.
                                NormMode = NormalizationMode.Global;
                                break;
                            case GlobalSubViewMode.UnifiedMaps:
                                ZoomPar.SetParameters(2.0, 4.0, 1.0, 6.0);
                                IndicatorEnabled = true;
                                NormMode = NormalizationMode.None;
                                break;
                        }
                        break;
                    }
                case ProcessingType.Correlation:
                    {
                        switch (SubViewMode)
                        {
                            case GlobalSubViewMode.DiscreteMaps:
                                Progressive = true;
                                InitialResolution = 100;
                                ZoomPar.SetParameters(2.0, 4.0, 0.5, 6.0);
                                IndicatorEnabled = false;
                                NormMode = NormalizationMode.Local;
                                break;

                            // Also sets MarginMode to Bottom, matching what SetMandatory forces
                            // for unified correlation maps, so the two methods agree whichever
                            // runs last.
                            case GlobalSubViewMode.UnifiedMaps:
                                ZoomPar.SetParameters(2.0, 4.0, 1.0, 6.0);
                                IndicatorEnabled = false;
                                MarginMode = SectionLayoutMode.Bottom;
                                NormMode = NormalizationMode.None;
                                break;

                        }
                        break;
                    }
                case ProcessingType.Mapping:
                    {
                        switch (SubViewMode)
                        {
                            // Mapping uses the plainest setup: no progressive drawing, a lower
                            // resolution, smaller zoom values (1, 2, 0.5, 4), no gradient scale
                            // and the simple map style.
                            case GlobalSubViewMode.DiscreteMaps:
                                Progressive = false;
                                InitialResolution = 40;
                                ZoomPar.SetParameters(1.0, 2.0, 0.5, 4.0);
                                GradientScaleMode = SectionLayoutMode.None;
                                Style = MapStyle.Simple;
                                NormMode = NormalizationMode.Local;
                                break;
                        }
                        break;
                    }
                case ProcessingType.Measurement:
                case ProcessingType.InstantMeasuresMaps:
                    {
                        switch (SubViewMode)
                        {
                            case GlobalSubViewMode.DiscreteMaps:
                            case GlobalSubViewMode.MeasureMaps:
                                Progressive = true;
                                InitialResolution = 50;
                                ZoomPar.SetParameters(2.0, 4.0, 0.5, 6.0);
                                NormMode = NormalizationMode.Local;
                                break;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// The base clone handles the inherited state. The mask is cloned separately so the copy
        /// gets its own MapMask instead of sharing the original's, and a null mask stays null.
        /// </summary>
        public override object Clone()
        {
            SubViewModeTopoParameters pClone = base.Clone() as SubViewModeTopoParameters;
            if (RenderingMapMask != null)
                pClone.RenderingMapMask = RenderingMapMask.Clone() as MapMask;
            else
                pClone.RenderingMapMask = null;
            return pClone;
        }
    }

    /// <summary>
    /// Параметры представления на координатной плоскости
    /// </summary>
    [XmlType("Plots")]
    public class SubViewModePlotParameters : SubViewModeBaseParameters
    {
        // Горизонтальный масштабный коэффициент графика. 
        [XmlAttribute(AttributeName = "HScale")]
        public double HorizontalScaleFactor;

        /// <summary>
        /// Starts at -1, which is not a valid position in any zero-based list, and is not saved.
        /// </summary>
        [XmlIgnore]
        public int ActiveLayerIndex = -1;

        /// <summary>
        /// Ruler visibility is saved as RulerH and RulerV; the ruler placements, rectangles and
        /// shift that follow are runtime-only and start at fixed or empty values.
        /// </summary>
        [XmlAttribute(AttributeName = "RulerH")]
        public RulerMode RulerHorizontalMode = RulerMode.Every;
        [XmlAttribute(AttributeName = "RulerV")]
        public RulerMode RulerVerticalMode = RulerMode.Every;

        [XmlIgnore]
        public SectionLayoutMode VerticalRulerMode = SectionLayoutMode.Left;
        [XmlIgnore]
        public Rectangle VRulerRect = Rectangle.Empty;
        [XmlIgnore]
        public double AxisVerticalRulerXShift;
        
        [XmlIgnore]
        public SectionLayoutMode HorizontalRulerMode = SectionLayoutMode.Bottom;
        [XmlIgnore]
        public Rectangle HRulerRect = Rectangle.Empty;
        [XmlIgnore]
        public PlotZoomMode ZoomMode = PlotZoomMode.Both;


        /// <summary>
        /// Creates a plot individual set with the given id and applies its own defaults before
        /// appending it to IndividualParList and returning it.
        /// </summary>
        protected override IndividualParametersBase AddIndividualParameters(uint IndID)
        {
            IndividualParametersPlot pNewIndPars = new IndividualParametersPlot(IndID);
            pNewIndPars.SetDefaults();
            IndividualParList.Add(pNewIndPars);
            return pNewIndPars;
        }

        [XmlIgnore]
        public IndividualParametersPlot ActiveIndPars
        {
            get;
            protected set;
        }

        /// <summary>
        /// Same pairing as in the map class: the typed and base ActiveIndPars hold the same
        /// reference, which is null when the set is not a plot set.
        /// </summary>
        protected override void SetActiveIndPars(IndividualParametersBase ActiveIndPars)
        {
            this.ActiveIndPars = ActiveIndPars as IndividualParametersPlot;
            base.ActiveIndPars = this.ActiveIndPars;
        }

        [XmlIgnore]
        public ChartLayersMode LayerMode;

        [XmlAttribute(AttributeName = "Axis")]
        public bool AxisEnabled = true;

        [XmlIgnore]
        public SectionLayoutMode ButtonSectionMode;

        /// <summary>
        /// Not saved. SetMandatory changes these only for Correlation, to 0.01 and 1, so other
        /// processing types keep 0.2 and 24.
        /// </summary>
        [XmlIgnore]
        public double 
            HorizontalScaleFactorMin = 0.2, 
            HorizontalScaleFactorMax = 24;

        [XmlIgnore]		// Горизонтальный масштабный коэффициент сетки
        public double fHorzStretchFactor = 1.0;

        [XmlIgnore]		// Горизонтальный масштабный коэффициент сетки
        public double fHorzRulerStretchFactor = 1.0;

        [XmlIgnore]		// Горизонтальный масшатбный коэффициент сетки
        public int iHorzRulerStepTic = 1;

        [XmlIgnore]
        public int ButtonHeight;

        [XmlIgnore]
        public Rectangle ButtonsRect = Rectangle.Empty;

        public SubViewModePlotParameters()
        {
        }

        public override void Validate()
        {
            base.Validate();
        }

        /// <summary>
        /// Fixes the layer mode and zoom mode per processing type, then sets the section layout
        /// from the sub-view mode alone. Processing types outside the spectral group and
        /// Correlation keep their current layer mode, zoom mode and scale limits.
        /// </summary>
        public override void SetMandatory(
            ProcessingType ProcType)
        {
            switch (ProcType)
            {
                case ProcessingType.Spectrum:
                case ProcessingType.Indices:
                case ProcessingType.Coherence:
                    {
                        LayerMode = ChartLayersMode.Discrete;
                        ZoomMode = PlotZoomMode.Both;
                        break;
                    }
                // Correlation plots are laid out in time and get a much narrower horizontal scale
                // range. These limits are not restored when another processing type is set later,
                // since no other branch writes them.
                case ProcessingType.Correlation:
                    {
                        LayerMode = ChartLayersMode.Time;
                        HorizontalScaleFactorMin = 0.01;
                        HorizontalScaleFactorMax = 1;
                        ZoomMode = PlotZoomMode.Both;
                        break;
                    }
            }

            // Unified plots get a bottom button section, no title and no magnifier. Any other mode
            // gets a top title and magnification but no buttons. Both rulers are reset to left and
            // bottom in every case.
            ButtonSectionMode = SubViewMode.IsUnifiedPlots()
                ? SectionLayoutMode.Bottom
                : SectionLayoutMode.None;

            TitleMode = SubViewMode.IsUnifiedPlots()
                ? SectionLayoutMode.None
                : SectionLayoutMode.Top;
            
            MagnifyEnabled = !SubViewMode.IsUnifiedPlots();

            VerticalRulerMode = SectionLayoutMode.Left;
            HorizontalRulerMode = SectionLayoutMode.Bottom;
        }

        /// <summary>
        /// Creates ZoomPar when missing, then seeds zoom and horizontal scale. Every processing
        /// type other than Correlation goes through the first branch, because that branch also
        /// carries the default label. The first zoom argument depends on the mode: 5 for discrete
        /// plots, 3 for unified plots, 2 otherwise. The remaining three arguments stay at 4, 1 and
        /// 6.
        /// </summary>
        public override void SetDefaults(ProcessingType ProcType)
        {
            if (ZoomPar == null)
                ZoomPar = new ZoomParameter();

            switch (ProcType)
            {
                case ProcessingType.Spectrum:
                case ProcessingType.Indices:
                case ProcessingType.Mapping:
                case ProcessingType.Measurement:
                case ProcessingType.Coherence:
                default:
                    {
                        switch (SubViewMode)
                        {
                            case GlobalSubViewMode.DiscretePlots:
                                {
                                    if (ZoomPar != null)
                                        ZoomPar.SetParameters(5.0, 4.0, 1.0, 6.0);

                                    // 2.0 lies inside the 0.2 to 24 range that applies outside
                                    // Correlation.
                                    HorizontalScaleFactor = 2.0;
                                    break;
                                }
                            case GlobalSubViewMode.UnifiedPlots:
                                {
                                    ZoomPar.SetParameters(3.0, 4.0, 1.0, 6.0);
                                    HorizontalScaleFactor = 2.0;
                                    break;
                                }
                            default:
                                {
                                    ZoomPar.SetParameters(2.0, 4.0, 1.0, 6.0);
                                    HorizontalScaleFactor = 2.0;
                                    break;
                                }
                        }
                        break;
                    }
                // The zoom values per mode match the first branch; only the horizontal scale
                // differs.
                case ProcessingType.Correlation:
                    {
                        switch (SubViewMode)
                        {
                            case GlobalSubViewMode.DiscretePlots:
                                {
                                    ZoomPar.SetParameters(5.0, 4.0, 1.0, 6.0);
                                    HorizontalScaleFactor = 0.05;
                                    break;
                                }
                            case GlobalSubViewMode.UnifiedPlots:
                                {
                                    ZoomPar.SetParameters(3.0, 4.0, 1.0, 6.0);
                                    HorizontalScaleFactor = 0.05;
                                    break;
                                }
                            default:
                                {
                                    ZoomPar.SetParameters(2.0, 4.0, 1.0, 6.0);
                                    // In Correlation, every plot mode
                                    // gets 0.05, which lies inside the narrowed correlation range
                                    // [0.01, 1]. The 2.0 used by the other processing types is outside
                                    // that range.
                                    HorizontalScaleFactor = 0.05;
                                    break;
                                }
                        }
                        break;
                    }
            }
        }
    }
}
