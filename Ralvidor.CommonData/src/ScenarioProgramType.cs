namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a scenario drives: an EEG recording (a new program's, the manual one's), an old
    /// recording scenario (the navigator leaves it out) or a biofeedback session.
    /// </summary>
    public enum ScenarioProgramType
    {
        Scalp = 0,
        BFB = 1,
        Scalp_old = 2,
    }
}
