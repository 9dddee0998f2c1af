namespace Ralvidor.CommonData
{
    /// <summary>The trend kinds the channel selector treats apart: the signal trend and the event trend.</summary>
    public static class TrendBaseParameterType
    {
        public const TrendBaseDataType DataTypeSignal = TrendBaseDataType.ProcessedEEG;
        public const TrendBaseDataType DataTypeEvents = TrendBaseDataType.Events;
    }
}
