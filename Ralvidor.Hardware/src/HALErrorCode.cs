/*
 * Numbers the device layer's error codes from 1 to 20, with zero for no error.
 */
namespace Ralvidor.Hardware
{
    /// <summary>
    /// Error codes the device layer reports (HALErrorContainer.Code).
    /// </summary>
    public enum HALErrorCode
    {
        /// <summary>
        /// NoError, None and HAL_NO_ERROR share 0, so they compare equal and a switch can take only
        /// one of them as a case label.
        /// </summary>
        NoError = 0,
        None = 0,
        HAL_NO_ERROR = 0,
        UserCancel = 1,
        InputParameterError = 2,
        InputParameterError2 = 3,
        WRONG_PROTOCOL_OR_BAUDRATE = 4,
        INVALID_FTDID_MINIUSB_ID = 5,
        TOO_OLD_SYSTEM_VERSION = 6,
        TOO_OLD_ADAPTER_VERSION = 7,
        SlaveDeviceNotFound = 8,
        ReferentIsShortCircuitedWrongMode = 9,
        ErrorTicksIntensive = 10,
        TestSignalFail = 11,
        WrongTestSignalMode = 12,
        BatteryLow = 13,
        BatteryFailure = 14,
        BatteryNoDefine = 15,
        InternalStorageError = 16,
        AmbulatoryArchiveModeBroken = 17,
        AmbulatoryFlashBroken = 18,
        DiskFull = 19,
        DiskFullSoon = 20,
    }
}
