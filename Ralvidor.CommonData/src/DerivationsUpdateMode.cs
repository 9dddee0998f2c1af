using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Parts of the derivation panel that an update redraws; All and the other wide names hold every part.
    /// </summary>
    [Flags]
    public enum DerivationsUpdateMode : uint
    {
        Empty = 0,
        NONE = Empty,
        None = Empty,
        ComplexAreaInfoValues = 1u << 0,
        CustomAreas = 1u << 1,
        DerivationsShowScalePanel = 1u << 2,
        DoDraw = 1u << 3,
        InfoArea = 1u << 4,
        InfoValues = 1u << 5,
        InterpretationMethods = 1u << 6,
        Meter = 1u << 7,
        Names = 1u << 8,
        Percent = 1u << 9,
        Populate = 1u << 10,
        RecalculateElements = 1u << 11,
        RefreshAllDerivationItems = 1u << 12,
        Ruler = 1u << 13,
        SCHOT_CAPTIONS = 1u << 14,
        SelectorBands = 1u << 15,
        Selectors = 1u << 16,
        Sum = 1u << 17,
        USERBUTTONS = 1u << 18,
        All = (1u << 19) - 1,
        AllControls = (1u << 19) - 1,
        AllPanels = (1u << 19) - 1,
        AllTypes = (1u << 19) - 1,
        Full = (1u << 19) - 1,
    }
}
