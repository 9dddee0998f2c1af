/*
 * Nineteen named states numbered consecutively from 0 to 18, with no aliases or flag bits, so each
 * value maps to exactly one name.
 */
namespace Ralvidor.CommonData
{
    public enum RelativeCardRecordState
    {
        RecordedMirroringReadyUnMirrored = 0,
        UnMirroredCase = 1,
        Device_NotPresent = 2,
        Error_UnassignedValue = 3,
        Writing_Archive = 4,
        Writing_DataBuffering = 5,
        Writing_DataSized = 6,
        Unknown = 7,
        Stop = 8,
        BusyParall = 9,
        AbilityStop = 10,
        AbilityPlay = 11,
        SomethingBroken = 12,
        DisplayOn = 13,
        Undetermined = 14,
        LimitedCapacity = 15,
        Base = 16,
        Detected = 17,
        Closed = 18,
    }
}
