using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Stages of a processing window's update, as bit flags. The windows name the same staged
    /// update in their own words: the topographic window's Transform, the spectrum window's
    /// NeedUpdate and the measurement window's UPDATE_SETTINGS all transform and lay out anew,
    /// and ForceRedraw, DrawOnly and END_PROCESSING_START_CALCULATION each chain one stage to
    /// the next; such names share one bit. A mode travels packed in an int.
    /// </summary>
    [Flags]
    public enum ProcUpdateMode : uint
    {
        None = 0,
        Empty = None,

        CreateBandList = 0x00000001,
        GLOBAL_VALUE_PROCESSING_MODE = CreateBandList,
        Process = 0x00000002,
        RECALCULATE_MONTAGE = Process,
        CalcData = 0x00000004,
        UPDATE_DATA = CalcData,
        Transform = 0x00000008,
        NeedUpdate = Transform,
        UPDATE_SETTINGS = Transform,
        Redraw = 0x00000010,
        NeedFit = Redraw,
        REDRAW_CONTENTS = Redraw,
        RedrawEntire = 0x00000020,
        NeedDraw = 0x00000040,
        ForceRedraw = 0x00000080,
        DrawOnly = ForceRedraw,
        END_PROCESSING_START_CALCULATION = ForceRedraw,
        BindMarkers = 0x00000100,

        MakeListDependent = 0x00000200,
        CalcMode_or_ReloadApply = 0x00000400,
        Chart_StrongParamChanged = 0x00000800,
        Chart_WeakParamChanged = 0x00001000,
        Chart_AppearanceUpdated = 0x00002000,

        BuildLayeredPresentation = 0x00004000,
        AdjustScrollBars = 0x00008000,
        UpdateInfoPanel = 0x00010000,
        CalculateDisplayDimension = 0x00020000,
        RenderDisplay = 0x00040000,
        InvalidateDisplay = 0x00080000,
        BuildScrollArea = 0x00100000,

        ViewModeInvalidated = 0x00200000,
        SliceInvalidated = 0x00400000,
        VisualFactorChanged = 0x00800000,
        Manual = 0x01000000,
        HScrolling = 0x02000000,
        VScrolling = 0x04000000,
        Magnified = 0x08000000,
        ConntentUpdate = 0x10000000,
        OnlyStatistic = 0x20000000,

        Chart_All = Chart_StrongParamChanged | Chart_WeakParamChanged | Chart_AppearanceUpdated,
        ResizeTransformAndRedraw = Transform | Redraw,
        All = 0xFFFFFFFF,
    }
}
