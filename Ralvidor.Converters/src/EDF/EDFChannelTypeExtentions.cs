namespace Ralvidor.Converters.EDF
{
    public static class EDFChannelTypeExtentions
    {
        /// <summary>
        /// Checks the type for <see cref="EDFChannelType"/> to be <see cref="EDFChannelType.Signal"/> or <see cref="EDFChannelType.Events"/>.
        /// </summary>
        /// <param name="type">The <see cref="EDFChannelType"/> to check.</param>
        /// <returns>A Boolean that specifies whether type is signal or events.</returns>
        public static bool IsSignalOrEvents(this EDFChannelType type)
        {
            // True if either flag bit is set, including a combined value that also carries other
            // bits.
            return ((type & (EDFChannelType.Signal | EDFChannelType.Events)) > 0);
        }
    }
}
