using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A step of a scenario: the occurrence marked when it starts and its duration
    /// (0 = until the user goes on).
    /// </summary>
    [Serializable]
    public class ScenarioProgramEntry : ICloneable
    {
        [XmlAttribute]
        public bool Enabled;

        [XmlAttribute]
        public int Duration;

        public OccurrenceTemplate Template;

        public object Clone()
        {
            ScenarioProgramEntry result = (ScenarioProgramEntry)MemberwiseClone();
            if (Template != null) result.Template = (OccurrenceTemplate)Template.Clone();
            return result;
        }
    }
}
