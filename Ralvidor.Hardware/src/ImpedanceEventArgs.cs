using System;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// An impedance event: what changed, the threshold value (-1: none) and the critical states.
    /// </summary>
    public class ImpedanceEventArgs : EventArgs
    {
        public ImpedanceCommand command;

        public int ThresholdValue;

        public ImpedanceCriticalStates CriticalStates;

        public ImpedanceEventArgs(ImpedanceCommand command, int ThresholdValue, ImpedanceCriticalStates CriticalStates)
        {
            this.command = command;
            this.ThresholdValue = ThresholdValue;
            this.CriticalStates = CriticalStates;
        }
    }
}
