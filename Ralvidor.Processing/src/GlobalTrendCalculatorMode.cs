using System.Xml.Serialization;

namespace Ralvidor.Processing
{
    /// <summary>
    /// Mode the global trend calculator runs in.
    /// </summary>
    public enum GlobalTrendCalculatorMode 
    {
        [XmlIgnore] None = View,
        [XmlIgnore] Standard = View,
        View = 0,
        BrowseMode = View,
        [XmlIgnore] InputMode = Input,
        Input = 1,
        InputInit,
        /// <summary>A run over a part of the record that replaces its stored results.</summary>
        LocalRun,
        /// <summary>Every bank calculated anew, none taken over from the previous run.</summary>
        Recalculation,
        /// <summary>Calculation catching up a gap, bounded by the run's last tick.</summary>
        CyclediffRecovery,
        // The callers' names: browsing a record runs the standard calculation, no global mode.
        InputModeInit = InputInit,
    }
}
