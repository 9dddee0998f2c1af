namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kind of artefact or rhythm an ICA component stands for.
    /// </summary>
    public enum ICAMode
    {
        EOG = 0,
        ECG = 1,
        EMG = 2,
        Rhythms = 3,
        Custom = 4,
        Muscle = 5,
        ICAOff = 6,
        ICAAutomatic = 7,
        Independent = 8,
    }
}
