namespace Ralvidor.Hardware
{
    /// <summary>
    /// Answer of the device to switching its memory-card recording. OK is a recording switched
    /// on, as the ambulatory start reads it (Success, a command taken with no change of state, is
    /// a wrong state when switching).
    /// </summary>
    public enum SwitchRecordResult
    {
        Success = 0,
        UserCancel = 1,
        CardTurnedOn = 2,
        OK = CardTurnedOn,
        CardTurnedOff = 3,
        CardAlreadyOn = 4,
        CardAlreadyOff = 5,
        CardNotAppeared = 6,
        SensorNotAppeared = 7,
        CardInternalError = 8,
        CardWriteRecordState = 9,
        CardNoMemoryAvailable = 10,
        CardInsufficientMemory = 11,
        CardCommandProcessing = 12,
        CardWriteError = 13,
        CardWrongState = 14,
    }
}
