namespace Ralvidor.CommonData
{
    /// <summary>
    /// An appearance setting of a processing view that the ribbon and keys change. The names of the
    /// topographic settings the measure windows use are other names of the processing window's.
    /// </summary>
    public enum AppearanceParameter
    {
        None = 0,
        AmplitudeIndex,
        Gain = AmplitudeIndex,
        AmplitudeIndexX2,
        Block,
        FillMode,
        ChartFillMode,
        ContourMode,
        InterpolationMode,
        ShowInterpolationVisualisation,
        TopoStyle,
        TopoMapStyle = TopoStyle,
        TopoElectrodeMode,
        TopoMapElectrodeMode = TopoElectrodeMode,
        TopoGradientScaleMode,
        GradientScaleMode = TopoGradientScaleMode,
        NormMode,
        NormalizationMode = NormMode,
        NormalizeChannels,
        NormalizeDistricts,
        HighlightMaximum,
        RulerVerticalMode,
        ShowAverage,
        ShowBarSpace,
        ShowValues,
        // The view factors the containers step (their VisualFactorType): the amplitude index steps
        // the vertical scale, the doubled one the zoom.
        Zero,
        Horizontal,
        MapShiftFactorMin,
        MapShiftFactorMax,
        Vertical = AmplitudeIndex,
        Zoom = AmplitudeIndexX2,
        ZoomIn = AmplitudeIndexX2,
    }
}
