namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// The states step up by one: disconnected is 0, connected is 1 and configured is 2.
    /// </summary>
    public enum StimulatorState
    {
        STIM_DISCONNECTED = 0,
        STIM_CONNECTED = 1,
        STIM_CONFIGURED = 2
    }
}
