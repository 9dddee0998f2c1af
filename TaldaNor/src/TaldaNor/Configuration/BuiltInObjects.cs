using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TaldaNor.Configuration {
    /// <summary>
    /// The objects every new database starts with, read from BuiltInObjects.xml: the built-in
    /// roles and their users, the built-in document types and terms of payment, and the sample
    /// patients.
    /// </summary>
    [XmlRoot("BuiltInObjects")]
    public class BuiltInObjects {
        public BuiltInRole Adminstrator { get; set; }
        public BuiltInRole Doctor { get; set; }
        public BuiltInRole Technician { get; set; }

        [XmlArrayItem("Object")]
        public List<BuiltInObject> Objects { get; set; } = new List<BuiltInObject>();

        [XmlArrayItem("Dummy")]
        public List<BuiltInDummy> Dummies { get; set; } = new List<BuiltInDummy>();

        public static BuiltInObjects FromXmlFile(string fileName) {
            using (Stream s = File.OpenRead(fileName)) {
                return (BuiltInObjects)new XmlSerializer(typeof(BuiltInObjects)).Deserialize(s);
            }
        }
    }
}
