using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A channel of a biofeedback test, numbered ChID, and how its signals are chosen.
    /// </summary>
    [Serializable]
    public class BioTestChannelConfig : ICloneable
    {
        [XmlAttribute]
        public int ChID;

        [XmlElement("Appointment")]
        public List<ChannelAppointment> chapList = new List<ChannelAppointment>();

        /// <summary>The channel's number, under the name the wizard uses.</summary>
        [XmlIgnore]
        public int ID
        {
            get { return ChID; }
            set { ChID = value; }
        }

        /// <summary>
        /// The appointment of that mode (Unknown: the first of any mode), else the AddAll one (every
        /// channel appointed, whatever the mode); with Create one is added when there is none.
        /// </summary>
        public ChannelAppointment GetChannelAppointment(ChannelAppointmentMode Mode, bool Create)
        {
            ChannelAppointment appointment = chapList.Find(x => (Mode == ChannelAppointmentMode.Unknown) || (x.Mode == Mode))
                ?? chapList.Find(x => x.Mode == ChannelAppointmentMode.AddAll);
            if (appointment == null && Create)
            {
                appointment = new ChannelAppointment(Mode);
                chapList.Add(appointment);
            }
            return appointment;
        }

        /// <summary>A copy with its own appointments.</summary>
        public object Clone()
        {
            BioTestChannelConfig result = (BioTestChannelConfig)MemberwiseClone();
            result.chapList = chapList.ConvertAll(x => (ChannelAppointment)x.Clone());
            return result;
        }

        public BioTestChannelConfig()
        {
        }

        public BioTestChannelConfig(int ChID)
        {
            this.ChID = ChID;
        }
    }
}
