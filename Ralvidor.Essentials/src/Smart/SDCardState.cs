using System.Linq;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// A byte status from the device. Unknown (0xFF) and unsupported (0xFE) sit outside the working
    /// range 0x00 to 0x06, so a zeroed byte reads as SD_CLOSED. SD_ERR and SD_ABORT are failures,
    /// while SD_CYCLED still records.
    /// </summary>
    public enum SDCardState : byte
    {
        /// <summary>SD CARD status is unknown</summary>
        SD_UNKNOWN = 0xFF,

        /// <summary>Card is not connected</summary>
        SD_UNSUPPORTED = 0xFE,

        /// <summary>Card is ready to work, the buffer is not used</summary>
        SD_CLOSED = 0x00,

        /// <summary>SD CARD is open, the buffer is not used</summary>
        SD_OPEN = 0x01,

        /// <summary>Card is writing data from buffer to the card</summary>
        SD_WRITING = 0x02,

        /// <summary>Card is writing status and closing the file</summary>
        SD_CLOSE = 0x03,

        /// <summary>Error while saving data on SD card. File access error</summary>
        SD_ERR = 0x04,

        /// <summary>Data on SD card is damaged due to some errors</summary>
        SD_ABORT = 0x05,

        /// <summary>On SD-card there is &lt;1MB of free space left, but the device is set up for cyclic recording, so the recording continues</summary>
        SD_CYCLED = 0x06,
    }
}
