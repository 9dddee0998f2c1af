namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// The length and the limit are both in seconds, so they can be compared directly.
    /// </summary>
    public interface IInfoBoxRecording
    {
        /// <summary>Seconds of record lenth</summary>
        int GetRecordLength();

        /// <summary>Seconds of maximum record length</summary>
        int GetRecordLengthLimit();

        /// <summary>OUT TIME attribute, >=0</summary>
        byte GetTimeOut();
    }
}
