using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// How the channels of a biofeedback test channel are chosen.
    /// </summary>
    [Serializable]
    public class ChannelAppointment : ICloneable
    {
        [XmlAttribute]
        public ChannelAppointmentMode Mode;

        /// <summary>The electrode of the device the channel is taken from.</summary>
        [XmlAttribute]
        public UID DeviceUID;

        /// <summary>The active and the reference electrode of the lead.</summary>
        [XmlAttribute]
        public UID FirstUID;

        [XmlAttribute]
        public UID SecondUID;

        [XmlAttribute]
        public string Name;

        public ChannelAppointment()
        {
        }

        public ChannelAppointment(ChannelAppointmentMode Mode)
        {
            this.Mode = Mode;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
