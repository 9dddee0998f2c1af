namespace Ralvidor.CommonData
{
    /// <summary>
    /// Device groups of the device selector, and which of them are shown expanded.
    /// </summary>
    [System.Flags]
    public enum DeviceSelectorCategories : uint
    {
        None = 0,
        EEG = 0x1,
        POLY = 0x2,
        PULSE = 0x4,
        SENSORS = 0x8,
        STIM_AUDIO = 0x10,
        STIM_PHOTO = 0x20,
        ExpandEEG = 0x100,
        ExpandAudio = 0x200,
        ExpandFlash = 0x400,
        ExpandPulse = 0x800,
        ExpandSensor = 0x1000,
    }
}
