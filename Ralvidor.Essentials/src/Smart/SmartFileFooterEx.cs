namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// The footer section at the end of a recording: why the recording stopped.
    /// </summary>
    public class SmartFileFooterEx
    {
        public SmartRecordStopCauses StopCause { get; set; } = SmartRecordStopCauses.STOP_NOT_DETECTED;

        public SmartFileFooterEx() { }

        public SmartFileFooterEx(SmartRecordStopCauses StopCause)
        {
            this.StopCause = StopCause;
        }
    }
}
