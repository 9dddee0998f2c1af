using System.Xml.Serialization;

namespace TaldaNor.Configuration {
    public class BuiltInObject {
        [XmlAttribute]
        public BuilInType Id { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
    }
}
