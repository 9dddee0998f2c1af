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
    }
}
