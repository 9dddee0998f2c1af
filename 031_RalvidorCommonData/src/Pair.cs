using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Two event types (by UID) whose occurrences open and close an interval.
    /// </summary>
    [Serializable]
    public class Pair : ICloneable
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public UID FirstUID;

        [XmlAttribute]
        public UID SecondUID;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
