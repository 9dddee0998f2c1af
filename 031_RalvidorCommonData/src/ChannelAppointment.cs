using System;
using System.Xml.Serialization;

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
