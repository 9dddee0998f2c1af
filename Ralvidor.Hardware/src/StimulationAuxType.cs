namespace Ralvidor.Hardware
{
    /// <summary>
    /// Kind of stimulator a stimulation setting is for.
    /// </summary>
    public enum StimulationAuxType
    {
        Undefined = 0,
        Flash = 1,
        Audio = 2,
    }
}
