namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// Stage of a biofeedback session. The manager's names (TRAINING, REST, CALIBRATING) and the
    /// presenters' names for the same stage share one value; UNKNOWN is apart from Unknown.
    /// </summary>
    public enum FeedbackProcessStageType
    {
        None = 0,
        Undefined = None,

        Training = 1,
        TRAINING = Training,
        Feedback = Training,
        BioFeedback = Training,
        BFB = Training,
        PresentationAndBiofeedback = Training,

        Resting = 2,
        REST = Resting,
        Rest = Resting,
        Relax = Resting,

        Calibration = 3,
        CALIBRATING = Calibration,
        Baseline = Calibration,
        NeedStart = Calibration,

        Stop = 4,
        Unknown = Stop,
        Idle = Stop,
        Off = Stop,
        End = Stop,

        DEAD_ZONE = 5,
        Pause = DEAD_ZONE,
        Edge = DEAD_ZONE,

        UNKNOWN = 6,
        Begin = 7,
        Presentation = 8,
        Title = 9,
        InstTraining = 10,
        Reserve = 11,
    }
}
