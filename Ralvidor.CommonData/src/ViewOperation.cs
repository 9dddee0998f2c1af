using System;

namespace Ralvidor.CommonData
{
    /// <summary>Scroll behaviours of a view, combined with ViewOperationEx in one value.</summary>
    [Flags]
    public enum ViewOperation : long
    {
        None = 0,
        MoveViewportToVisiblePositionThreshold = 1L << 32,
        DynamicTelescopeBounds = 1L << 33,
    }
}
