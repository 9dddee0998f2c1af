namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kind of artefact or rhythm an ICA component stands for, or how a session uses ICA.
    /// 0 is ICA off: a session's parameters start there, and a stored mode other than 0 is taken.
    /// </summary>
    public enum ICAMode
    {
        Off = 0,
        ICAOff = Off,
        Disabled = Off,
        EOG = 1,
        ECG = 2,
        EMG = 3,
        Rhythms = 4,
        Custom = 5,
        Muscle = 6,
        ICAAutomatic = 7,
        Independent = 8,
        /// <summary>The components of a spatial filter just calculated filter the view.</summary>
        Filtering = 9,
        /// <summary>No mode chosen yet for the components.</summary>
        Unassigned = 10,
    }
}
