namespace Ralvidor.Hardware
{
    /// <summary>
    /// Reading of the record switch state.
    /// </summary>
    public static class RecordSwitchStateExtentions
    {
        /// <summary>True while the switch holds the record on: at its start and in the middle of it.</summary>
        public static bool IsRecording(this RecordSwitchState State)
        {
            return State == RecordSwitchState.Start || State == RecordSwitchState.Middle || State == RecordSwitchState.RecordStart;
        }
    }
}
