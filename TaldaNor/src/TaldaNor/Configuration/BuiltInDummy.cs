using System.Xml.Serialization;

namespace TaldaNor.Configuration {
    public class BuiltInDummy {
        [XmlAttribute]
        public string LastName { get; set; }
        [XmlAttribute]
        public string FirstName { get; set; }
        [XmlAttribute]
        public string FileName { get; set; }
    }
}
