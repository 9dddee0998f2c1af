using System;

namespace Ralvidor.EEG9.Managers
{
    [Flags]
    public enum InstantRecalculateOptions : ushort
    {
        LeftMove = 1,
        RightMove = 2,
        MoveByDelta = 4,
        GotoWindow = 8,

        IntervalChanged = 0x10,
        FilterOptionsChanged = 0x20,

        /// <summary>
        /// Both interval and filter change bits; CombineCalculatorRequired tests against this mask.
        /// </summary>
        ByInterval = 0x30,

        /// <summary>
        /// Combines IntervalChanged with a move bit: 0x10 | 0x01 = 0x11.
        /// </summary>
        ByCenterLeft = 0x11,
        ByCenterRight = 0x12,
        ByCenterDelta = 0x14,

    }

    /// <summary>
    /// Extends InstantRecalculateOptions
    /// </summary>
    public static class InstantRecalculateModeExtentions
    {
        /// <summary>
        /// Determines whether mode requires combining calculator creation or not.
        /// </summary>
        /// <returns></returns>
        public static bool CombineCalculatorRequired(this InstantRecalculateOptions mode)
        {
            // True when IntervalChanged or FilterOptionsChanged is set; so all ByCenter values are
            // true and pure moves are false.
            return ((ushort)mode & (ushort)InstantRecalculateOptions.ByInterval) > 0;
        }
    }
}
