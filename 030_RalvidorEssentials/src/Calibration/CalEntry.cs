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
        public float Gain { get; set; } = 1f;
        public float Offset { get; set; }
        public float ITGain { get; set; } = 1f;
        public float ITOffset { get; set; }
        public float RValue { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
