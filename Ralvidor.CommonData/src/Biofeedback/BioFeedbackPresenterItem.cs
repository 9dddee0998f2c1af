using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// A presenter a session showed, as its stages name it by ID.
    /// </summary>
    [Serializable]
    public class BioFeedbackPresenterItem : ICloneable
    {
        [XmlAttribute]
        public int ID;

        [XmlAttribute]
        public BioFeedbackPresenterType PType;

        [XmlAttribute]
        public string Name;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
