/*
 * Turns an LSL stream-info XML string with an info root into an object whose properties mirror its
 * top-level elements, using XmlSerializer.
 */
using System.Xml.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Ralvidor.EEG9
{
    [XmlRoot("info")]
    public class LslStreamInfo
    {
        [XmlElement("name")]
        public string Name { get; set; }
        [XmlElement("type")]
        public string Type { get; set; }
        [XmlElement("channel_count")]
        public int Channels { get; set; }
        [XmlElement("nominal_srate")]
        public double SampleRate { get; set; }
        [XmlElement("channel_format")]
        public string Format { get; set; }
        [XmlElement("source_id")]
        public string SourceId { get; set; }
        [XmlElement("version")]
        public double Version { get; set; }
        [XmlElement("created_at")]
        public double CreatedAt { get; set; }
        [XmlElement("uid")]
        public string Id { get; set; }
        [XmlElement("session_id")]
        public string SessionId { get; set; }
        [XmlElement("hostname")]
        public string Hostname { get; set; }

        /// <summary>
        /// Parses the text with XElement first, so malformed XML throws at that point, then
        /// deserializes through a reader over the element. Elements with no matching property are
        /// ignored, and missing elements leave their properties at default values.
        /// </summary>
        public static LslStreamInfo Create(string str)
        {
            XElement elm = XElement.Parse(str);
            LslStreamInfo si = null;
            using (XmlReader reader = elm.CreateReader())
            {
                var ser = new XmlSerializer(typeof(LslStreamInfo));
                si = (LslStreamInfo)ser.Deserialize(reader);
            }
            return si;
        }
    }
}
