using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A step of a photic stimulation program: flash frequency, pattern, mode and power for a
    /// duration in seconds (0 = until stopped).
    /// </summary>
    [Serializable]
    public class FlashStimProgramEntry : ICloneable
    {
        [XmlAttribute]
        public bool Enabled;

        [XmlAttribute]
        public int Duration;

        [XmlAttribute]
        public int Freq;

        [XmlAttribute]
        public StimPattern Pattern;

        [XmlAttribute]
        public StimMode Mode;

        [XmlAttribute]
        public StimPower Power;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
