using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralvidor.Essentials.Audio;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A step of a sound stimulation program: generated impulses for the left and right
    /// channels, or a wave file.
    /// </summary>
    [Serializable]
    public class AudioStimProgramEntry : StimProgramEntry
    {
        /// <summary>The sound is repeated every Period seconds while the step runs.</summary>
        [XmlAttribute]
        public int Period;

        public override int FactorValue { get { return Period; } set { Period = value; } }

        [XmlAttribute]
        public string WaveFileName;

        public ImpulseParameters ImpLeft;

        public ImpulseParameters ImpRight;

        /// <summary>The impulses of the left and right channels, in that order.</summary>
        public List<ImpulseParameters> GetImpulseParametersList()
        {
            return new List<ImpulseParameters> { ImpLeft, ImpRight };
        }
    }
}
