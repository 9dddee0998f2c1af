namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// Stage of a biofeedback session.
    /// </summary>
    public enum FeedbackProcessStageType
    {
        None = 0,
        Training = 1,
        Resting = 2,
        Calibration = 3,
        Stop = 4,
    }
}
