using System;
using System.Xml.Serialization;
using Ralvidor.Essentials.Audio;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A step of a sound stimulation program: generated impulses for the left and right
    /// channels, or a wave file.
    /// </summary>
    [Serializable]
    public class AudioStimProgramEntry : ICloneable
    {
        [XmlAttribute]
        public bool Enabled;

        [XmlAttribute]
        public string WaveFileName;

        public ImpulseParameters ImpLeft;

        public ImpulseParameters ImpRight;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
