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

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
