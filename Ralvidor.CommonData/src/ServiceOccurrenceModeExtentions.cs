namespace Ralvidor.CommonData
{
    public static class ServiceOccurrenceModeExtentions
    {
        /// <summary>
        /// The service occurrences the user places on the view with the mouse (intervals, measures,
        /// selections, combs, ticks, EMG and EOG marks); the plain cursor and the rest are not.
        /// </summary>
        public static bool IsInteractive(this ServiceOccurrenceMode Mode)
        {
            switch (Mode)
            {
                case ServiceOccurrenceMode.Interval:
                case ServiceOccurrenceMode.Measure:
                case ServiceOccurrenceMode.Selection:
                case ServiceOccurrenceMode.Ticks:
                case ServiceOccurrenceMode.EMG:
                case ServiceOccurrenceMode.EOG:
                    return true;
            }
            return false;
        }
    }
}
