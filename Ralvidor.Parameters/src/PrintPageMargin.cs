/*
 * Page margin values serialized as one XML attribute named Values.
 */
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public struct PrintPageMargin
    {
        [XmlAttribute(AttributeName = "Values")]
        public double[] Value;
    }
}
