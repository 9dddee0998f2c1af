using System;
using System.Collections.Generic;

namespace Ralvidor.Essentials.Audio
{
    /// <summary>
    /// One acoustic stimulus impulse: form, length in ms, tone frequency in Hz, added noise level,
    /// amplitude in dB and its amplitude slope.
    /// </summary>
    [Serializable]
    public class ImpulseParameters
    {
        public bool Active { get; set; } = true;
        public ImpulseType Shape { get; set; } = ImpulseType.Sin;
        public int Length { get; set; }
        public double Frequency { get; set; }
        public double NoiseLevel { get; set; }
        public double AmpDB { get; set; }
        public List<SlopeNode> SlopeNodes { get; set; } = new List<SlopeNode>();
    }
}
