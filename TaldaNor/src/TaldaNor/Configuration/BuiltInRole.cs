using System.Xml.Serialization;

namespace TaldaNor.Configuration {
    public class BuiltInRole {
        [XmlAttribute]
        public string RoleName { get; set; }
        [XmlAttribute]
        public string UserName { get; set; }
    }
}
