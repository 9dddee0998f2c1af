using System.Linq;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// A byte stop cause from the device. A zeroed byte reads as STOP_TIME_LIMIT, not as
    /// undetected. Values 0x00 to 0x04 match StopCause, while STOP_COMMAND has no counterpart
    /// there.
    /// </summary>
    public enum SmartRecordStopCauses : byte
    {
        /// <summary>Unknown reason for ending complete or incomplete recording</summary>
        STOP_NOT_DETECTED = 0xFF,

        /// <summary>Recording stopped because of time length limit</summary>
        STOP_TIME_LIMIT = 0x00,

        /// <summary>Recording stopped because of SD card is full</summary>
        STOP_DISK_FULL = 0x01,

        /// <summary>Recording stopped because of battery is low</summary>
        STOP_BATTERY_LOW = 0x02,

        /// <summary>Recording stopped because of power button</summary>
        STOP_POWER_OFF = 0x03,

        /// <summary>Recording stopped because of external power source was disconnected</summary>
        STOP_EXTERNAL_POW = 0x04,

        /// <summary>Recording stopped by command from PC</summary>
        STOP_COMMAND = 0x05
    }
}
