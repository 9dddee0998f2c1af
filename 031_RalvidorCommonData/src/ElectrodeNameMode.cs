namespace Ralvidor.CommonData
{
    /// <summary>
    /// How electrodes are named in the impedance view.
    /// </summary>
    public enum ElectrodeNameMode
    {
        None = 0,
        Logical = 1,
        Physical = 2,
        Numeric = 3,
        SingleLoadedStimuli = 4,
    }
}
