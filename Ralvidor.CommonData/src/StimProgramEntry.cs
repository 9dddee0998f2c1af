using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A step of a stimulation program, run for Duration seconds (0 = until stopped).
    /// </summary>
    [Serializable]
    public class StimProgramEntry : ICloneable
    {
        [XmlAttribute]
        public bool Enabled;

        [XmlAttribute]
        public int Duration;

        /// <summary>The value the stimulation gallery shows and the manual controls step (the flash frequency, Hz; the sound period, s).</summary>
        [XmlIgnore]
        public virtual int FactorValue { get { return 0; } set { } }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
