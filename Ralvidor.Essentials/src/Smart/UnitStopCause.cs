namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Stop causes of a recording unit, as compared with a file footer's cause.
    /// </summary>
    public static class UnitStopCause
    {
        /// <summary>The footer holds no cause (the byte the reader gives when none was written).</summary>
        public const SmartRecordStopCauses NotSet = SmartRecordStopCauses.STOP_NOT_DETECTED;
    }
}
