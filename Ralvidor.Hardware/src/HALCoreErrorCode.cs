namespace Ralvidor.Hardware
{
    /// <summary>
    /// Events of the data flow the device core reports while input runs.
    /// </summary>
    public enum HALCoreErrorCode
    {
        NoError = 0,
        DataError = 1,
        DataOutOfSync = 2,
        DataConnection = 3,
        DataNoDataTimeOut = 4,
        DataStorageError = 5,
        SecondDeviceError = 6,
        SecondDeviceLost = 7,
        WrongCalibration = 8,
        SensorStateChange = 9,
        FileStorageStateChanged = 10,
        CreamTestFail = 11,
        CreamTestReverse = 12,
        CreamTestWarning = 13,
        CreamTestLost = 14,
        CreamTestBack = 15,
    }
}
