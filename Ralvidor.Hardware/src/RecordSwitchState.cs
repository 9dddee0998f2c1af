namespace Ralvidor.Hardware
{
    /// <summary>
    /// State of the record switch on the device.
    /// </summary>
    public enum RecordSwitchState
    {
        None = 0,
        Off = 1,
        Start = 2,
        Middle = 3,
        Stop = 4,
        RecordStart = 5,
        RecordStop = 6,
    }
}
