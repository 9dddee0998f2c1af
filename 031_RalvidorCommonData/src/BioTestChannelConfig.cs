using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A channel of a biofeedback test, numbered ChID, and how its signals are chosen.
    /// </summary>
    [Serializable]
    public class BioTestChannelConfig
    {
        [XmlAttribute]
        public int ChID;

        [XmlElement("Appointment")]
        public List<ChannelAppointment> chapList = new List<ChannelAppointment>();

        public BioTestChannelConfig()
        {
        }

        public BioTestChannelConfig(int ChID)
        {
            this.ChID = ChID;
        }
    }
}
