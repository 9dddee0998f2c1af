using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>One dimension of a value scale: the value chosen and its default.</summary>
    [Serializable]
    public class ValueScaleAdjustValue
    {
        [XmlAttribute]
        public double Value;

        [XmlAttribute]
        public double DefaultValue;
    }
}
