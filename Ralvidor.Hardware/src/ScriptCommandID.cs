/*
 * Gives each calibration-script step a fixed number, covering input control and selection, the
 * calibration and fitting steps, applying corrections, and reading or writing calibration memory
 * and files.
 */
namespace Ralvidor.Hardware
{
    /// <summary>
    /// Commands a calibration script is made of, run one after another by the calibration dialog.
    /// </summary>
    public enum ScriptCommandID
    {
        /// <summary>
        /// Idle is zero, the default of an unassigned ScriptCommandID.
        /// </summary>
        Idle = 0,
        Apply = 1,
        Stop = 2,
        StartInput = 3,
        StopInput = 4,
        StartMockedInput = 5,
        StartTestInput = 6,
        SelectAll = 7,
        DeselectAll = 8,
        EEGInput = 9,
        ITInput = 10,
        TSInput = 11,
        OffsetCalibration_1 = 12,
        GainCalibration_1 = 13,
        ITCalibration_1 = 14,
        QuasiZeroCalibration_1 = 15,
        EndCalibration = 16,
        ApplyOffsetCalibration = 17,
        ApplyMasterCalibration = 18,
        Savecorrections = 19,
        Loadcorrections = 20,
        OpenRec = 21,
        ReadCalMemory = 22,
        WriteCalMemory = 23,
        CalFileLoad = 24,
        CalFileSave = 25,
        MarkEnable = 26,
        MarkDisable = 27,
        FitO = 28,
        FitG = 29,
        FitIT = 30,
        FitTS = 31,
        /// <summary>
        /// Values run from 0 to 32 without gaps, so a new command would take 33.
        /// </summary>
        AdoptTempCal = 32,
    }
}
