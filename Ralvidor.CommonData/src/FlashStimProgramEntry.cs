using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A step of a photic stimulation program: flash frequency, pattern, mode and power.
    /// </summary>
    [Serializable]
    public class FlashStimProgramEntry : StimProgramEntry
    {
        [XmlAttribute]
        public double Freq;

        [XmlAttribute]
        public StimPattern Pattern;

        [XmlAttribute]
        public StimMode Mode;

        [XmlAttribute]
        public StimPower Power;

        public override int FactorValue { get { return (int)Math.Round(Freq); } set { Freq = value; } }
    }
}
