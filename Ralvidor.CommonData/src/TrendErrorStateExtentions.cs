namespace Ralvidor.CommonData
{
    /// <summary>Error states a new calculation of the trend can clear.</summary>
    public static class TrendErrorStateExtentions
    {
        /// <summary>
        /// False where calculating again changes nothing: the trial or the unsecured input keeps
        /// the trend from being calculated, the kind is not calculated during input, or the
        /// slot has no layout.
        /// </summary>
        public static bool RecalculateReasonable(this TrendErrorState State, bool InputMode)
        {
            switch (State)
            {
                case TrendErrorState.RestictedInTrial:
                case TrendErrorState.UnSecured:
                case TrendErrorState.NoLayout:
                    return false;
                case TrendErrorState.RestrictedOnline:
                    return !InputMode;
            }
            return true;
        }
    }
}
