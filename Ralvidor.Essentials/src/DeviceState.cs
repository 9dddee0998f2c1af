namespace Ralvidor.Essentials
{
    /// <summary>
    /// State of a detected device, from detection through identification to running.
    /// </summary>
    public enum DeviceState
    {
        NoDevice = 0,
        NotChecked,
        Detected,
        IdentifyPending,
        IdentifyFailed,
        NotSupported,
        Checkable,
        Selectable,
        Selected,
        NotOpened,
        OpenFailed,
        OK,
        Active,
        Running,
        Recording,
        Sync,
        Flashing,
        StartFailed,
        PowerFail,
        ComError,
        ERROR,
        BUSY,
        DEPENDENT,
        Ok = OK,
        READY = OK,
        Connected = OK
    }
}
