namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// EDF conversion constants.
    /// </summary>
    public class EDFConst
    {
        /// <summary>
        /// The EDF annotations channel name (case insensitive), it contains events
        /// </summary>
        public const string AnnotationsChannelName = "EDF Annotations"; //!< EDF channel containing the GDF Events

        /// <summary>
        /// The lower-case names below are for case-insensitive matching against lower-cased channel
        /// labels.
        /// </summary>
        public const string AnnotationsPartChannelNameToLower = "annotations";

        public const string LabelChannelNameToLower = "label";
        
        public const string EventChannelNameToLower = "event";

        public const string RalvidorEventChannelNameToLower = "mtsrevent";

        #region constants for DateTimeStringFormat conversion
        /// <summary>
        /// Describes a ";" symbol to read/write it in rescription channel field.
        /// </summary>
        public const char SeparatorChar = (char)0x14;

        /// <summary>
        /// Describes a "#" symbol to read/write it in rescription channel field.
        /// </summary>
        public const char DurationSeparatorChar = (char)0x15;

        /// <summary>
        /// Describes a <see langword="null"/> symbol to read/write it in rescription channel field.
        /// </summary>
        public const char EndChar = '\0'; // The null terminated string char.
        #endregion
    }
}
