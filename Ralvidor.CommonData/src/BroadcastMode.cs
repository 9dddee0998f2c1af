using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a plot view passes on to the views bound to it.
    /// </summary>
    [Flags]
    public enum BroadcastMode : uint
    {
        None = 0,
        DisplayAndOperation = 1u << 0,
        IncludeReceivers = 1u << 1,
        MouseDrag = 1u << 2,
        Slow = 1u << 3,
        TimeAndStatus = 1u << 4,
        UpdateGraphics = 1u << 5,
        All = (1u << 6) - 1,
    }
}
