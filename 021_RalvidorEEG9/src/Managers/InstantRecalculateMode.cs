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

        // The names the measure recalculation uses for the same bits.
        None = 0x0000,
        Forced = 0x0002,
        Online = 0x0004,
        ForcedMultiChannelInvolved = 0x0008,
        FFTInvolved = 0x0010,
        CommonMeasuresInvolved = 0x0020,
        FeedbackInvolved = 0x0040,
        Mapping_Involved = 0x0100,
        /// <summary>0x00F0: FFT, common and feedback only; Mapping_Involved falls outside it.</summary>
        StandardMeasuresMask = 0x00F0,
        /// <summary>Measures are taken with the artifact intervals left out.</summary>
        DiscardArtifactMeasures = 0x0200,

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
