using System;

namespace Ralvidor.EEG9.Managers
{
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
            // True when the spectrum or the common measures are involved.
            return ((ushort)mode & (ushort)InstantRecalculateOptions.ByInterval) > 0;
        }
    }
}
