using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>
    /// A stimulus of a trial: which one (ID), when it starts in the trial and how long it is
    /// shown (ms).
    /// </summary>
    [Serializable]
    public class Stimulus
    {
        [XmlAttribute]
        public string ID;

        [XmlAttribute]
        public int StartTime;

        [XmlAttribute]
        public int Exposition;
    }
}
