namespace Ralvidor.Essentials.Smart
{
    /// <summary>Reason for stopping record</summary>
    public enum StopCause
    {
        /// <summary>
        /// Uses the same numbers as SmartRecordStopCauses but has no STOP_COMMAND or
        /// STOP_NOT_DETECTED, so some device causes have no value here.
        /// </summary>
        STOP_TIME_LIMIT = 0x00, //Record stopped because of time length limit
        STOP_DISK_FULL = 0x01,    //Record stopped because of SD card is full
        STOP_BATTERY_LOW = 0x02,    //Record stopped because of battery is low
        STOP_POWER_OFF = 0x03,    //Record stopped because of power button
        STOP_EXTERNAL_POW = 0x04    //Record stopped because of external power source was disconnected
    }

}
