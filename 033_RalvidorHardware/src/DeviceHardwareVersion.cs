namespace Ralvidor.Hardware
{
    /// <summary>
    /// Hardware models of the EEG amplifiers.
    /// </summary>
    public enum DeviceHardwareVersion
    {
        TEST = 0,
        EEG6i = 0,
        EEG8i = 1,
        EEG8iV11 = 2,
        EEG8Elements = 3,
        EEG12LTM32 = 4,
        EEG16i = 5,
        EEG16iV11 = 6,
        EEG19iV11 = 7,
        EEG20i = 8,
        EEG21i = 9,
        EEG30iV11 = 10,
        EEG32iV11 = 11,
        EEG32iV12 = 12,
        EEG32iV13 = 13,
        EEG48iV11 = 14,
        EEG63iV11 = 15,
        EEG64i = 16,
        EEG64iV11 = 17,
        EEG128iV11 = 18,
        EEG144i = 19,
        EEG200i = 20,
        USB16 = 21,
        AMPConstructor = 22,
    }
}
