namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a scenario drives: an EEG recording or a biofeedback session.
    /// </summary>
    public enum ScenarioProgramType
    {
        Scalp_old = 0,
        BFB = 1,
    }
}
