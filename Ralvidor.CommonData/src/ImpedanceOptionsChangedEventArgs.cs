using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Tells which impedance options changed, with the scale and threshold now chosen.
    /// </summary>
    public class ImpedanceOptionsChangedEventArgs : EventArgs
    {
        public ImpedanceOptionsChangeMode Mode { get; private set; }

        public GradientScale Scale { get; private set; }

        public int ThresholdValue { get; private set; }

        /// <summary>The control is still setting itself up: only the stored options change.</summary>
        public bool Initializing { get; private set; }

        public ImpedanceOptionsChangedEventArgs(ImpedanceOptionsChangeMode Mode, GradientScale Scale, int ThresholdValue, bool Initializing)
        {
            this.Mode = Mode;
            this.Scale = Scale;
            this.ThresholdValue = ThresholdValue;
            this.Initializing = Initializing;
        }
    }
}
