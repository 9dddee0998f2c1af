namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where a scenario step stands while the scenario runs; the EEG and the biofeedback
    /// scenario managers name the same states differently.
    /// </summary>
    public enum ScenarionEntryState
    {
        Inactive = 0,
        Off = Inactive,
        Pending = 1,
        InProgress = 2,
        WaitForCompletion = 3,
        Pause = 4,
        Paused = Pause,
        Complete = 5,
        Completed = Complete,
    }
}
