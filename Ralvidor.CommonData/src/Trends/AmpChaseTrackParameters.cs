using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData.Trends
{
    /// <summary>
    /// One amplitude track of a channel: a mean amplitude above UpperMin is the upper level, below
    /// LowerMax the lower one, between them the medium; a positive DelayLineLength averages it.
    /// </summary>
    [Serializable]
    public class AmpChaseTrackParameters : ICloneable
    {
        [XmlAttribute]
        public UID UID;
        [XmlAttribute]
        public double UpperMin;
        [XmlAttribute]
        public double LowerMax;
        [XmlAttribute]
        public int DelayLineLength;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
