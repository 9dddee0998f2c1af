using System;

namespace Ralvidor.Essentials.Calibration
{
    /// <summary>
    /// Calibration of one input: gain and offset of the signal path, and of the impedance test
    /// path (IT).
    /// </summary>
    [Serializable]
    public class CalEntry : ICloneable
    {
        public UID UID { get; set; }
        public string Name { get; set; }
        public bool CorrectionEnabled { get; set; } = true;
        public float Gain { get; set; } = 1f;
        public float Offset { get; set; }
        public float ITGain { get; set; } = 1f;
        public float ITOffset { get; set; }
        public float RValue { get; set; }

        /// <summary>
        /// A gain of zero or less is no calibration: it becomes 1.
        /// </summary>
        public void Validate()
        {
            if (!(Gain > 0)) Gain = 1f;
            if (!(ITGain > 0)) ITGain = 1f;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
