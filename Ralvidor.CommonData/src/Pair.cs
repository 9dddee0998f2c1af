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

        /// <summary>Nonzero when the pair is used; a pair switched off makes no interval.</summary>
        [XmlAttribute]
        public int EnabledState = 1;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
