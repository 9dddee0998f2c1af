namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a scenario step asks of the operator before it starts: nothing, a notice shown for a
    /// while, or a question the step waits on.
    /// </summary>
    public enum ScenarionAction
    {
        None = 0,
        NonQueryUser = 1,
        NotifyUser = NonQueryUser,
        QueryUser = 2,
        AwaitAction = QueryUser,
    }
}
