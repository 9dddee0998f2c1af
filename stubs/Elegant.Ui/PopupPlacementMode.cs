// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>Stand-in enum: the values its callers name.</summary>
    public enum PopupPlacementMode
    {
        Absolute,
        AbsolutePoint,
        Adjacent,
        Bottom,
        Below,
        BelowOrAboveAvoidArea,
        BestFit,
        BestFitToParentWindow,
        BestFitVertical,
        AfterElementCenter,
        Automatic,
        BottomLeft,
        BottomOrigin,
        BottomRight,
        BottomSizeToContent,
        Center,
        ControlLeftTopControlLeftBottom,
        Custom,
        DropDown,
        Floating,
        FollowingControl,
        Left,
        LeftOrRight,
        LeftTop,
        Manual,
        MousePointBottom,
        Offset,
        ParentMiddleLeft,
        Right,
        RightBottom,
        ScreenLeft,
        Top
    }
}
